using System;
using System.Collections.Generic;
using System.Globalization;
using CC;
using UnityEngine;

public partial class GC
{
	// Set by the title page when it starts a new run; read once by the defence page.
	public static bool bNewGame;
	// False until the defence page has been entered once.
	public static bool bLoadDefence;
	// After the rooms are placed, go on to placing the monsters.
	public static bool bDungeonSetToMonSet;
	// The screen of the defence page, kept over the scene reload of a battle; the action tree to begin with.
	public static UIActionType eDungeonUIType = UIActionType.eActionCardTree;
	// The battle card picked.
	public static TaskKey eBattleType;

	// The card selector's requests, "CardCmd,count", taken from the front.
	public static List<string> listCardSelector = new List<string>();
	public static List<ItemType> listBattleReward = new List<ItemType>();
	// Room cards waiting to be placed; the first is placed next.
	public static List<PlayerAreaData> listDungeonSetData = new List<PlayerAreaData>();
	public static List<MessageContent> listWaitMessage = new List<MessageContent>();
	public static PlayerEquipmentData dataTempEquipment;
	public static int nBatchFallenHeroCount;
	public static Dictionary<long, PlayerTortureData> dictCompleteTorture = new Dictionary<long, PlayerTortureData>();

	public static PowerKey eLastPower
	{
		get { return option.eLastPower; }
		set { option.eLastPower = value; SaveManager.OptionDataSave(); }
	}

	public static int nBossBattle
	{
		get { return current.nBossBattle; }
		set { current.nBossBattle = value; }
	}

	public static int nSpecialBattle
	{
		get { return current.nSpecialBattle; }
		set { current.nSpecialBattle = value; }
	}

	public static int nGeneralBattle
	{
		get { return current.nGeneralBattle; }
		set { current.nGeneralBattle = value; }
	}

	public static int nDifficult
	{
		get { return GetInt(ValueKey.eDifficult); }
	}

	public static int nTotalConsMonsterGrade
	{
		get { return GetInt(ValueKey.eConsciousnessMonGrade); }
		set { SetInt(ValueKey.eConsciousnessMonGrade, value); }
	}

	public static int nTotalFalledHeroGrade
	{
		get { return GetInt(ValueKey.eMakeFallenHeroGrade); }
		set { SetInt(ValueKey.eMakeFallenHeroGrade, value); }
	}

	public static TaskKey GetTaskCard(int x, int y)
	{
		return current.eTaskTree[x, y];
	}

	public static bool CheckPlaying(SaveData data)
	{
		return data.bActive;
	}

	// There is no time server: the device's clock stands in for it.
	public static DateTime dateServerTime
	{
		get { return DateTime.Now; }
	}

	public static DateTime ConvertStringToDateTime(string strDate)
	{
		return DateTime.Parse(strDate, CultureInfo.InvariantCulture);
	}

	public static DateTime GetNextAttendDateTime(DateTime dateLast)
	{
		return dateLast.Date.AddDays(1);
	}

	// The heroes' notice of the dungeon, which sets the size of the night's wave; it grows by the day.
	public static int nNotoriety
	{
		get { return 10 + 3 * nRefDay; }
	}

	// The run's score: the kill scores of heroes, elites and bosses.
	public static long uGameOverPT
	{
		get { return GetLong(ValueKey.eNormalHeroKill) + GetLong(ValueKey.eEliteHeroKill) + GetLong(ValueKey.eBossBattle); }
	}

	/// <summary>
	/// Notes the day's attendance when the next one is due, up to 28 days.
	/// </summary>
	public static void RefreshAbsent()
	{
		int nCount = current.listAttend.Count;
		if (nCount >= 28)
			return;
		if (nCount == 0 || dateServerTime >= GetNextAttendDateTime(ConvertStringToDateTime(current.listAttend[nCount - 1])))
			current.listAttend.Add(dateServerTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
	}

	// The cloud copy was made by this version of the game or an earlier one.
	public static bool CheckAppVersion()
	{
		string strVersion = SaveManager.cloudData.strVersion;
		return string.IsNullOrEmpty(strVersion) || new Version(strVersion) <= new Version(Application.version);
	}

	#region Sorting
	public static SortMgr.SortType GetSorting(string strCmd)
	{
		SortMgr.SortType eSort;
		return option.dictSorting.TryGetValue(strCmd, out eSort) ? eSort : SortMgr.SortType.eNone;
	}

	public static void AddSorting(string strCmd, SortMgr.SortType eSort)
	{
		option.dictSorting[strCmd] = eSort;
		SaveManager.OptionDataSave();
	}
	#endregion

	#region Screen
	// The width of the UI canvas the cards are laid out on.
	public static float fScreenWidth
	{
		get { return 1080f; }
	}

	public static Vector2 vBuildDeckCardSize
	{
		get { return new Vector2(240f, 340f); }
	}

	public static Vector2 vComposeCardSize
	{
		get { return new Vector2(200f, 280f); }
	}

	public static Vector2 vLevelUpCardSize
	{
		get { return new Vector2(200f, 280f); }
	}

	/// <summary>
	/// A number for the top bar, with thousands separators.
	/// </summary>
	public static string ConvertNumber(double fValue)
	{
		return Math.Floor(fValue).ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The tooltip of a card: strText lists, comma-separated, skill keys ("SkillKeyeX"), relic keys ("RelicKeyeX")
	/// or plain text, each a line.
	/// </summary>
	public static void SetTooltip(string strText, RectTransform rtTarget, RectTransform rtParent, bool bUp = false, RectTransform rtBoard = null)
	{
		List<string> listLine = new List<string>();
		foreach (string str in strText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (str.StartsWith("SkillKey"))
				listLine.Add(BData.GetStrings(BData.GetSkill((SkillKey)Enum.Parse(typeof(SkillKey), str.Substring(8))).strName));
			else if (str.StartsWith("RelicKey"))
				listLine.Add(GetRelicDesc((RelicKey)Enum.Parse(typeof(RelicKey), str.Substring(8))));
			else
				listLine.Add(BData.GetStrings(str));
		}
		Tooltip.Show(string.Empty, string.Join("\n", listLine), rtParent);
	}

	public static void SetSimpleTooltip(string strName, string strDesc, RectTransform rtTarget, RectTransform rtParent, bool bUp, RectTransform rtBoard)
	{
		Tooltip.Show(strName, strDesc, rtParent);
	}
	#endregion
}
