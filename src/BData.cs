using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using CC;
using UnityEngine;

/// <summary>
/// The game's tables, read once from the JSON text assets under Resources/Data. A table whose rows
/// carry their key is a list; one whose rows don't is an object keyed by name.
/// </summary>
public static partial class BData
{
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

	static readonly Dictionary<string, string> dictString = Load<Dictionary<string, string>>("String");

	public static Dictionary<short, UnitData> dictUnit = Load<List<UnitData>>("Unit").ToDictionary(data => data.sID);
	public static Dictionary<RoomKey, RoomData> dictRoomKind = Load<List<RoomData>>("Room").ToDictionary(data => data.eRoomKey);
	public static Dictionary<TaskKey, ActionData> dictAction = Load<List<ActionData>>("Action").ToDictionary(data => data.eKey);
	public static Dictionary<ActionStoreKey, ActionStoreData> dictActionStore = Load<List<ActionStoreData>>("ActionStore").ToDictionary(data => data.eKey);
	public static Dictionary<WorldKey, WorldData> dictWorld = Load<List<WorldData>>("World").ToDictionary(data => data.eKey);
	public static Dictionary<BuffKey, BuffData> dictBuff = Load<Dictionary<BuffKey, BuffData>>("Buff");
	public static Dictionary<RelicKey, RelicData> dictRelic = Load<List<RelicData>>("Relic").ToDictionary(data => data.eKey);
	public static Dictionary<BookKey, BookData> dictBook = Load<List<BookData>>("Book").ToDictionary(data => data.eKey);
	public static Dictionary<QuestType, QuestData> dictQuest = Load<List<QuestData>>("Quest").ToDictionary(data => data.eType);
	public static Dictionary<MWRebirthKey, MWRebirthCharData> dictMWRebirthChar = Load<List<MWRebirthCharData>>("MWRebirthChar").ToDictionary(data => data.eID);
	public static Dictionary<short, EquipmentData> dictEquipment = Load<List<EquipmentData>>("Equipment").ToDictionary(data => data.sID);
	// In level order from 0: the difficulty screen takes a row's place in the list as its level.
	public static Dictionary<int, DifficultData> dictDifficult = Load<List<DifficultData>>("Difficult").ToDictionary(data => data.nLevel);
	public static Dictionary<ChallengeBattleKey, ChallengeData> dictChallenge = Load<List<ChallengeData>>("Challenge").ToDictionary(data => data.eKey);
	// Keyed by the prisoner's unit id.
	public static Dictionary<short, TortureEffectData> dictTortureEffect = Load<Dictionary<short, TortureEffectData>>("TortureEffect");

	static readonly Dictionary<PowerKey, PowerData> dictPower = Load<List<PowerData>>("Power").ToDictionary(data => data.eID);
	public static readonly Dictionary<SkillKey, SkillData> dictSkill = Load<List<SkillData>>("Skill").ToDictionary(data => data.eID);
	static readonly Dictionary<MawangKey, MawangData> dictMawang = Load<List<MawangData>>("Mawang").ToDictionary(data => data.eID);
	static readonly Dictionary<EventKey, EventData> dictEvent = Load<List<EventData>>("Event").ToDictionary(data => data.eKey);
	static readonly Dictionary<EventKey, StartOptionData> dictStartOption = Load<List<StartOptionData>>("StartOption").ToDictionary(data => data.eKey);
	static readonly Dictionary<GoddessType, GoddessData> dictGoddess = Load<List<GoddessData>>("Goddess").ToDictionary(data => data.eType);
	static readonly Dictionary<TortureToolKey, TortureToolData> dictTortureTool = Load<List<TortureToolData>>("TortureTool").ToDictionary(data => data.eKey);
	static readonly Dictionary<int, BossBattleData> dictBossBattle = Load<Dictionary<int, BossBattleData>>("BossBattle");
	static readonly Dictionary<HeroUpgradeKey, HeroUpgradeData> dictHeroUpgrade = Load<Dictionary<HeroUpgradeKey, HeroUpgradeData>>("HeroUpgrade");
	static readonly Dictionary<UnitSkinKey, UnitSkinData> dictUnitSkin = Load<Dictionary<UnitSkinKey, UnitSkinData>>("UnitSkin");
	static readonly Dictionary<int, EggData> dictEgg = Load<Dictionary<int, EggData>>("Egg");
	static readonly Dictionary<BeyondTSKey, BeyondData> dictBeyond = Load<Dictionary<BeyondTSKey, BeyondData>>("Beyond");
	static readonly Dictionary<ValueKey, RebirthStoreData> dictRebirthStore = Load<Dictionary<ValueKey, RebirthStoreData>>("RebirthStore");
	static readonly Dictionary<ValueKey, RebirthStorePackData> dictRebirthStorePack = Load<Dictionary<ValueKey, RebirthStorePackData>>("RebirthStorePack");

	// The weight of the random fill of the action tree: the boss battle and the sub tasks are never drawn.
	public static int nActionTotalRate = dictAction.Values.Where(data => data.eKey != TaskKey.eBossBattle && data.eType != TaskType.eSub).Sum(data => data.nRate);

	static T Load<T>(string strTable)
	{
		return JsonSerializer.Deserialize<T>(Resources.Load<TextAsset>("Data/" + strTable).text, options);
	}

	/// <summary>
	/// The text of a key; the key itself where the table has none, since some names are shown both raw and through the table.
	/// </summary>
	public static string GetStrings(string strKey)
	{
		string str;
		return dictString.TryGetValue(strKey, out str) ? str : strKey;
	}

	public static UnitData GetUnit(short sID) { return dictUnit[sID]; }
	public static RoomData GetRoom(RoomKey eKey) { return dictRoomKind[eKey]; }
	public static ActionData GetAction(TaskKey eKey) { return dictAction[eKey]; }
	public static WorldData GetWorld(WorldKey eKey) { return dictWorld[eKey]; }
	public static BuffData GetBuff(BuffKey eKey) { return dictBuff[eKey]; }
	public static RelicData GetRelic(RelicKey eKey) { return dictRelic[eKey]; }
	public static BookData GetBook(BookKey eKey) { return dictBook[eKey]; }
	public static QuestData GetQuest(QuestType eType) { return dictQuest[eType]; }
	public static MWRebirthCharData GetMWRebirthChar(MWRebirthKey eID) { return dictMWRebirthChar[eID]; }
	public static EquipmentData GetEquipment(short sID) { return dictEquipment[sID]; }
	public static DifficultData GetDifficultData(int nLevel) { return dictDifficult[nLevel]; }
	public static PowerData GetPower(PowerKey eID) { return dictPower[eID]; }
	public static SkillData GetSkill(SkillKey eID) { return dictSkill[eID]; }
	public static MawangData GetMawang(MawangKey eID) { return dictMawang[eID]; }
	public static EventData GetEvent(EventKey eKey) { return dictEvent[eKey]; }
	public static StartOptionData GetStartOption(EventKey eKey) { return dictStartOption[eKey]; }
	public static List<HeroUpgradeKey> listHeroUpgrade { get { return dictHeroUpgrade.Keys.ToList(); } }
	public static GoddessData GetGoddessData(GoddessType eType) { return dictGoddess[eType]; }
	public static TortureToolData GetTortureToolData(TortureToolKey eKey) { return dictTortureTool[eKey]; }
	public static BossBattleData GetBossBattleData(int nBossBattle) { return dictBossBattle[nBossBattle]; }
	public static HeroUpgradeData GetHeroUpgradeData(HeroUpgradeKey eKey) { return dictHeroUpgrade[eKey]; }
	public static UnitSkinData GetUnitSkinData(UnitSkinKey eKey) { return dictUnitSkin[eKey]; }
	public static EggData GetEgg(int nKey) { return dictEgg[nKey]; }
	public static BeyondData GetBeyondData(BeyondTSKey eKey) { return dictBeyond[eKey]; }
	public static RebirthStoreData GetRebirthStore(ValueKey eKey) { return dictRebirthStore[eKey]; }
	public static RebirthStorePackData GetRebirthStorePackData(ValueKey eKey) { return dictRebirthStorePack[eKey]; }

	public static List<RebirthStorePackData> GetRebirthStorePackByCategory(RebirthStoreCategory eCategory)
	{
		return dictRebirthStorePack.Values.Where(data => data.eCategory == eCategory).ToList();
	}

	/// <summary>
	/// The rooms of a type, in a new list the caller may change.
	/// </summary>
	public static List<RoomData> GetUnlockRoomByType(RoomType eType)
	{
		return dictRoomKind.Values.Where(data => data.eRoomType == eType).ToList();
	}

	/// <summary>
	/// The monsters whose grade lies from byMinGrade to byMaxGrade.
	/// </summary>
	public static List<UnitData> GetMonsterByGrade(byte byMinGrade, byte byMaxGrade)
	{
		return dictUnit.Values.Where(data => data.isMonster && data.byGrade >= byMinGrade && data.byGrade <= byMaxGrade).ToList();
	}

	/// <summary>
	/// The heroes that come in a battle of the kind: plain heroes in a general battle, elite heroes too in the others.
	/// </summary>
	public static List<UnitData> GetHeroByGrade(TaskKey eBattleKind)
	{
		return dictUnit.Values.Where(data => data.eUnitType == UnitType.eHero || (data.eUnitType == UnitType.eHeroSpecial && eBattleKind != TaskKey.eGeneralBattle)).ToList();
	}

	/// <summary>
	/// Every hero, in a new list the caller may sort.
	/// </summary>
	public static List<UnitData> listHero
	{
		get { return dictUnit.Values.Where(data => data.isHero).ToList(); }
	}

	public static int GetMaxBookReadCnt(BookKey eKey, int nReadClearCnt, bool bClear = false)
	{
		return GetBook(eKey).nMaxRead;
	}

	public static bool IsDebuff(BuffKey eKey)
	{
		return GetBuff(eKey).bDebuff;
	}

	/// <summary>
	/// How the prisoner takes the tool: 1 immune, 2 fail, 3 bad, 4 normal, 5 nice, 6 best; -1 where the table says nothing.
	/// </summary>
	public static int GetTortureEffect(short sID, TortureToolKey eKey)
	{
		TortureEffectData data;
		if (!dictTortureEffect.TryGetValue(sID, out data))
			return -1;
		List<TortureToolKey>[] arrEffect = { data.listImmune, data.listFail, data.listBad, data.listNormal, data.listNice, data.listBest };
		for (int i = 0; i < arrEffect.Length; i++)
			if (arrEffect[i] != null && arrEffect[i].Contains(eKey))
				return i + 1;
		return -1;
	}

	public static EventData GetRandomEvent()
	{
		List<EventData> list = dictEvent.Values.ToList();
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// A random start option of a new run, drawn anew on each read; the end of the start options is never drawn.
	/// </summary>
	public static StartOptionData eRandomStartOption
	{
		get
		{
			List<StartOptionData> list = dictStartOption.Values.Where(data => data.eKey != EventKey.eStartOptionEnd).ToList();
			return list[Random.Range(0, list.Count)];
		}
	}
}
