using System;
using System.Collections.Generic;
using System.Linq;
using CC;
using UnityEngine;

public partial class GC
{
	// Achievements unlock a one-time chance at a locked world; the sign-in stand-in has none.
	public static int nUnlockWorldChance;

	#region Relics
	// A relic is held at 1 and used up at 0.
	public static bool CheckRelic(RelicKey eKey)
	{
		int nState;
		return current.dictRelic.TryGetValue(eKey, out nState) && nState > 0;
	}

	// 0 while the relic is not held.
	public static float GetRelicValue01(RelicKey eKey)
	{
		return CheckRelic(eKey) ? BData.GetRelic(eKey).fValue01 : 0f;
	}

	public static int GetRelicValue01ToInt(RelicKey eKey)
	{
		return Mathf.RoundToInt(GetRelicValue01(eKey));
	}

	public static void AddRelic(RelicKey eKey)
	{
		current.dictRelic[eKey] = 1;
		AddItemLog(ItemType.eRelic, eKey);
	}

	public static void AddRandomRelic()
	{
		List<RelicKey> list = listRandomRelic;
		if (list.Count > 0)
			AddRelic(list[GetRandom(0, list.Count)]);
	}

	public static void RemoveRelic(RelicKey eKey)
	{
		current.dictRelic.Remove(eKey);
	}

	// A one-time relic stays listed once it is used up.
	public static void InActiveRelic(RelicKey eKey)
	{
		current.dictRelic[eKey] = 0;
	}

	public static void OnChangeRelic(RelicKey eFrom, RelicKey eTo)
	{
		RemoveRelic(eFrom);
		AddRelic(eTo);
	}

	public static string GetRelicDesc(RelicKey eKey)
	{
		return BData.GetStrings(BData.GetRelic(eKey).strDesc).Replace("[V1]", BData.GetRelic(eKey).fValue01.ToString());
	}
	#endregion

	#region Books
	public static void AddBook(BookKey eKey, int nReadCnt = 0)
	{
		if (current.dictBook.ContainsKey(eKey))
			return;
		PlayerBookData data = new PlayerBookData();
		data.eKey = eKey;
		data.nTotalReadCnt = nReadCnt;
		current.dictBook.Add(eKey, data);
	}

	public static PlayerBookData GetPlayerBook(BookKey eKey)
	{
		return current.dictBook[eKey];
	}

	// Read through once at least.
	public static bool isBookRead(BookKey eKey)
	{
		return current.dictBook.ContainsKey(eKey) && (current.dictBook[eKey].isAllRead || current.dictBook[eKey].nReadClearCnt > 0);
	}

	public static int GetBookReadCount(BookKey eKey)
	{
		return GetPlayerBook(eKey).nReadClearCnt;
	}

	public static string GetBookName(BookKey eKey, bool bTitle)
	{
		return BData.GetStrings(BData.GetBook(eKey).strName);
	}

	public static string GetBookDesc(BookKey eKey)
	{
		string strDesc;
		return dictBookDesc.TryGetValue(eKey, out strDesc) ? strDesc : BData.GetStrings(BData.GetBook(eKey).strDesc);
	}

	// What a book read through gives; nothing before.
	public static float GetBookReadValue(BookKey eKey)
	{
		return isBookRead(eKey) ? BData.GetBook(eKey).fValue01 : 0f;
	}

	/// <summary>
	/// Reads the book once: 2 when read, one step on (the book is cleared when its steps are full); 1 when the
	/// demon lord sleeps instead; 0 when it is read through already.
	/// </summary>
	public static int ReadBook(BookKey eKey, bool bSleep)
	{
		PlayerBookData data = GetPlayerBook(eKey);
		if (data.isAllRead)
			return 0;
		if (bSleep)
			return 1;
		data.nTotalReadCnt++;
		if (data.isAllRead)
			data.nReadClearCnt++;
		return 2;
	}
	// The books' descriptions with the value each gives in place of [V1].
	public static void RefreshBookDesc()
	{
		foreach (BookData data in BData.dictBook.Values)
			dictBookDesc[data.eKey] = BData.GetStrings(data.strDesc).Replace("[V1]", data.fValue01.ToString("P0"));
	}

	static readonly Dictionary<BookKey, string> dictBookDesc = new Dictionary<BookKey, string>();
	#endregion

	#region Quests
	// The steps done; 0 for a quest not begun.
	public static int GetPlayerQuestCompleteStep(QuestType eType)
	{
		int nStep;
		return current.dictQuest.TryGetValue(eType, out nStep) ? nStep : 0;
	}

	/// <summary>
	/// How far the quest is toward its next step, 1 or more when it is done; 0 for a failed quest.
	/// </summary>
	public static float CheckQuest(QuestData data)
	{
		if (current.listQuestFail.Contains(data.eType) || !PossibleQuest(data.eType))
			return 0f;
		return (float)GetQuestStatus(data) / data.listMax[GetPlayerQuestCompleteStep(data.eType)];
	}

	// The step is done: its reward in maseog is paid.
	public static void CompleteQuest(QuestData data)
	{
		int nStep = GetPlayerQuestCompleteStep(data.eType);
		uMaseog += data.listReward[nStep];
		current.dictQuest[data.eType] = nStep + 1;
	}

	public static void CompleteQuest(QuestType eType)
	{
		QuestData data = BData.GetQuest(eType);
		if (CheckQuest(data) >= 1f)
			CompleteQuest(data);
	}

	// Neither failed nor done to its last step.
	public static bool PossibleQuest(QuestType eType)
	{
		return !current.listQuestFail.Contains(eType) && GetPlayerQuestCompleteStep(eType) < BData.GetQuest(eType).listMax.Count;
	}

	public static void SetQuestFail(QuestType eType)
	{
		if (!current.listQuestFail.Contains(eType))
			current.listQuestFail.Add(eType);
	}
	#endregion

	#region Worlds, goddesses and hero upgrades
	public static bool CheckPlayerWorld(WorldKey eKey)
	{
		return current.eNowWorld == eKey;
	}

	public static int GetHeroUpgradeCount(HeroUpgradeKey eKey)
	{
		return current.dictHeroUpgrade.Values.Count(data => data.eKey == eKey);
	}

	// The world's effect while the run is in it.
	public static float GetWorldValue(WorldKey eKey)
	{
		return CheckPlayerWorld(eKey) ? BData.GetWorld(eKey).fValue : 0f;
	}
	public static string GetWorldDesc(WorldKey eKey)
	{
		return BData.GetStrings(BData.GetWorld(eKey).strDesc).Replace("[V1]", BData.GetWorld(eKey).fValue.ToString());
	}
	// The goddesses' blessings on the heroes of this battle, which the defence page draws.
	public static bool CheckGoddess(GoddessType eType)
	{
		return pageDefence.obj.dictGoddess.ContainsKey(eType);
	}

	public static float GetGoddessValue01(GoddessType eType)
	{
		return CheckGoddess(eType) ? pageDefence.obj.dictGoddess[eType] : 0f;
	}

	public static int GetGoddessValue01ToInt(GoddessType eType)
	{
		return Mathf.RoundToInt(GetGoddessValue01(eType));
	}

	/// <summary>
	/// The heroes take the upgrade card from now on. Returns what the page does next: 0, go on (the card
	/// changes neither the dungeon nor the monsters).
	/// </summary>
	public static int AddHeroUpgrade(HeroUpgradeKey eKey)
	{
		PlayerHeroUpgradeData data = new PlayerHeroUpgradeData();
		data.eKey = eKey;
		current.dictHeroUpgrade.Add(AddLong(ValueKey.eHeroUpgradeUID), data);
		RefreshHeroUpgrade();
		return 0;
	}

	// The hero-upgrade cards the heroes hold, by what they do.
	static Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>> dictHeroUpgradeByCmd = new Dictionary<HeroUpgradeCmd, List<HeroUpgradeKey>>();

	public static void RefreshHeroUpgrade()
	{
		dictHeroUpgradeByCmd.Clear();
		foreach (PlayerHeroUpgradeData data in current.dictHeroUpgrade.Values)
		{
			HeroUpgradeCmd eCmd = BData.GetHeroUpgradeData(data.eKey).eCmd;
			if (!dictHeroUpgradeByCmd.ContainsKey(eCmd))
				dictHeroUpgradeByCmd.Add(eCmd, new List<HeroUpgradeKey>());
			dictHeroUpgradeByCmd[eCmd].Add(data.eKey);
		}
	}

	public static List<HeroUpgradeKey> GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd eCmd)
	{
		return dictHeroUpgradeByCmd.ContainsKey(eCmd) ? new List<HeroUpgradeKey>(dictHeroUpgradeByCmd[eCmd]) : new List<HeroUpgradeKey>();
	}
	#endregion
}
