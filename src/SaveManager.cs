/*
 * Stores two objects, GC.current as SaveData and GC.option as SaveOption, as Base64 text of
 * BinaryFormatter output under two ObscuredPrefs keys, and reads both back in Awake. Loading game
 * data ends in CheckCurrentSaveData, which fills null collections, pushes the saved value
 * dictionaries back through GC setters, repairs several records and then runs CheckVIP. Saving
 * runs the reverse copy in CallPrefsDataBeforeSave before serializing. GetSaveData and GetLoadData
 * move the same SaveData as raw bytes, and loaded bytes are held in cloudData instead of replacing
 * GC.current.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Every save and load member is static, so the instance only matters for Awake, Start and the obj
/// reference; DontDestroyOnLoad keeps that instance alive across scene loads.
/// </summary>
public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this component's first frame even
    /// though loading has already finished in Awake.
    /// </summary>
    public static SaveManager obj;

    //save & load
    protected static string dataKey = "GameData";
    /// <summary>
    /// A separate key lets options load or fail on their own, without touching the game data stored
    /// under dataKey.
    /// </summary>
    protected static string optionKey = "OptionData";
    /// <summary>
    /// Filled only by GetLoadData; nothing in this class copies it into GC.current, so a loaded
    /// byte array has no effect until some other code applies it.
    /// </summary>
    public static SaveData cloudData;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Player data must load first, because OptionDataLoad compares the stored eLastPower with
        // GC.current.dataMW.
        PlayerDataLoad();
        OptionDataLoad();
    }

    void Start()
    {
        obj = this;
    }

    /// <summary>
    /// Three state checks may call GC.SetVIP(true) first; whenever GC.isVIP is true at either test,
    /// the method returns and nothing is written, so the previously stored save stays in place.
    /// </summary>
    public static void PlayerDataSave()
    {
        // For example, nGold of -5 or uSoul of -1 triggers the call even if every other value is
        // in range.
        if (GC.nGold < 0)
        {
            GC.SetVIP(true);
        }
        if (GC.uSoul < 0)
        {
            GC.SetVIP(true);
        }
        // nDay is taken from GC.current.nDay on load in SavePrefsDataAfterLoad, so this compares
        // that value with GC.nRefDay.
        if (GC.nDay != GC.nRefDay)
        {
            GC.SetVIP(true);
        }
        if (GC.isVIP)
            return;

        // Copies the live GC values into GC.current's value dictionaries so the serialized graph
        // carries them; it calls GC getters and setters, which is why isVIP is tested again
        // afterwards.
        CallPrefsDataBeforeSave();

        if (GC.isVIP)
            return;

        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();

        // Serializes the whole object graph reachable from GC.current, so SaveData and every type
        // it references must be marked serializable or BinaryFormatter throws
        // SerializationException.
        formatter.Serialize(stream, GC.current);

        // ObscuredPrefs stores strings, so the serialized bytes are turned into Base64 text before
        // storing.
        ObscuredPrefs.SetString(dataKey, System.Convert.ToBase64String(stream.GetBuffer()));
    }

    /// <summary>
    /// When nothing is stored, GC.current keeps whatever object it already held, and
    /// CheckCurrentSaveData still runs on it, so GC.current must not be null here.
    /// </summary>
    public static void PlayerDataLoad()
    {
        string data = ObscuredPrefs.GetString(dataKey);

        if (data != string.Empty)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(data));
            // The cast throws InvalidCastException if the stored graph's root is not a SaveData.
            GC.current = (SaveData)formatter.Deserialize(stream);
        }

        CheckCurrentSaveData();
    }

    /// <summary>
    /// Builds the total of uMaseog the player should have from known sources: rebirth level times
    /// nLvMaseog, completed quest steps, eMaseog store packs matched by bought shop items, nine
    /// cleared challenge rewards and attendance. It then subtracts what was spent in eMaseog packs
    /// and compares the remainder with GC.uMaseog.
    /// </summary>
    public static void CheckVIP()
    {
        // Starting amount, e.g. nUserRebirthLv 3 and nLvMaseog 10 give 30.
        long sum = GC.nUserRebirthLv * GC.nLvMaseog;

        List<QuestType> questList = new List<QuestType>(GC.current.dictQuest.Keys);
        for (int i = 0; i < questList.Count; i++)
        {
            // Step is the number of completed steps, so rewards at indexes 0 to step-1 are added;
            // step 2 adds listReward[0] and listReward[1], and listReward must hold at least step
            // entries or the index throws.
            int step = GC.GetPlayerQuestCompleteStep(questList[i]);
            if (step > 0)
            {
                QuestData questData = BData.GetQuest(questList[i]);
                for (int j = 0; j < step; j++)
                {
                    sum += questData.listReward[j];
                }
            }
        }

        List<ShopID> buyShopList = new List<ShopID>(GC.current.dictShop.Keys);
        List<RebirthStorePackData> listRebirthStoreMaseog = new List<RebirthStorePackData>();
        listRebirthStoreMaseog.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));
        for (int i = 0; i < buyShopList.Count; i++)
        {
            // Each ShopID is mapped to the ValueKey with the same name through its string form; a
            // ShopID with no same-named ValueKey makes Enum.Parse throw ArgumentException.
            RebirthStorePackData datax = BData.GetRebirthStorePackData((ValueKey)Enum.Parse(typeof(ValueKey), buyShopList[i].ToString()));
            for (int j = 0; j < datax.listDetail.Count; j++)
            {
                ValueKey storeKey = datax.listDetail[j];
                // For each detail key of a bought pack, every eMaseog-category pack whose
                // listDetail contains that key adds its nCost, so a key listed in two such packs
                // is counted twice.
                for (int k = 0; k < listRebirthStoreMaseog.Count; k++)
                {
                    if (listRebirthStoreMaseog[k].listDetail.Contains(storeKey))
                    {
                        sum += listRebirthStoreMaseog[k].nCost;
                    }
                }
            }
        }

        // Each cleared challenge adds its reward, which is stored as a string and parsed with
        // long.Parse; a non-numeric reward throws FormatException.
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eMetronome) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eMetronome)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eChoiceAB) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eChoiceAB)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eCareMawang) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eCareMawang)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.ePoorTenant) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.ePoorTenant)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eBreakIllusion) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eBreakIllusion)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eUnknownFate) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eUnknownFate)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eEarthquake) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eEarthquake)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.ePrimitiveBattle) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.ePrimitiveBattle)) : 0;
        sum += GC.CheckChallengeBattleClear(ChallengeBattleKey.eFixedFate) ? long.Parse(GC.GetChallengeReward(ChallengeBattleKey.eFixedFate)) : 0;

        // At most 28 attendance entries count: the first 14 are worth 10 each and the next 14 are
        // worth 20. For example, 20 entries give 14*10 + 6*20 = 260, 10 entries give 100, and 28
        // or more give 420.
        int listAttendCount = GC.current.listAttend.Count;
        if (listAttendCount > 28)
        {
            listAttendCount = 28;
        }
        int attend1 = listAttendCount - 14 < 0 ? listAttendCount : 14;
        int attend2 = listAttendCount - 14 > 0 ? listAttendCount - 14 : 0;
        sum += (attend1 * 10) + (attend2 * 20);

        // Total spent: for every detail key in the eMaseog packs, its total buy count times that
        // pack's nCost, e.g. 2 buys of a 500-cost pack add 1000.
        long removeSum = 0;
        List<RebirthStorePackData> listRebirthStoreMaseog2 = new List<RebirthStorePackData>();
        listRebirthStoreMaseog2.AddRange(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));
        for (int i = 0; i < listRebirthStoreMaseog2.Count; i++)
        {
            for (int j = 0; j < listRebirthStoreMaseog2[i].listDetail.Count; j++)
            {
                removeSum += GC.GetRebirthStoreTotalBuyCnt(listRebirthStoreMaseog2[i].listDetail[j]) * listRebirthStoreMaseog2[i].nCost;
            }
        }

        // The condition holds when uMaseog lies outside 0 to 50000 or does not equal sum minus
        // removeSum, e.g. sum 1500 and removeSum 1000 match only uMaseog 500.
        if (GC.uMaseog > 50000 || GC.uMaseog < 0 || sum - removeSum - GC.uMaseog != 0)
        {
            GC.SetVIP(false);
            return;
        }

        GC.SetVIP(false);
    }

    /// <summary>
    /// The order is required: SavePrefsDataAfterLoad walks listBanUnlockEquip and listAttend, which
    /// RefreshNullList makes non-null, and CheckVIP counts listAttend after SavePrefsDataAfterLoad
    /// has removed its duplicates.
    /// </summary>
    public static void CheckCurrentSaveData()
    {
        RefreshNullList();

        SavePrefsDataAfterLoad();

        CheckVIP();
        GC.RefreshMWRebirth();
    }

    /// <summary>
    /// Replaces each null collection on GC.current with an empty one so later code can iterate
    /// without null checks. It also repairs derived state: it seeds the task tree start point,
    /// ensures one eDarkRoad room, records uDLRoom, advances finished books and resets the dragon
    /// egg day. dictAreaBlueprint, dictBook and dictRelic are used without null checks, so they
    /// must already exist.
    /// </summary>
    public static void RefreshNullList()
    {
        //list
        if (GC.current.listUnlockRoom == null)
            GC.current.listUnlockRoom = new List<RoomKey>();
        if (GC.current.listUnlockRelic == null)
            GC.current.listUnlockRelic = new List<RelicKey>();
        if (GC.current.listUnlockWorld == null)
            GC.current.listUnlockWorld = new List<WorldKey>();
        if (GC.current.listUnlockEvent == null)
            GC.current.listUnlockEvent = new List<EventKey>();
        if (GC.current.listUnlockUnit == null)
            GC.current.listUnlockUnit = new List<short>();

        if (GC.current.listLogRoom == null)
            GC.current.listLogRoom = new List<RoomKey>();
        if (GC.current.listLogRelic == null)
            GC.current.listLogRelic = new List<RelicKey>();
        if (GC.current.listLogUnit == null)
            GC.current.listLogUnit = new List<short>();
        if (GC.current.listLogHero == null)
            GC.current.listLogHero = new List<short>();
        if (GC.current.listLogEquipment == null)
            GC.current.listLogEquipment = new List<short>();

        if (GC.current.listSuccMonster == null)
            GC.current.listSuccMonster = new List<PlayerMonsterData>();
        if (GC.current.listSuccRoom == null)
            GC.current.listSuccRoom = new List<PlayerAreaData>();

        if (GC.current.dictRebirthStore == null)
            GC.current.dictRebirthStore = new Dictionary<ValueKey, PlayerRebirthStoreData>();
        if (GC.current.dictShop == null)
            GC.current.dictShop = new Dictionary<ShopID, ObscuredInt>();

        if (GC.current.listUnlockUnitSkin == null)
            GC.current.listUnlockUnitSkin = new List<UnitSkinKey>();

        if (GC.current.dictHeroUpgrade == null)
            GC.current.dictHeroUpgrade = new Dictionary<long, PlayerHeroUpgradeData>();

        if (GC.current.listSaveRoom == null)
            GC.current.listSaveRoom = new List<PlayerAreaData>();
        if (GC.current.listSaveMonster == null)
            GC.current.listSaveMonster = new List<PlayerMonsterData>();

        if (GC.current.listUnlockEquip == null)
            GC.current.listUnlockEquip = new List<short>();
        if (GC.current.listUnlockSkill == null)
            GC.current.listUnlockSkill = new List<SkillKey>();

        if (GC.current.listQuestFail == null)
            GC.current.listQuestFail = new List<QuestType>();

        if (GC.current.listTaskTreePoint == null)
            GC.current.listTaskTreePoint = new List<int[,]>();

        if (GC.current.dictChallenge == null)
            GC.current.dictChallenge = new Dictionary<ChallengeBattleKey, PlayerChallengeBattle>();

        if (GC.current.dictTorture == null)
            GC.current.dictTorture = new Dictionary<long, PlayerTortureData>();

        if (GC.current.listUseTortureTool == null)
            GC.current.listUseTortureTool = new List<TortureToolKey>();

        if (GC.current.listUnlockRoomForEvent == null)
            GC.current.listUnlockRoomForEvent = new List<RoomKey>();
        if (GC.current.listUnlockUnitForEvent == null)
            GC.current.listUnlockUnitForEvent = new List<short>();

        if (GC.current.dictSaveMonster == null)
            GC.current.dictSaveMonster = new Dictionary<PlayerMonsterData, int>();
        if (GC.current.dictSaveRoom == null)
            GC.current.dictSaveRoom = new Dictionary<PlayerAreaData, int>();

        if (GC.current.listClearBossBattle == null)
            GC.current.listClearBossBattle = new List<int>();

        //chart
        if (GC.current.listTaskTreePoint.Count == 0)
        {
            // An empty point list with no grid gets an 11 by 20 grid before the start point is
            // placed.
            if (GC.current.eTaskTree == null)
                GC.current.eTaskTree = new TaskKey[11, 20];

            int length = GC.current.eTaskTree.GetLength(0);
            // With 11 rows this is floor(10 * 0.5) = 5, so the start point is set at (5, -1).
            int middle = Mathf.FloorToInt((length - 1) * 0.5f);

            GC.SetTaskTreePoint(middle, -1);
        }

        // If no blueprint room is eDarkRoad, the row-0 room with the largest nGridX becomes one.
        // Because gridX starts at 0, only rooms with nGridX above 0 qualify; rooms at x = 1, 3 and
        // 2 turn the x = 3 room into eDarkRoad, and a row holding only x = 0 changes nothing.
        bool isHadDarkRoad = false;
        PlayerAreaData maxGrid = null;
        int gridX = 0;
        foreach (KeyValuePair<long, PlayerAreaData> item in GC.current.dictAreaBlueprint)
        {
            if (item.Value.eRoomID == RoomKey.eDarkRoad)
            {
                isHadDarkRoad = true;
                break;
            }
            else
            {
                if (item.Value.nGridY == 0)
                {
                    if (item.Value.nGridX > gridX)
                    {
                        gridX = item.Value.nGridX;
                        maxGrid = item.Value;
                    }
                }
            }
        }
        if (!isHadDarkRoad && maxGrid != null)
        {
            maxGrid.eRoomID = RoomKey.eDarkRoad;
        }

        //dark
        GC.current.uDLRoom = 0;
        // uDLRoom ends as the key of the eDarkRoad entry visited last, or stays 0 when there is
        // none.
        foreach (KeyValuePair<long, PlayerAreaData> item in GC.current.dictAreaBlueprint)
        {
            if (item.Value.eRoomID != RoomKey.eDarkRoad)
                continue;

            GC.current.uDLRoom = item.Key;
        }

        if (GC.current.listBanMonster == null)
            GC.current.listBanMonster = new List<short>();
        if (GC.current.listBanRelic == null)
            GC.current.listBanRelic = new List<RelicKey>();

        if (GC.current.listBanUnlockMonster == null)
            GC.current.listBanUnlockMonster = new List<short>();
        if (GC.current.listBanUnlockRelic == null)
            GC.current.listBanUnlockRelic = new List<RelicKey>();

        if (GC.current.listBanUnlockRoom == null)
            GC.current.listBanUnlockRoom = new List<RoomKey>();
        if (GC.current.listBanRoom == null)
            GC.current.listBanRoom = new List<RoomKey>();

        if (GC.current.dictBook == null)
            GC.current.dictBook = new Dictionary<BookKey, PlayerBookData>();

        if (GC.current.dictPrisoner == null)
            GC.current.dictPrisoner = new Dictionary<long, PlayerPrisonerData>();
        if (GC.current.listUnlockTortureTool == null)
            GC.current.listUnlockTortureTool = new List<TortureToolKey>();

        if (GC.current.dictTortureEffect == null)
            GC.current.dictTortureEffect = new Dictionary<short, List<int>>();

        if (GC.current.strVersion == null)
        {
            GC.current.strVersion = string.Empty;
        }
        if (GC.current.strAccountID == null)
        {
            GC.current.strAccountID = string.Empty;
        }
        // A challenge key only survives a load while the battle mode is eChallenge.
        if (GC.current.eBattleMode != BattleMode.eChallenge)
        {
            GC.current.eChallengeBatteKey = ChallengeBattleKey.eNone;
        }
        if (GC.current.listLogPrisoner == null)
        {
            GC.current.listLogPrisoner = new List<short>();
        }
        if (GC.current.listBanUnlockEquip == null)
        {
            GC.current.listBanUnlockEquip = new List<short>();
        }
        if (GC.current.listBanUnlockSkill == null)
        {
            GC.current.listBanUnlockSkill = new List<SkillKey>();
        }
        if (GC.current.listAttend == null)
        {
            GC.current.listAttend = new List<ObscuredString>();
        }
        if (GC.current.dictLogWorld == null)
        {
            GC.current.dictLogWorld = new Dictionary<WorldKey, int>();
        }
        // The conversion needs BData.dictTortureEffect, so it waits until that table exists;
        // CopyToDictTortureEffect2 reads it without its own null check.
        if (GC.current.dictTortureEffect2 == null && BData.dictTortureEffect != null)
        {
            CopyToDictTortureEffect2();
        }

        // A book whose total reads reached its maximum while nReadClearCnt is 0 or less gets the
        // total from the third-argument-true overload and one more clear; a book at 0 moves to 1,
        // so later loads skip it.
        foreach (KeyValuePair<BookKey, PlayerBookData> item in GC.current.dictBook)
        {
            if (item.Value.nTotalReadCnt >= BData.GetMaxBookReadCnt(item.Key, item.Value.nReadClearCnt) && item.Value.nReadClearCnt <= 0)
            {
                item.Value.nTotalReadCnt = BData.GetMaxBookReadCnt(item.Key, item.Value.nReadClearCnt, true);
                item.Value.nReadClearCnt++;
            }
        }

        // Without the eDragonEgg relic, eGetDragonEggDay is reset to -1 on every load.
        if (!GC.current.dictRelic.ContainsKey(RelicKey.eDragonEgg))
        {
            GC.SetInt(ValueKey.eGetDragonEggDay, -1);
        }
    }

    /// <summary>
    /// Converts dictTortureEffect's per-key int codes into tool lists taken from BData, where codes
    /// 1 to 6 pick listImmune, listFail, listBad, listNormal, listNice and listBest. Duplicate
    /// codes are skipped, so [4, 4, 1] yields listNormal followed by listImmune; other codes add
    /// nothing, and keys missing from BData are left out. The result is created before the source
    /// null check, so it is built at most once, even as an empty dictionary.
    /// </summary>
    public static void CopyToDictTortureEffect2()
    {
        if (GC.current.dictTortureEffect2 != null)
        {
            return;
        }
        GC.current.dictTortureEffect2 = new Dictionary<short, List<TortureToolKey>>();
        if (GC.current.dictTortureEffect == null)
        {
            return;
        }
        foreach (KeyValuePair<short, List<int>> item in GC.current.dictTortureEffect)
        {
            if (!BData.dictTortureEffect.ContainsKey(item.Key))
            {
                continue;
            }
            TortureEffectData tortureEffectData = BData.dictTortureEffect[item.Key];
            List<TortureToolKey> listEffect = new List<TortureToolKey>();
            List<int> listContainsInt = new List<int>();
            for (int j = 0; j < item.Value.Count; j++)
            {
                if (listContainsInt.Contains(item.Value[j]))
                {
                    continue;
                }
                if (item.Value[j] == 1)
                {
                    listEffect.AddRange(tortureEffectData.listImmune);
                }
                else if (item.Value[j] == 2)
                {
                    listEffect.AddRange(tortureEffectData.listFail);
                }
                else if (item.Value[j] == 3)
                {
                    listEffect.AddRange(tortureEffectData.listBad);
                }
                else if (item.Value[j] == 4)
                {
                    listEffect.AddRange(tortureEffectData.listNormal);
                }
                else if (item.Value[j] == 5)
                {
                    listEffect.AddRange(tortureEffectData.listNice);
                }
                else if (item.Value[j] == 6)
                {
                    listEffect.AddRange(tortureEffectData.listBest);
                }
                listContainsInt.Add(item.Value[j]);
            }
            GC.current.dictTortureEffect2.Add(item.Key, listEffect);
        }
    }

    /// <summary>
    /// Uses the same Base64 of BinaryFormatter encoding as PlayerDataSave, but writes GC.option
    /// with no state checks.
    /// </summary>
    public static void OptionDataSave()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        formatter.Serialize(stream, GC.option);
        ObscuredPrefs.SetString(optionKey, System.Convert.ToBase64String(stream.GetBuffer()));
    }

    public static void OptionDataLoad()
    {
        string data = ObscuredPrefs.GetString(optionKey);

        if (data != string.Empty)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(data));
            GC.option = (SaveOption)formatter.Deserialize(stream);
            // A remembered power is kept only if its sUserID matches the current dataMW.sID; with
            // no dataMW it is cleared, and because this reads GC.current, player data has to be
            // loaded first.
            if (GC.option.eLastPower != PowerKey.eNone)
            {
                if (GC.current.dataMW != null)
                {
                    if (BData.GetPower(GC.option.eLastPower).sUserID != GC.current.dataMW.sID)
                    {
                        GC.option.eLastPower = PowerKey.eNone;
                    }
                }
                else
                {
                    GC.option.eLastPower = PowerKey.eNone;
                }
            }

            // Fills dictSorting when a stored SaveOption has none, so sorting code can use it
            // directly.
            if (GC.option.dictSorting == null)
            {
                GC.option.dictSorting = new Dictionary<string, SortMgr.SortType>();
            }
        }
        else
        {
            // When nothing is stored, defaults are built and the language index comes from the
            // system language: Korean 0, Japanese 1, ChineseTraditional 4, and every other
            // language, including Chinese and ChineseSimplified, 2.
            GC.option = new SaveOption();
            
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    {
                        GC.option.nLanguage = 0;
                    }
                    break;
                case SystemLanguage.Japanese:
                    {
                        GC.option.nLanguage = 1;
                    }
                    break;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.Chinese:
                default:
                    {
                        GC.option.nLanguage = 2;
                    }
                    break;
                case SystemLanguage.ChineseTraditional:
                    {
                        GC.option.nLanguage = 4;
                    }
                    break;
            }
        }

        // Runs for both stored and new options, so a recipe grade filter of 0 always becomes 100.
        if (GC.option.nViewRecipeGradeMon == 0)
        {
            GC.option.nViewRecipeGradeMon = 100;
        }
        if (GC.option.nViewRecipeGradeRoom == 0)
        {
            GC.option.nViewRecipeGradeRoom = 100;
        }
    }

    /// <summary>
    /// Produces the same graph as PlayerDataSave, but as raw bytes with no state checks; ToArray
    /// returns exactly the bytes written.
    /// </summary>
    public static byte[] GetSaveData()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();

        CallPrefsDataBeforeSave();
        formatter.Serialize(stream, GC.current);

        return stream.ToArray();
    }

    public static void GetLoadData(byte[] bytes)
    {
        // A null or empty array is reported to GPGSMgr.single.OnCloudLoadFailed with an empty
        // message, and cloudData keeps its old value.
        if (bytes == null || bytes.Length == 0)
        {
            GPGSMgr.single.OnCloudLoadFailed(string.Empty);
        }
        else
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Simple assembly style matches types by assembly name without version, so bytes
            // written by a build with a different assembly version can still bind.
            formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            MemoryStream stream = new MemoryStream(bytes);

            cloudData = (SaveData)formatter.Deserialize(stream);

            // cloudData is set even when no PopupCloudData is open; the popup only advances to
            // eCloudLoadReady if it exists.
            if (PopupCloudData.obj != null)
                PopupCloudData.obj.SetState(PopupCloudData.State.eCloudLoadReady);
        }
    }

    /// <summary>
    /// Each of these reads a GC property and writes it back through its setter, so whatever that
    /// setter does runs before serialization.
    /// </summary>
    public static void CallPrefsDataBeforeSave()
    {
        GC.nDungeonMaxSoul = GC.nDungeonMaxSoul;
        GC.nGold = GC.nGold;
        GC.uSoul = GC.uSoul;
        GC.nDay = GC.nDay;

        // Keys are copied into a list first, because assigning through the indexer while
        // enumerating Keys can invalidate the enumerator. Only keys already in the dictionary are
        // refreshed, so a value GC holds under any other key is not saved.
        List<ValueKey> listLongKeys = new List<ValueKey>(GC.current.dictLongValues.Keys);
        for (int i = 0; i < listLongKeys.Count; i++)
        {
            GC.current.dictLongValues[listLongKeys[i]] = GC.GetLong(listLongKeys[i]);
        }
        List<ValueKey> listIntKeys = new List<ValueKey>(GC.current.dictIntValues.Keys);
        for (int i = 0; i < listIntKeys.Count; i++)
        {
            GC.current.dictIntValues[listIntKeys[i]] = GC.GetInt(listIntKeys[i]);
        }
        List<ValueKey> listFloatKeys = new List<ValueKey>(GC.current.dictFloatValues.Keys);
        for (int i = 0; i < listFloatKeys.Count; i++)
        {
            GC.current.dictFloatValues[listFloatKeys[i]] = GC.GetFloat(listFloatKeys[i]);
        }


        // Stamps the running app version into the save on every save path that calls this.
        GC.current.strVersion = Application.version;
    }

    /// <summary>
    /// Does the reverse of CallPrefsDataBeforeSave: it pushes every saved value back into GC, then
    /// normalizes purchase records, monster skills and duplicate list entries.
    /// </summary>
    public static void SavePrefsDataAfterLoad()
    {
        // The three named values go through their dedicated GC properties, and each only when its
        // key exists in the saved dictionary.
        if (GC.current.dictIntValues.ContainsKey(ValueKey.eMaxSoul))
            GC.nDungeonMaxSoul = GC.current.dictIntValues[ValueKey.eMaxSoul];
        if (GC.current.dictLongValues.ContainsKey(ValueKey.eGold))
            GC.nGold = GC.current.dictLongValues[ValueKey.eGold];
        if (GC.current.dictLongValues.ContainsKey(ValueKey.eSoul))
            GC.uSoul = GC.current.dictLongValues[ValueKey.eSoul];

        List<ValueKey> keyListLong = new List<ValueKey>(GC.current.dictLongValues.Keys);
        for (int i = 0; i < keyListLong.Count; i++)
            GC.SetLong(keyListLong[i], GC.current.dictLongValues[keyListLong[i]]);

        List<ValueKey> keyListInt = new List<ValueKey>(GC.current.dictIntValues.Keys);
        for (int i = 0; i < keyListInt.Count; i++)
            GC.SetInt(keyListInt[i], GC.current.dictIntValues[keyListInt[i]]);

        List<ValueKey> keyListFloat = new List<ValueKey>(GC.current.dictFloatValues.Keys);
        for (int i = 0; i < keyListFloat.Count; i++)
            GC.SetFloat(keyListFloat[i], GC.current.dictFloatValues[keyListFloat[i]]);

        // An int value of eUserRebirthExp is moved into the long slot, e.g. 250 is added to the
        // long and the int becomes 0, so a later load does not add it again.
        if (GC.GetInt(ValueKey.eUserRebirthExp) > 0)
        {
            GC.AddLong(ValueKey.eUserRebirthExp, GC.GetInt(ValueKey.eUserRebirthExp));
            GC.SetInt(ValueKey.eUserRebirthExp, 0);
        }

        GC.nDay = GC.current.nDay;

        if (GC.option != null && GC.option.eLastPower != PowerKey.eNone)
        {
            if (GC.current.dataMW != null)
            {
                if (BData.GetPower(GC.option.eLastPower).sUserID != GC.current.dataMW.sID)
                {
                    GC.option.eLastPower = PowerKey.eNone;
                }
            }
            else
            {
                GC.option.eLastPower = PowerKey.eNone;
            }
        }


        // With the torture pack bought, any buy count above the store's nMax is taken off the
        // eFallenPack record, e.g. 7 against nMax 5 subtracts 2. The eFallenPack dictDetail must
        // already hold that key, or the indexer throws KeyNotFoundException.
        if (GC.CheckShopPurchase(ShopID.eTortureFullPack))
        {
            int savePrisonerProBuyCnt = GC.GetRebirthStoreTotalBuyCnt(ValueKey.eSavePrisonerPro);
            int saveSoulProBuyCnt = GC.GetRebirthStoreTotalBuyCnt(ValueKey.eSaveSoulPro);
            if (savePrisonerProBuyCnt > BData.GetRebirthStore(ValueKey.eSavePrisonerPro).nMax)
            {
                PlayerRebirthStoreData playerData = GC.GetPlayerRebirthStoreData(ValueKey.eFallenPack);
                long remove = savePrisonerProBuyCnt - BData.GetRebirthStore(ValueKey.eSavePrisonerPro).nMax;
                playerData.dictDetail[ValueKey.eSavePrisonerPro] -= (int)remove;
            }
            if (saveSoulProBuyCnt > BData.GetRebirthStore(ValueKey.eSaveSoulPro).nMax)
            {
                PlayerRebirthStoreData playerData = GC.GetPlayerRebirthStoreData(ValueKey.eFallenPack);
                long remove = saveSoulProBuyCnt - BData.GetRebirthStore(ValueKey.eSaveSoulPro).nMax;
                playerData.dictDetail[ValueKey.eSaveSoulPro] -= (int)remove;
            }
        }

        // With the boost pack bought, both bonus entries end at least 1: a missing entry is added
        // as 1, and 0 or a negative value is raised to 1.
        if (GC.CheckShopPurchase(ShopID.eOriBoostPack))
        {
            PlayerRebirthStoreData playerData = GC.GetPlayerRebirthStoreData(ValueKey.eOriBoostPack);
            if (!playerData.dictDetail.ContainsKey(ValueKey.eMWBonusExp1008))
            {
                playerData.dictDetail.Add(ValueKey.eMWBonusExp1008, 1);
            }
            if (playerData.dictDetail[ValueKey.eMWBonusExp1008] < 1)
            {
                playerData.dictDetail[ValueKey.eMWBonusExp1008] = 1;
            }
            if (!playerData.dictDetail.ContainsKey(ValueKey.eMWBonusExp1009))
            {
                playerData.dictDetail.Add(ValueKey.eMWBonusExp1009, 1);
            }
            if (playerData.dictDetail[ValueKey.eMWBonusExp1009] < 1)
            {
                playerData.dictDetail[ValueKey.eMWBonusExp1009] = 1;
            }
        }

        // A zero key gets a random value from 100000 to 999999, since Next excludes its upper
        // bound; a nonzero key is kept across loads.
        if (GC.GetLong(ValueKey.eRandomRebirthStoreKey) == 0)
        {
            System.Random random = new System.Random();
            GC.SetLong(ValueKey.eRandomRebirthStoreKey, random.Next(100000, 1000000));
        }

        // Each monster's skill list is forced to start with its unit's start skills in order, e.g.
        // start skills [A, B, C] and saved [A, X] become [A, B, C]; skills beyond the start list
        // stay as they are.
        foreach (KeyValuePair<long, PlayerMonsterData> item in GC.current.dictMonster)
        {
            UnitData data = BData.GetUnit(item.Value.sID);
            for (int i = 0; i < data.listStartSkill.Count; i++)
            {
                if (item.Value.listSkill.Count <= i)
                {
                    item.Value.listSkill.Add(data.listStartSkill[i]);
                }
                else
                {
                    if (item.Value.listSkill[i] != data.listStartSkill[i])
                    {
                        item.Value.listSkill[i] = data.listStartSkill[i];
                    }
                }
            }
        }
        // Rebuilds the list without duplicates while keeping the first occurrence order, e.g. [3,
        // 5, 3] becomes [3, 5].
        List<short> listBanUnlockEquip = new List<short>();
        for (int i = 0; i < GC.current.listBanUnlockEquip.Count; i++)
        {
            if (listBanUnlockEquip.Contains(GC.current.listBanUnlockEquip[i]))
            {
                continue;
            }
            listBanUnlockEquip.Add(GC.current.listBanUnlockEquip[i]);
        }
        GC.current.listBanUnlockEquip.Clear();
        GC.current.listBanUnlockEquip.AddRange(listBanUnlockEquip);
        // Attendance entries are deduplicated the same way, judged by ObscuredString equality;
        // this matters because CheckVIP counts listAttend entries toward the expected total.
        List<ObscuredString> listAttend = new List<ObscuredString>();
        for (int i = 0; i < GC.current.listAttend.Count; i++)
        {
            if (listAttend.Contains(GC.current.listAttend[i]))
            {
                continue;
            }
            listAttend.Add(GC.current.listAttend[i]);
        }
        GC.current.listAttend.Clear();
        GC.current.listAttend.AddRange(listAttend);
    }
}
