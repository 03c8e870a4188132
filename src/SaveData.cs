/*
 * Holds the whole player state that the game reads as GC.current: the run in progress, the demon
 * lord, owned monsters, rooms, prisoners and tortures, and the unlock, log and ban lists. Pages
 * and data classes read and change it in place; for instance the dungeon popup reads
 * dictAreaBlueprint and the torture checks scan dictTorture. Loading the cloud copy replaces the
 * whole object rather than merging fields. ObscuredInt and ObscuredString are the AntiCheat
 * library's masked types, used like int and string.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace CC
{
	/// <summary>
	/// The state of the run and of the player's unlocks, saved whole with BinaryFormatter.
	/// </summary>
	[Serializable]
	public class SaveData
	{
		/// <summary>
		/// PopupGameOver sets this false and then saves, which ends the run for the title.
		/// </summary>
		public bool bActive;
		public bool bBossKill;
		public bool bFinishMonsterCompose;
		/// <summary>
		/// ObscuredInt converts implicitly to and from int, so code uses it like a plain int.
		/// </summary>
		public ObscuredInt nDay;
		public string strVersion = "";
		public string strAccountID = "";

		// The demon lord
		public PlayerMonsterData dataMW;
		public MawangKey eMawang;
		public float fMWHP;
		public float fMana;
		public float fMaxMana;

		// The run
		public BattleMode eBattleMode;
		public ChallengeBattleKey eChallengeBatteKey;
		public int nChallengeBattleDiff;
		public WorldKey eNowWorld;
		/// <summary>
		/// BinaryFormatter supports rectangular arrays, which are used here and in
		/// listTaskTreePoint and arrLastActionPoint.
		/// </summary>
		public TaskKey[,] eTaskTree;
		public List<int[,]> listTaskTreePoint = new List<int[,]>();
		public int[,] arrLastActionPoint;
		public EventKey eLastActionEventKey;
		public ActionStoreKey eLastActionStoreItem;
		// The area of the dark road
		public long uDLRoom;
		public int nBossBattle;
		public int nSpecialBattle;
		public int nGeneralBattle;
		public long nRebirthPt;

		// The player's, kept from run to run
		public long uMaseog;
		/// <summary>
		/// One rebirth record per demon lord key, so each keeps its own rebirth level, exp and
		/// beyond stats.
		/// </summary>
		public Dictionary<MawangKey, PlayerRebirthData> dictMWRebirth = new Dictionary<MawangKey, PlayerRebirthData>();

		// The value store and logs; the player's rebirth level and exp are in every save, for the cloud check compares them.
		public Dictionary<ValueKey, int> dictIntValues = new Dictionary<ValueKey, int> { { ValueKey.eUserRebirthLv, 0 } };
		/// <summary>
		/// Other keys in these value dictionaries are absent until written. The indexer throws
		/// KeyNotFoundException for a missing key, so reading them needs TryGetValue or
		/// ContainsKey.
		/// </summary>
		public Dictionary<ValueKey, long> dictLongValues = new Dictionary<ValueKey, long> { { ValueKey.eUserRebirthExp, 0 } };
		public Dictionary<ValueKey, float> dictFloatValues = new Dictionary<ValueKey, float>();
		public Dictionary<LogKey, int> dictLog = new Dictionary<LogKey, int>();
		public Dictionary<WorldKey, int> dictLogWorld = new Dictionary<WorldKey, int>();

		// What the player owns
		public Dictionary<long, PlayerMonsterData> dictMonster = new Dictionary<long, PlayerMonsterData>();
		/// <summary>
		/// An entry whose eRoomID is eNone is a tile with no room; the dungeon popup skips such
		/// entries.
		/// </summary>
		public Dictionary<long, PlayerAreaData> dictAreaBlueprint = new Dictionary<long, PlayerAreaData>();
		public Dictionary<long, PlayerPrisonerData> dictPrisoner = new Dictionary<long, PlayerPrisonerData>();
		/// <summary>
		/// PopupRelicInven makes one line per key; it does not read the int values.
		/// </summary>
		public Dictionary<RelicKey, int> dictRelic = new Dictionary<RelicKey, int>();
		public Dictionary<BookKey, PlayerBookData> dictBook = new Dictionary<BookKey, PlayerBookData>();
		public Dictionary<QuestType, int> dictQuest = new Dictionary<QuestType, int>();
		public Dictionary<PowerKey, int> dictMWSkill = new Dictionary<PowerKey, int>();
		public Dictionary<BuffKey, int> dictMWStat = new Dictionary<BuffKey, int>();
		/// <summary>
		/// PopupHeroUpgrade shows one card name per value and ignores the keys.
		/// </summary>
		public Dictionary<long, PlayerHeroUpgradeData> dictHeroUpgrade = new Dictionary<long, PlayerHeroUpgradeData>();
		public Dictionary<ChallengeBattleKey, PlayerChallengeBattle> dictChallenge = new Dictionary<ChallengeBattleKey, PlayerChallengeBattle>();
		/// <summary>
		/// Tortures under way. Both isTorture properties scan every value, so a prisoner or monster
		/// counts as busy while any entry names its ID.
		/// </summary>
		public Dictionary<long, PlayerTortureData> dictTorture = new Dictionary<long, PlayerTortureData>();
		public Dictionary<short, List<int>> dictTortureEffect = new Dictionary<short, List<int>>();
		/// <summary>
		/// Has no initializer, so it is null on a newly created SaveData until it is assigned.
		/// </summary>
		public Dictionary<short, List<TortureToolKey>> dictTortureEffect2;
		public Dictionary<ValueKey, PlayerRebirthStoreData> dictRebirthStore = new Dictionary<ValueKey, PlayerRebirthStoreData>();
		public Dictionary<ShopID, ObscuredInt> dictShop = new Dictionary<ShopID, ObscuredInt>();
		/// <summary>
		/// BinaryFormatter keeps shared references within one save, so an object held both here and
		/// in a list loads back as one object.
		/// </summary>
		public Dictionary<PlayerMonsterData, int> dictSaveMonster = new Dictionary<PlayerMonsterData, int>();
		public Dictionary<PlayerAreaData, int> dictSaveRoom = new Dictionary<PlayerAreaData, int>();
		public List<EventKey> listEvent = new List<EventKey>();
		public List<LevelUpKey> listLevelUp = new List<LevelUpKey>();
		public List<QuestType> listQuestFail = new List<QuestType>();
		public List<int> listClearBossBattle = new List<int>();
		public List<ObscuredString> listAttend = new List<ObscuredString>();
		public List<TortureToolKey> listUseTortureTool = new List<TortureToolKey>();

		// Unlocks
		public List<RoomKey> listUnlockRoom = new List<RoomKey>();
		public List<RelicKey> listUnlockRelic = new List<RelicKey>();
		public List<WorldKey> listUnlockWorld = new List<WorldKey>();
		public List<EventKey> listUnlockEvent = new List<EventKey>();
		public List<short> listUnlockUnit = new List<short>();
		public List<UnitSkinKey> listUnlockUnitSkin = new List<UnitSkinKey>();
		public List<short> listUnlockEquip = new List<short>();
		public List<SkillKey> listUnlockSkill = new List<SkillKey>();
		public List<TortureToolKey> listUnlockTortureTool = new List<TortureToolKey>();
		public List<RoomKey> listUnlockRoomForEvent = new List<RoomKey>();
		public List<short> listUnlockUnitForEvent = new List<short>();

		// What was seen, kept and banned
		public List<RoomKey> listLogRoom = new List<RoomKey>();
		public List<RelicKey> listLogRelic = new List<RelicKey>();
		public List<short> listLogUnit = new List<short>();
		public List<short> listLogHero = new List<short>();
		public List<short> listLogEquipment = new List<short>();
		public List<short> listLogPrisoner = new List<short>();
		public List<PlayerMonsterData> listSuccMonster = new List<PlayerMonsterData>();
		public List<PlayerAreaData> listSuccRoom = new List<PlayerAreaData>();
		public List<PlayerMonsterData> listSaveMonster = new List<PlayerMonsterData>();
		public List<PlayerAreaData> listSaveRoom = new List<PlayerAreaData>();
		public List<short> listBanMonster = new List<short>();
		public List<RelicKey> listBanRelic = new List<RelicKey>();
		public List<RoomKey> listBanRoom = new List<RoomKey>();
		public List<short> listBanUnlockMonster = new List<short>();
		public List<RelicKey> listBanUnlockRelic = new List<RelicKey>();
		public List<RoomKey> listBanUnlockRoom = new List<RoomKey>();
		public List<short> listBanUnlockEquip = new List<short>();
		public List<SkillKey> listBanUnlockSkill = new List<SkillKey>();
	}
}
