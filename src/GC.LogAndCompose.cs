/*
 * Turns saved play records into quest progress, keeps per-run counters and first-seen item lists,
 * and clamps mana. It also builds rich-text descriptions for buffs and powers, works out power
 * costs and relic counts, runs monster and MW composition, and tracks which MW rebirth entries are
 * unlocked. All of these members are static and share state through `current`: `dictLog`, the
 * `listLog*` lists, mana, `dataMW` and `dictRelic`. Counters are written with SetLog or AddLog and
 * read by GetLog, and GetQuestStatus reads them back through that same path. UnitCompose checks
 * its materials, builds the result with UnitNewCompose, and only then removes the materials;
 * RefreshMWRebirth has to run before CheckMWRebirth can reflect a new rebirth level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GC : MonoBehaviour
{
    /// <summary>
    /// Maps a quest type to its current progress number, mostly by reading a single log counter.
    /// Quest types that have no case here fall through with 0, and the result is never negative.
    /// </summary>
    public static int GetQuestStatus(CC.QuestData dataQuest)
    {
        int nStat = 0;
        switch (dataQuest.eType)
        {
            // Plain survival-days quests take the highest eDaysMaxDiff value over difficulties 0
            // to 20, so a record set at any difficulty counts. For example, eDaysMaxDiff3 = 12 and
            // eDaysMaxDiff7 = 9 give 12.
            case CC.QuestType.eSurvivalDays:
                for (int i = 0; i <= 20; ++i)
                {
                    // The key is built from its name at run time, so every name from eDaysMaxDiff0
                    // to eDaysMaxDiff20 must exist in CC.LogKey, or Enum.Parse throws.
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            // Each eSurvivalDaysDiffN case starts its loop at N, so only records at difficulty N
            // or higher count. For Diff5 with eDaysMaxDiff3 = 12 and eDaysMaxDiff7 = 9, the result
            // is 9.
            case CC.QuestType.eSurvivalDaysDiff1:
                for (int i = 1; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff2:
                for (int i = 2; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff3:
                for (int i = 3; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff4:
                for (int i = 4; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff5:
                for (int i = 5; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff6:
                for (int i = 6; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff7:
                for (int i = 7; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff8:
                for (int i = 8; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff9:
                for (int i = 9; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff10:
                for (int i = 10; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            // Rebirth quests report the stored nRebirthLv plus one, the same offset
            // RefreshMWRebirth uses, so a stored 0 reads as 1. Each quest reads the rebirth record
            // of its own MawangKey.
            case CC.QuestType.eLilithRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest).nRebirthLv + 1;
                break;
            case CC.QuestType.eElizabethRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest2).nRebirthLv + 1;
                break;
            case CC.QuestType.eRebeccaRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest3).nRebirthLv + 1;
                break;
            case CC.QuestType.eEmmaRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest4).nRebirthLv + 1;
                break;
            case CC.QuestType.eTaniaRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest5).nRebirthLv + 1;
                break;
            case CC.QuestType.eFloriaRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest6).nRebirthLv + 1;
                break;
            case CC.QuestType.eMaryElleRebirthLv:
                nStat = GetMWRebirthData(CC.MawangKey.eMWTest7).nRebirthLv + 1;
                break;
            case CC.QuestType.eNoCultureSurvival:
                nStat = GetLog(CC.LogKey.eNoCultureDays);
                break;
            case CC.QuestType.eNoDearlerSurvival:
                nStat = GetLog(CC.LogKey.eNoDealerDays);
                break;
            case CC.QuestType.eNoSpecialModiRoomSurvival:
                nStat = GetLog(CC.LogKey.eNoSpecialModiRoomDays);
                break;
            case CC.QuestType.eNoMWUpgradeSurvival:
                nStat = GetLog(CC.LogKey.eNoMWComposeDays);
                break;
            case CC.QuestType.eNoBuildFunctionSurvival:
                nStat = GetLog(CC.LogKey.eNoBuildFunctionDays);
                break;
            case CC.QuestType.eSpecialModiMonsterOneGame:
                nStat = GetLog(CC.LogKey.eSpecialModiMonOneGame);
                break;
            case CC.QuestType.eSpecialModiRoomOneGame:
                nStat = GetLog(CC.LogKey.eSpecialModiRoomOneGame);
                break;
            case CC.QuestType.eMWLv:
                // The MW level quest adds one to the logged maximum, so a logged 0 reports 1.
                nStat = GetLog(CC.LogKey.eMWLvMax) + 1;
                break;
            case CC.QuestType.eMonsterBatch:
                nStat = GetLog(CC.LogKey.eBatchMonsterCnt);
                break;
            case CC.QuestType.eBuildTrap:
                nStat = GetLog(CC.LogKey.eBuildTrapCnt);
                break;
            case CC.QuestType.eOneMonsterAccRage:
                nStat = GetLog(CC.LogKey.eMonsterRage);
                break;
            // Difficulties 11 to 20 follow the same start-at-N scheme as the cases above; where
            // they sit in the switch does not change the result.
            case CC.QuestType.eSurvivalDaysDiff11:
                for (int i = 11; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff12:
                for (int i = 12; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff13:
                for (int i = 13; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff14:
                for (int i = 14; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff15:
                for (int i = 15; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff16:
                for (int i = 16; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff17:
                for (int i = 17; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff18:
                for (int i = 18; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalDaysDiff19:
                for (int i = 19; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            // For difficulty 20 the loop runs once and reads only eDaysMaxDiff20.
            case CC.QuestType.eSurvivalDaysDiff20:
                for (int i = 20; i <= 20; ++i)
                {
                    var e = (CC.LogKey)System.Enum.Parse(typeof(CC.LogKey), "eDaysMaxDiff" + i);
                    if (nStat < GetLog(e))
                        nStat = GetLog(e);
                }
                break;
            case CC.QuestType.eSurvivalNoRest:
                nStat = GetLog(CC.LogKey.eNoRestDays);
                break;
            case CC.QuestType.eSurvivalNoTrap:
                nStat = GetLog(CC.LogKey.eNoTrapDays);
                break;
            // The grade quests read the batch log one number lower: grade 2 reads eBatchMonster1,
            // up to grade 5 reading eBatchMonster4.
            case CC.QuestType.eSurvivalLeastGradeMonster2:
                nStat = GetLog(CC.LogKey.eBatchMonster1);
                break;
            case CC.QuestType.eSurvivalLeastGradeMonster3:
                nStat = GetLog(CC.LogKey.eBatchMonster2);
                break;
            case CC.QuestType.eSurvivalLeastGradeMonster4:
                nStat = GetLog(CC.LogKey.eBatchMonster3);
                break;
            case CC.QuestType.eSurvivalLeastGradeMonster5:
                nStat = GetLog(CC.LogKey.eBatchMonster4);
                break;
            case CC.QuestType.eSurvivalNoEvent:
                nStat = GetLog(CC.LogKey.eNoEventDays);
                break;
            case CC.QuestType.eHighestDamage:
                nStat = GetLog(CC.LogKey.eOneAtkDamage);
                break;
            case CC.QuestType.eSurvivalNoSpecial:
                nStat = GetLog(CC.LogKey.eNoSpecialBattleDays);
                break;
            case CC.QuestType.eSurvivalNoMonster:
                nStat = GetLog(CC.LogKey.eNoMonsterAddBatchDays);
                break;
            case CC.QuestType.eMaxGold:
                nStat = GetLog(CC.LogKey.eMaxGold);
                break;
            case CC.QuestType.ePerfectGame:
                // ePerfectGame progress is whatever eNoMWRoomEnter holds.
                nStat = GetLog(CC.LogKey.eNoMWRoomEnter);
                break;
            case CC.QuestType.eMaxDebuffCount:
                nStat = GetLog(CC.LogKey.eMaxHeroDebuff);
                break;
        }

        // Negative log values are reported as 0, so a counter that was set to -3 shows no
        // progress.
        nStat = nStat < 0 ? 0 : nStat;
        return nStat;
    }

    /// <summary>
    /// Overwrites the value if the key exists and inserts it otherwise, so repeated calls with one
    /// key never throw on a duplicate. `current.dictLog` must already exist.
    /// </summary>
    public static void SetLog(CC.LogKey eKey, int nVal)
    {
        if (current.dictLog.ContainsKey(eKey))
            current.dictLog[eKey] = nVal;
        else
            current.dictLog.Add(eKey, nVal);
    }

    /// <summary>
    /// Adds to a counter, starting from 0 when the key is missing because GetLog returns 0 for it.
    /// For example, with eBuildTrapCnt absent, AddLog(eBuildTrapCnt, 2) stores 2. Negative amounts
    /// lower the counter.
    /// </summary>
    public static void AddLog(CC.LogKey eKey, int nValue = 1)
    {
        // Returns before touching the dictionary, so a zero amount never creates an entry.
        if (nValue == 0) return;
        SetLog(eKey, GetLog(eKey) + nValue);
    }

    /// <summary>
    /// Records the first time an item of each kind is seen, one list per item type. Each list is
    /// created on first use and never takes the same id twice. Item types with no case here are
    /// ignored.
    /// </summary>
    public static void AddItemLog(CC.ItemType eType, object obj)
    {
        switch (eType)
        {
            case CC.ItemType.eRoom:
                // Rooms and relics arrive boxed as their enum keys; the cast needs exactly that
                // enum type.
                var eRoom = (CC.RoomKey)obj;
                if (current.listLogRoom == null)
                    current.listLogRoom = new List<CC.RoomKey>();
                if (!current.listLogRoom.Contains(eRoom))
                    current.listLogRoom.Add(eRoom);
                break;
            case CC.ItemType.eRelic:
                var eRelic = (CC.RelicKey)obj;
                if (current.listLogRelic == null)
                    current.listLogRelic = new List<CC.RelicKey>();
                if (!current.listLogRelic.Contains(eRelic))
                    current.listLogRelic.Add(eRelic);
                break;
            case CC.ItemType.eUnit:
                // Units, equipment, heroes and prisoners arrive as boxed shorts. Unboxing requires
                // an exact short, so a boxed int passed here throws InvalidCastException.
                var sUnit = (short)obj;
                if (current.listLogUnit == null)
                    current.listLogUnit = new List<short>();
                if (!current.listLogUnit.Contains(sUnit))
                    current.listLogUnit.Add(sUnit);
                break;
            case CC.ItemType.eEquipment:
                var sEquip = (short)obj;
                if (current.listLogEquipment == null)
                    current.listLogEquipment = new List<short>();
                if (!current.listLogEquipment.Contains(sEquip))
                    current.listLogEquipment.Add(sEquip);
                break;
            case CC.ItemType.eHero:
                var sHero = (short)obj;
                if (current.listLogHero == null)
                    current.listLogHero = new List<short>();
                if (!current.listLogHero.Contains(sHero))
                    current.listLogHero.Add(sHero);
                break;
            case CC.ItemType.ePrisoner:
                var sUnitPri = (short)obj;
                if (current.listLogPrisoner == null)
                    current.listLogPrisoner = new List<short>();
                if (!current.listLogPrisoner.Contains(sUnitPri))
                    current.listLogPrisoner.Add(sUnitPri);
                break;
        }
    }
    /// <summary>
    /// Missing keys read as 0, which lets counters start without being set first.
    /// </summary>
    public static int GetLog(CC.LogKey eKey)
    {
        if (current.dictLog.ContainsKey(eKey))
            return current.dictLog[eKey];
        return 0;
    }

    /// <summary>
    /// The maximum is stored as a float and read back rounded by Mathf.RoundToInt. Halves go to the
    /// even number, so 2.5 reads as 2 and 3.5 as 4.
    /// </summary>
    public static int nMaxMana
    {
        get { return Mathf.RoundToInt(current.fMaxMana); }
        set
        {
            current.fMaxMana = value;
            // Assigning fMana to itself sends the current mana back through the clamping setter
            // under the new maximum. For example, mana 80 becomes 50 when the maximum is set to
            // 50.
            fMana = fMana;
        }
    }

    public static float fMana
    {
        get{ return current.fMana ; }
        set
        {
            // Clamps to the rounded maximum, so with fMaxMana 30.6 mana can reach 31. It then
            // flags the defence page to redraw, if that page exists.
            current.fMana = Mathf.Clamp(value, 0, nMaxMana);
            if (pageDefence.obj != null)
                pageDefence.obj.bManaChanged = true;
        }
    }

    /// <summary>
    /// Looks up the buff's description, then swaps every buff's strReplace token in it for that
    /// buff's localized name in orange rich text. All buffs are scanned, so the result holds any
    /// buff's name that the text mentions.
    /// </summary>
    public static string GetBuffDesc(CC.BuffKey eID)
    {
        string strDesc = BData.GetBuff(eID).strDesc;
        List<CC.BuffData> listBuff = new List<CC.BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < listBuff.Count; ++i)
            strDesc = strDesc.Replace(listBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");
        return strDesc;
    }
    /// <summary>
    /// Builds a power's tooltip in this order: an optional orange name header, the description,
    /// buff-name tokens, numeric placeholders, and finally per-buff values. Damage uses the fAtk
    /// passed in, which is 10 by default.
    /// </summary>
    public static string GetPowerDesc(CC.PowerKey eID, float fAtk = 10, bool bContainName = true)
    {
        CC.PowerData dataPower = BData.GetPower(eID);
        string strDesc = string.Empty;

        // GetPowerDmg returns flat damage plus the attack coefficient times fAtk.
        float fDmg = GetPowerDmg(eID, fAtk);

        if (bContainName)
            strDesc += "<color='orange'>" + BData.GetStrings("UI0124") + " : " + dataPower.strName + "</color> ~ ";
        strDesc += dataPower.strDesc;
        List<CC.BuffData> listBuff = new List<CC.BuffData>(BData.dictBuff.Values);
        for (int i = 0; i < listBuff.Count; ++i)
            strDesc = strDesc.Replace(listBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");

        // N0 formats a number with no decimals and group separators; P0 multiplies by 100 and adds
        // a percent sign, so an fValue01 of 0.25 shows as 25% under the current culture. [VATK]
        // shows the scaled value and its coefficient: fValueAtk 1.5 with fAtk 10 gives "15(=1.5"
        // plus the UI0094 text plus ")". [V2LV] and [V3LV] put the raw value into the UI0266
        // template's own [V1] token. "[V1]" and "[V2]" do not match inside "[V1P]" or "[V2LV]", so
        // the order of these replacements is safe.
        strDesc = strDesc.Replace("[V1]", dataPower.fValue01.ToString("N0"))
            .Replace("[V1P]", dataPower.fValue01.ToString("P0"))
            .Replace("[DMG]", fDmg.ToString("N0"))
            .Replace("[VATK]", (dataPower.fValueAtk * fAtk).ToString("N0") + "(=" + dataPower.fValueAtk.ToString("N1") + BData.GetStrings("UI0094") + ")")
            .Replace("[V2]", dataPower.fValue02.ToString("N0"))
            .Replace("[V2LV]", BData.GetStrings("UI0266").Replace("[V1]", dataPower.fValue02.ToString()))
            .Replace("[V2P]", dataPower.fValue02.ToString("P0"))
            .Replace("[V3]", dataPower.fValue03.ToString("N0"))
            .Replace("[V3P]", dataPower.fValue03.ToString("P0"))
            .Replace("[V3LV]", BData.GetStrings("UI0266").Replace("[V1]", dataPower.fValue03.ToString()))
            ;
        // The first buff value fills [BV], and later ones fill [BV2], [BV3] and so on.
        // arrBuffValue is read at every index of arrBuffKey, so it must be at least as long.
        for (int i = 0; i < dataPower.arrBuffKey.Length; ++i)
            strDesc = strDesc.Replace("[BV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", dataPower.arrBuffValue[i].ToString("N0"));

        return strDesc;
    }
    /// <summary>
    /// Starts from the table cost and subtracts the relic discount tied to this power, if that
    /// relic is held. It then adds the global increase and subtracts the global reduction only when
    /// the cost is above 1. For example, base 5, relic 2, increase 1 and reduction 2 gives 5 - 2 +
    /// 1 - 2 = 2.
    /// </summary>
    public static int GetPowerCost(CC.PowerKey eID)
    {
        int nCost = BData.GetPower(eID).nCost;
        switch (eID)
        {
            case CC.PowerKey.eCharm:
                if (CheckRelic(CC.RelicKey.eAdorCostReduce))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eAdorCostReduce);
                break;
            case CC.PowerKey.eLove:
                if (CheckRelic(CC.RelicKey.eDarkHealCostReduce))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eDarkHealCostReduce);
                break;
            case CC.PowerKey.eBatswarm:
                if (CheckRelic(CC.RelicKey.eBatSwarmCostReduce))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eBatSwarmCostReduce);
                break;
            case CC.PowerKey.eBloodlord:
                if (CheckRelic(CC.RelicKey.eBloodLordCostReduce))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eBloodLordCostReduce);
                break;
            case CC.PowerKey.eInfect:
                if (CheckRelic(CC.RelicKey.eInfectedBlood))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eInfectedBlood);
                break;
            case CC.PowerKey.eSnakeTrap:
                if (CheckRelic(CC.RelicKey.eSnakeBracelet))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eSnakeBracelet);
                break;

            case CC.PowerKey.eGaze:
                if (CheckRelic(CC.RelicKey.eObsidianFang))
                    nCost -= GetRelicValue01ToInt(CC.RelicKey.eObsidianFang);
                break;
        }

        nCost += nPowerCostInc;
        // A cost of 1 or less skips the global reduction.
        if (nCost > 1)
            nCost -= nPowerCostRed;

        return nCost;
    }

    /// <summary>
    /// Copies the relic keys into a list so the eDragonHunterMark entry can be dropped without
    /// touching `dictRelic`. It then counts only the keys that pass CheckRelic.
    /// </summary>
    public static int nRelicCount
    {
        get
        {
            List<CC.RelicKey> listHave = new List<CC.RelicKey>(current.dictRelic.Keys);
            if (listHave.Contains(CC.RelicKey.eDragonHunterMark))
                listHave.Remove(CC.RelicKey.eDragonHunterMark);
            int nCount = 0;
            for (int i = 0; i < listHave.Count; ++i)
                if (CheckRelic(listHave[i]))
                    nCount++;
            return nCount;
        }
    }

    /// <summary>
    /// Returns flat damage plus the scaling coefficient times attack. For example, fDmg 20,
    /// coefficient 0.5 and attack 10 give 25.
    /// </summary>
    public static float GetPowerDmg(CC.PowerKey eID, float fAtk)
    {
        return BData.GetPower(eID).fDmg + BData.GetPower(eID).fAtk * fAtk;
    }

    /// <summary>
    /// Merges two monsters into one that keeps the identity of dataStan, which should be one of the
    /// two materials. The kept monster gains the other's total experience times fUnitComposeExp
    /// and, while it has fewer than 5 skills, one random learned skill from the other. The two
    /// material records are not changed; the changes land on the object returned by dataStan.copy.
    /// </summary>
    public static CC.PlayerMonsterData UnitNewCompose(CC.PlayerMonsterData dataStan, List<CC.PlayerMonsterData> listMaterial)
    {
        CC.PlayerMonsterData dataMain = listMaterial[0];
        CC.PlayerMonsterData dataMat = listMaterial[1];
        long nAccuExp = 0;
        CC.UnitData dataMainUnit = BData.GetUnit(dataMain.sID);
        CC.UnitData dataMatUnit = BData.GetUnit(dataMat.sID);
        List<CC.SkillKey> listMainUsableSkill = new List<CC.SkillKey>();
        List<CC.SkillKey> listMatUsableSkill = new List<CC.SkillKey>();
        listMainUsableSkill.AddRange(dataMain.listSkill);
        listMatUsableSkill.AddRange(dataMat.listSkill);
        // Removing each unit's starting skills leaves only the skills learned beyond its base set,
        // and only those can be passed on. Remove drops the first matching entry only.
        for (int i = 0; i < dataMainUnit.listStartSkill.Count; ++i)
            if (listMainUsableSkill.Contains(dataMainUnit.listStartSkill[i]))
                listMainUsableSkill.Remove(dataMainUnit.listStartSkill[i]);
        for (int i = 0; i < dataMatUnit.listStartSkill.Count; ++i)
            if (listMatUsableSkill.Contains(dataMatUnit.listStartSkill[i]))
                listMatUsableSkill.Remove(dataMatUnit.listStartSkill[i]);
        CC.PlayerMonsterData dataOther = null;
        if (dataMain.uID == dataStan.uID)
            dataOther = dataMat;
        else
            dataOther = dataMain;
        // The eComposeUnit random key is seeded with the kept monster's uID cast to int before the
        // skill draw below.
        SetRandomSeed(CC.RandomKey.eComposeUnit, (int)dataStan.uID);
        // For example, the other monster's total experience of 1000 with fUnitComposeExp 0.5 adds
        // 500.
        nAccuExp = (long)(GC.GetAccuMonExp(dataOther) * fUnitComposeExp);

        dataStan = dataStan.copy;
        dataStan.nNewExp += nAccuExp;
        // The experience is added first and AutoLevelUpMonster then turns it into levels, so the
        // skill-count check below sees the leveled copy.
        AutoLevelUpMonster(dataStan, true);

        if (dataStan.listSkill.Count < 5)
        {
            // The copy keeps its uID. If the kept monster is the first material, the skill comes
            // from the second material's learned skills, and the other way round.
            List<CC.SkillKey> listUsableSkill = dataMain.uID == dataStan.uID ? listMatUsableSkill : dataMat.uID == dataStan.uID ? listMainUsableSkill : null;
            if (listUsableSkill.Count > 0)
                dataStan.listSkill.Add(listUsableSkill[GetRandom(0, listUsableSkill.Count)]);
        }

        return dataStan;
    }

    /// <summary>
    /// Fuses two monsters into a new one. It rolls a grade, picks a random unit of that grade, and
    /// gives it that unit's starting skills plus one learned skill drawn from each material, when
    /// they have any. The materials' experience is pooled into the new monster.
    /// </summary>
    public static CC.PlayerMonsterData UnitNewCompose(List<CC.PlayerMonsterData> listMaterial)
    {
        CC.PlayerMonsterData dataMain = listMaterial[0];
        CC.PlayerMonsterData dataMat = listMaterial[1];
        short sUnitID = 0;
        int nGrade = 0;
        List<CC.SkillKey> listSkill = new List<CC.SkillKey>();
        long nAccuExp = 0;

        CC.UnitData dataMainUnit = BData.GetUnit(dataMain.sID);
        CC.UnitData dataMatUnit = BData.GetUnit(dataMat.sID);
        List<CC.SkillKey> listMainUsableSkill = new List<CC.SkillKey>();
        List<CC.SkillKey> listMatUsableSkill = new List<CC.SkillKey>();
        listMainUsableSkill.AddRange(dataMain.listSkill);
        listMatUsableSkill.AddRange(dataMat.listSkill);
        for (int i = 0; i < dataMainUnit.listStartSkill.Count; ++i)
            if (listMainUsableSkill.Contains(dataMainUnit.listStartSkill[i]))
                listMainUsableSkill.Remove(dataMainUnit.listStartSkill[i]);
        for (int i = 0; i < dataMatUnit.listStartSkill.Count; ++i)
            if (listMatUsableSkill.Contains(dataMatUnit.listStartSkill[i]))
                listMatUsableSkill.Remove(dataMatUnit.listStartSkill[i]);

        int nMinGrade = Mathf.Min(dataMain.byGrade, dataMat.byGrade);
        int nMaxGrade = Mathf.Max(dataMain.byGrade, dataMat.byGrade);
        // GetRandom's upper bound is exclusive, as the index draws below rely on. Grades 1 and 2
        // roll 2 to 4. Equal grades of 2 and 2 start at 3, so a same-grade fusion always goes up
        // one or more. The result is capped at 4, so two grade-4 materials roll 5 or 6 and end at
        // 4.
        nGrade = Mathf.Min(4, GetRandom(Mathf.Max(nMaxGrade, nMinGrade + 1), nMaxGrade + 3));

        List<CC.UnitData> listUnitData = BData.GetMonsterByGrade(0, (byte)nGrade);
        // The grade list must not be empty, or the index draw has nothing to pick.
        CC.UnitData dataUnit = listUnitData[GetRandom(0, listUnitData.Count)];
        sUnitID = dataUnit.sID;
        listSkill.AddRange(dataUnit.listStartSkill);
        if (listMainUsableSkill.Count > 0)
            listSkill.Add(listMainUsableSkill[GetRandom(0, listMainUsableSkill.Count)]);
        if (listMatUsableSkill.Count > 0)
            listSkill.Add(listMatUsableSkill[GetRandom(0, listMatUsableSkill.Count)]);
        // Pooled experience, for example: (400 + 600) times 0.5 gives 500. An nRefDay of 3 adds
        // 150 for 650, and an eMonsterNest value of 0.2 makes it 780.
        nAccuExp = (long)((GetAccuMonExp(dataMain) + GetAccuMonExp(dataMat)) * fUnitComposeExp);
        nAccuExp += (int)nRefDay * 50;
        if (CheckRelic(CC.RelicKey.eMonsterNest))
            nAccuExp = (long)(nAccuExp * (1 + GetRelicValue01(CC.RelicKey.eMonsterNest)));

        return GetNewPlayerMonsterData(sUnitID, 0, nGrade, listSkill, nAccuExp, false, -1, 0);
    }

    /// <summary>
    /// Runs a full fusion: it checks the materials, creates and stores the new monster, and removes
    /// both materials. It then counts the fusion, shows the animation and sets
    /// bFinishMonsterCompose. The player data is saved only when the current task card is eDealer.
    /// </summary>
    public static void UnitCompose(List<CC.PlayerMonsterData> listUnits)
    {
        if (!CheckComposeMaterial(listUnits))
            return;

        var dataMain = listUnits[0];
        var dataMat = listUnits[1];

        CC.PlayerMonsterData dataResult;
        // The new monster is built from the materials before they are removed, and the stored
        // record is then fetched back by its new uID.
        long uID = CreateNewPlayerMonster(GC.UnitNewCompose(new List<CC.PlayerMonsterData>() { dataMain, dataMat }), false).uID;
        dataResult = GetPlayerMonster(uID);

        RemovePlayerMonster(dataMain.uID, false);
        RemovePlayerMonster(dataMat.uID, false);
        AddLong(CC.ValueKey.eMonsterCompose, 1L);
        // The removed material records are still in hand, so they can be shown as the inputs of
        // the fusion.
        pageDefence.obj.ShowCombineMonsters(new CC.PlayerMonsterData[] { dataMain, dataMat }, dataResult);
        current.bFinishMonsterCompose = true;
        if (GetTaskCard(nNowTaskTreeX, nNowTaskTreeY) == CC.TaskKey.eDealer)
            SaveManager.PlayerDataSave();
    }

    /// <summary>
    /// Feeds the first listed monster into `current.dataMW`. The MW gains that monster's total
    /// experience times fMWComposeExp and, while it has fewer than 5 skills, one random learned
    /// skill. A bonus stat grows on each compose until a count limit, and every unit in the list is
    /// then removed.
    /// </summary>
    public static void MWCompose(List<CC.PlayerMonsterData> listUnits)
    {
        var dataMat = listUnits[0];
        // This copy is taken before any change and is shown later as the MW's "before" state next
        // to the updated one.
        var dataMW = GC.current.dataMW.copy;
        CC.UnitData dataMatUnit = BData.GetUnit(dataMat.sID);
        List<CC.SkillKey> listSkill = new List<CC.SkillKey>();
        listSkill.AddRange(dataMat.listSkill);

        long nAccuExp = (long)(GetAccuMonExp(dataMat) * fMWComposeExp);
        GC.current.dataMW.nNewExp += nAccuExp;
        // Unlike UnitNewCompose, this changes the live `dataMW` record directly.
        AutoLevelUpMonster(GC.current.dataMW, false);

        if (GC.current.dataMW.listSkill.Count < 5)
        {
            for (int i = 0; i < dataMatUnit.listStartSkill.Count; ++i)
                if (listSkill.Contains(dataMatUnit.listStartSkill[i]))
                    listSkill.Remove(dataMatUnit.listStartSkill[i]);
            if (listSkill.Count > 0)
                GC.current.dataMW.listSkill.Add(listSkill[GetRandom(0, listSkill.Count)]);
        }

        if (GetInt(CC.ValueKey.eMWBonusComposeCount) < nMWComposeBonusCount)
        {
            AddInt(CC.ValueKey.eMWBonusComposeCount, 1);
            // The bonus grows with the material's grade; grade 3 adds 0.005 + 0.003 = 0.008. The
            // bonus stops once eMWBonusComposeCount reaches nMWComposeBonusCount.
            AddFloat(CC.ValueKey.eMWComposeBonusStat, 0.005f + dataMat.byGrade * 0.001f);
        }

        // Every listed unit is consumed, even though only the first gives experience and a skill.
        for (int i = 0; i < listUnits.Count; ++i)
            RemovePlayerMonster(listUnits[i].uID, false);
        AddLong(CC.ValueKey.eMWRein, 1L);

        if (pageDefence.obj != null)
            pageDefence.obj.ShowCombineMonsters(new CC.PlayerMonsterData[] { dataMat, dataMW }, GC.current.dataMW);

        // Any MW compose fails the no-upgrade quest, whose progress GetQuestStatus reads from
        // eNoMWComposeDays.
        SetQuestFail(CC.QuestType.eNoMWUpgradeSurvival);
    }

    /// <summary>
    /// Replaces all of a monster's equipment with the one item given. When the monster is the MW,
    /// current HP keeps its ratio to maximum HP across the change. For example, 60 of 100 HP (0.6)
    /// becomes 90 when the new maximum is 150. The item is logged as seen and counted.
    /// </summary>
    public static CC.PlayerMonsterData AddMonsterEquipment(CC.PlayerMonsterData data, CC.PlayerEquipmentData dataEquip)
    {
        float fPrevMaxHP = 0;
        float fPrevHP = 0;
        float fHPRate = 0;
        // A monster counts as the MW if it is the same object as `current.dataMW` or if its unit
        // type is eMawang.
        bool bMW = data == current.dataMW || BData.GetUnit(data.sID).eUnitType == CC.UnitType.eMawang;
        if (bMW)
        {
            fPrevHP = current.fMWHP;
            fPrevMaxHP = statMW.fCalcHP;
            // The ratio is 0 when HP or maximum HP is not positive, so a changed maximum then
            // leaves HP at 0.
            fHPRate = fPrevHP > 0 && fPrevMaxHP > 0 ? fPrevHP / fPrevMaxHP : 0;
        }
        data.listNewEquipment.Clear();
        data.listNewEquipment.Add(dataEquip);
        if (bMW)
        {
            // Maximum HP is read again after the swap; HP is rescaled only when that value
            // differs.
            float fNewMaxHP = statMW.fCalcHP;
            if (fNewMaxHP != fPrevMaxHP)
                current.fMWHP = fNewMaxHP * fHPRate;
            if (pageDefence.obj != null)
            {
                if (pageDefence.obj.MWUnit != null)
                {
                    // The MW unit on the page re-reads and refreshes its stats so the new
                    // equipment takes effect, and the top bar is flagged to redraw.
                    pageDefence.obj.MWUnit.GetStat();
                    pageDefence.obj.MWUnit.RefreshStat();
                }
                pageDefence.obj.bRefreshTopbar = true;
            }
        }
        AddItemLog(CC.ItemType.eEquipment, dataEquip.sID);
        AddLong(CC.ValueKey.eGetMonEquipment, 1L);

        return data;
    }

    /// <summary>
    /// Totals everything put into a room: the current partial experience, the cost of each level
    /// already reached, and bonuses for grade and upgrade. A null room gives 0.
    /// </summary>
    public static long GetAccuRoomExp(CC.PlayerAreaData data)
    {
        if (data == null) return 0;
        long nAccuExp = data.nNewExp;
        for (int i = 0; i < data.nLevel; ++i)
            nAccuExp += CalcNeedExpRoom(data.eRoomID, i);

        long nGrade = BData.GetRoom(data.eRoomID).byGrade;   //  또한 등급과 강화 여부를 반영해 추가 경험치를 부여.
        // For example, a grade-2 room at level 0 with no partial experience totals 100 + 100 × 3 =
        // 400, or 900 if upgraded.
        nAccuExp += 100 + 100 * (1 + nGrade);
        if (data.bRoomUpgrade)
            nAccuExp += 500;

        return nAccuExp;
    }

    /// <summary>
    /// Totals a monster's experience the same way, using the monster level cost for its grade. The
    /// compose methods use this total as the experience a material passes on. A null monster gives
    /// 0.
    /// </summary>
    public static long GetAccuMonExp(CC.PlayerMonsterData data)
    {
        if (data == null) return 0;
        long nAccuExp = data.nNewExp;
        for (int i = 0; i < data.nLevel; ++i)
            nAccuExp += CalcNeedExpMonster(i, data.byGrade);

        long nGrade = data.byGrade;   //  또한 등급과 강화 여부를 반영해 추가 경험치를 부여.
        // For example, a grade-0, level-0 monster with no partial experience totals 200.
        nAccuExp += 100 + 100 * (1 + nGrade);
        if (data.bUpgrade)
            nAccuExp += 500;

        return nAccuExp;
    }

    /// <summary>
    /// Rebuilds the unlocked rebirth list from scratch. It keeps the entries of the current MW
    /// whose level is no higher than the stored rebirth level plus one, so a stored level of 2
    /// unlocks entries up to level 3.
    /// </summary>
    public static void RefreshMWRebirth()
    {
        List<CC.MWRebirthCharData> listChar = new List<CC.MWRebirthCharData>(BData.dictMWRebirthChar.Values);
        int nRebirth = dataRebirth.nRebirthLv + 1;
        listMWRebirth.Clear();
        for (int i = 0; i < listChar.Count; ++i)
        {
            if (listChar[i].eMawang != current.eMawang)
                continue;
            if (listChar[i].nLv > nRebirth)
                continue;
            listMWRebirth.Add(listChar[i].eID);
        }
    }
    /// <summary>
    /// Reads only the list built by RefreshMWRebirth, so it stays stale until that method runs
    /// again.
    /// </summary>
    public static bool CheckMWRebirth(CC.MWRebirthKey eID)
    {
        return listMWRebirth.Contains(eID);
    }
    /// <summary>
    /// Returns the table value whether or not the entry is unlocked; callers check CheckMWRebirth
    /// for that.
    /// </summary>
    public static float GetMWRebirthValue(CC.MWRebirthKey eID)
    {
        return BData.GetMWRebirthChar(eID).fValue01;
    }
    /// <summary>
    /// Rounds with Mathf.RoundToInt, which sends halves to the even number.
    /// </summary>
    public static int GetMWRebirthValueToInt(CC.MWRebirthKey eID)
    {
        return Mathf.RoundToInt(GetMWRebirthValue(eID));
    }
    /// <summary>
    /// Same lookup as GetMWRebirthValue, but reads the second value column.
    /// </summary>
    public static float GetMWRebirthValue2(CC.MWRebirthKey eID)
    {
        return BData.GetMWRebirthChar(eID).fValue02;
    }
    public static int GetMWRebirthValue2ToInt(CC.MWRebirthKey eID)
    {
        return Mathf.RoundToInt(GetMWRebirthValue2(eID));
    }
}
