using System;
using System.Collections.Generic;
using System.Linq;
using CC;

public partial class GC
{
	static Random rand = new Random();

	/// <summary>
	/// Seeds the generator from the save's own random key, the roll's key, a counter and the run's day, so a
	/// reload rolls the same and another day anew.
	/// </summary>
	public static void SetRandomSeed(RandomKey eKey, int nValue = 0)
	{
		rand = new Random(unchecked((((int)GetLong(ValueKey.eRandomRebirthStoreKey) * 31 + (int)eKey) * 31 + nValue) * 31 + nRefDay));
	}

	// The maximum is left out.
	public static int GetRandom(int nMin, int nMax)
	{
		return nMax <= nMin ? nMin : rand.Next(nMin, nMax);
	}

	public static float GetRandom(float fMin, float fMax)
	{
		return fMin + (fMax - fMin) * (float)rand.NextDouble();
	}

	static List<T> Shuffle<T>(IEnumerable<T> items)
	{
		List<T> list = items.ToList();
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = GetRandom(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
		return list;
	}

	// The rooms that can be drawn, shuffled, in a new list.
	public static List<RoomKey> listRandomRoom
	{
		get { return Shuffle(BData.listUnlockRoom.Select(data => data.eRoomKey).Union(current.listUnlockRoomForEvent).Where(e => !current.listBanRoom.Contains(e))); }
	}

	public static List<UnitData> listRandomMonster
	{
		get { return Shuffle(BData.listUnlockMonster.Where(data => !current.listBanMonster.Contains(data.sID))); }
	}

	// Monsters of grade 3 and up.
	public static List<short> listRandomRareMonster
	{
		get { return listRandomMonster.Where(data => data.byGrade >= 3).Select(data => data.sID).ToList(); }
	}

	public static short sRandomMonster
	{
		get
		{
			List<UnitData> list = listRandomMonster;
			return list[GetRandom(0, list.Count)].sID;
		}
	}

	// Relics not held nor banned, below grade 3; the boss relics are grade 3 and up.
	public static List<RelicKey> listRandomRelic
	{
		get { return Shuffle(BData.dictRelic.Values.Where(data => data.byGrade < 3 && !current.dictRelic.ContainsKey(data.eKey) && !current.listBanRelic.Contains(data.eKey)).Select(data => data.eKey)); }
	}

	public static List<RelicKey> listRandomBossRelic
	{
		get { return Shuffle(BData.dictRelic.Values.Where(data => data.byGrade >= 3 && !current.dictRelic.ContainsKey(data.eKey) && !current.listBanRelic.Contains(data.eKey)).Select(data => data.eKey)); }
	}

	public static List<BookKey> listRandomBook
	{
		get { return Shuffle(BData.dictBook.Keys.Where(e => !current.dictBook.ContainsKey(e))); }
	}

	public static List<HeroUpgradeKey> listRandomHeroUpgrade
	{
		get { return Shuffle(BData.listHeroUpgrade); }
	}
}
