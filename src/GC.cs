using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

#if FABRIC
using Fabric.Crashlytics;
#endif

/// <summary>
/// 전역 정보 클래스
/// 전역적으로 필요한 변수 및 함수 구성
/// </summary>
public partial class GC : MonoBehaviour {

    // 게임 데이터 고유변수
    #region #2. 게임 플레이 데이터
    /// <summary>
    /// 환생. 새 던전 시작. 마왕 새 시작.
    /// 현재 진행과 진행에 등장한 모든 데이터 value 는 1로 초기화.
    /// 바로 게임메인 (던전) 실행 할것!
    /// </summary>
    /// <param name="dataMawang">새로운 마왕</param>
    /// <param name="fLastNotoriety">인터럽트된 시점에서의 명성, 환생으로 전환해줌</param>
    /// <param name="nDiffi">새로 시작할 난이도</param>
    /// <param name="dictBeyond">후에 선계에서 사용가능한 재료(보석) 진척치들</param>
    public static void Rebirth(PlayerMonsterData dataMawang, float fLastNotoriety, int nDiffi, Dictionary<BeyondTSKey,int> dictBeyond)
    {
        //현재 플레이로 설정
        current.bActive = true;

        // 몬스터 uID, 건물 uID, 영웅 강화판 uID를 초기화.
        SetLong(ValueKey.eMonsterUID, 1);
        SetLong(ValueKey.eBluePrintUID, 1);
        SetLong(ValueKey.eHeroUpgradeUID, 1);

        //지표로쓸 재화 초기화
        SetLong(ValueKey.eGold, 0);
        SetInt(ValueKey.eDifficult, nDiffi);
        SetLong(ValueKey.eEliteHeroKill, 0);
        SetLong(ValueKey.eNormalHeroKill, 0);
        SetLong(ValueKey.eEventPass, 0);
        SetLong(ValueKey.eMWRein, 0);
        SetLong(ValueKey.eRoomRein, 0);
        SetLong(ValueKey.eGetMonEquipment, 0);
        SetLong(ValueKey.eRoomChange, 0);
        SetLong(ValueKey.eMonsterCompose, 0);
        SetInt(ValueKey.eStoreBuyEgg, 0);
        SetInt(ValueKey.eStoreBuyMonCompose, 0);
        SetInt(ValueKey.eStoreBuyMWCompose, 0);
        SetInt(ValueKey.eStoreBuyBuild, 0);
        SetInt(ValueKey.eStoreBuyRoomModi, 0);
        SetInt(ValueKey.eStoreBuyMonModi, 0);
        SetInt(ValueKey.eStoreBuyEquipChange, 0);
        SetInt(ValueKey.eStoreBuyEquipPack, 0);
        SetInt(ValueKey.eStoreBuyRoomLvUp, 0);
        SetInt(ValueKey.eStoreBuyMonLvUp, 0);
        SetInt(ValueKey.eEventBuyRelic, 0);
        SetInt(ValueKey.eChangeUnitSkill, 0);
        SetInt(ValueKey.eExtract, 0);
        SetInt(ValueKey.eResearch, 0);
        SetInt(ValueKey.eBeginRoom, 0);
        SetInt(ValueKey.eBeginMonster, 0);
        SetInt(ValueKey.eMWBonusComposeCount, 0);
        SetBool(ValueKey.eScoreUnlimitFromIntMaximum, true);
        SetLog(LogKey.eChallengeEarthquakeRemoveRoom, 0);

        //몬스터 능력치 개선 초기화.
        SetFloat(ValueKey.eMonsterHP, 0f);
        SetFloat(ValueKey.eMonsterHPRate, 0f);
        SetFloat(ValueKey.eMonsterATK, 0);
        SetFloat(ValueKey.eMonsterATKRate, 0f);
        SetFloat(ValueKey.eMonsterDEF, 0);
        SetFloat(ValueKey.eMonsterDEFRate, 0f);
        SetFloat(ValueKey.eTrapDamage, 0f);
        SetFloat(ValueKey.eTrapDamageRate, 0f);
        SetFloat(ValueKey.eTrapBuffRate, 0f);
        SetFloat(ValueKey.eMWComposeBonusStat, 0f);

        //유틸리티 초기화
        SetInt(ValueKey.eMakeFallenHeroGrade, 0);
        SetInt(ValueKey.eConsciousnessMonGrade, 0);
        SetInt(ValueKey.eGetDragonEggDay, -1);
        SetInt(ValueKey.eBuyPrisonerByEvent, 0);
        SetInt(ValueKey.eBuyDreamByEvent, 0);
        SetLong(ValueKey.eHarvestSoul, 0);
        SetLong(ValueKey.eKillHeroByMW, 0);
        SetLong(ValueKey.eKillHeroForGene, 0);
        SetLong(ValueKey.eKillStateVulnerableHero, 0);
        SetInt(ValueKey.eEnterWorldTreeSeeding, 0);
        SetInt(ValueKey.eGetLockAngerStatueDays, 0);

        //행동카드 초기화
        current.arrLastActionPoint = null;                              //직전 행동카드 선택위치
        current.eLastActionEventKey = EventKey.eNone;                   //직전 이벤트카드 선택.
        current.eLastActionStoreItem = ActionStoreKey.eNone;            //직전 상점카드 선택.

        current.bFinishMonsterCompose = false;                          //몬스터 합성 스토어 선착순 관련.

        //일기에 사용될 로그 초기화
        SetLog(LogKey.eSpecialModiMonOneGame, 0);
        SetLog(LogKey.eSpecialModiRoomOneGame, 0);

        //던전에 따른 초기화
        nBossBattle = 0;
        nSpecialBattle = 0;
        nGeneralBattle = 0;

        //단일 선언들 초기화
        current.dictMonster.Clear();
        current.dictMWSkill.Clear();
        current.dictAreaBlueprint.Clear();
        current.dictRelic.Clear();
        current.dictMWStat.Clear();
        current.listEvent.Clear();
        current.listLevelUp.Clear();
        current.dictHeroUpgrade.Clear();
        current.listQuestFail.Clear();

        current.dictBook.Clear();
        current.dictPrisoner.Clear();
        current.dictTorture.Clear();
        current.listUseTortureTool.Clear();
        current.listUnlockUnitForEvent.Clear();
        current.listUnlockRoomForEvent.Clear();

        current.listClearBossBattle.Clear();
        nDay = 0;

        current.fMaxMana = 10;

        current.listLevelUp.Add(LevelUpKey.eLVHP1);
        current.listLevelUp.Add(LevelUpKey.eLVATK1);
        current.listLevelUp.Add(LevelUpKey.eLVDEF1);
        current.listLevelUp.Add(LevelUpKey.eLVSKILL1);

        //사용 불가능한 선계 보석은 초기화 시키기.
        if (dictBeyond != null)
        {
            List<BeyondTSKey> listTemp2 = new List<BeyondTSKey>();
            foreach (KeyValuePair<BeyondTSKey, int> pair in dictBeyond)
            {
                if (pair.Value <= 0)
                {
                    listTemp2.Add(pair.Key);
                }
            }
            for (int nTemp = 0; nTemp < listTemp2.Count; nTemp++)
            {
                dictBeyond.Remove(listTemp2[nTemp]);
            }
        }
        dataRebirth.dictBeyondStat = dictBeyond;

        // One more rebirth.
        AddLong(ValueKey.eRebirth, 1);
        nRebirthPt += (long)fLastNotoriety;
        fMana = 0;

        //이전 마왕의 특성 소용돌이
        if (GetRebirthStoreFactor(ValueKey.eSuccessionSkillCnt) > 0 && current.dataMW != null && current.dataMW.listSkill.Count > 0)
        {
            dataMawang.listSkill.Add(current.dataMW.listSkill[GC.GetRandom(0, current.dataMW.listSkill.Count)]);
        }
        current.dataMW = dataMawang;
        RefreshMWRebirth();

        //이전 마왕에게 이제 빌려온 씨앗을 전달해준다. 시작 레밸 세팅 마왕 HP/MP 설정 끝
        if (isPlayingChallenge(ChallengeBattleKey.eCareMawang))
        {
            current.dataMW.nLevel = 0;
        }
        else
        {
            current.dataMW.nLevel = nRebirthLv + (int)GetRebirthStoreFactor(ValueKey.eMWStartLv) + (int)GetRebirthStoreFactor(ValueKey.eMWStartLv2);
        }
        current.fMWHP = statMW.fCalcHP;
        long uLastRoom = 0;

        RoomKey eFirstRoom = RoomKey.eNone;
        if (CheckDifficult(16))
        {
            eFirstRoom = RoomKey.eProtect;
        }

        // 던전 현재 3 X 3로 시작.
        // 1. 기본 방, 2층이면 여러개 생성.
        SetAreaBlueprint(0, 1, RoomKey.eNone);
        SetAreaBlueprint(0, 0, eFirstRoom);
        SetAreaBlueprint(0, -1, RoomKey.eNone);
        SetAreaBlueprint(1, 1, RoomKey.eNone);
        uLastRoom = SetAreaBlueprint(1, 0, RoomKey.eBattle);
        SetAreaBlueprint(1, -1, RoomKey.eNone);

        SetAreaBlueprint(2, 1, RoomKey.eNone);
        SetAreaBlueprint(2, 0, RoomKey.eNone);
        SetAreaBlueprint(2, -1, RoomKey.eNone);

        current.uDLRoom = SetAreaBlueprint(3, 0, RoomKey.eDarkRoad);

        // 가난한 세입자 : 던전 확장 제외
        if (!isPlayingChallenge(ChallengeBattleKey.ePoorTenant))
        {
            for (int nTemp = 0; nTemp < GC.GetRebirthStoreFactor(ValueKey.eDungeonExpand); nTemp++)
            {
                PlayerDungeonExpand();
            }
        }

        List<PlayerAreaData> listAreas = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        long uPrisonArea = 0;
        long uAltarArea = 0;

        int nLastX = nNowMaxDungeonX;
        int nMinY = nNowMinDungeonY;
        int nMaxY = nNowMaxDungeonY;

        for (int nTemp = 0; nTemp < listAreas.Count; nTemp++)
        {
            if (listAreas[nTemp].nGridX == nLastX && listAreas[nTemp].nGridY == nMinY)
            {
                uAltarArea = listAreas[nTemp].uID;
            }
            else if (listAreas[nTemp].nGridX == nLastX && listAreas[nTemp].nGridY == nMaxY)
            {
                uPrisonArea = listAreas[nTemp].uID;
            }

            if (uPrisonArea > 0 && uAltarArea > 0)
            {
                break;
            }
        }

        if (nDifficult >= 11)
        {
            // 투옥의 방 고정.
            GC.CreateNewPlayerRoom(uPrisonArea, GC.GetNewPlayerRoom(RoomKey.ePrison));

            // 암울한 제단 고정.
            GC.CreateNewPlayerRoom(uAltarArea, GC.GetNewPlayerRoom(RoomKey.eAltar));
        }

        listAreas = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);

        //성소는 고정적으로 1개 이상.
        List<RoomData> listShrine = BData.GetUnlockRoomByType(RoomType.eShrine);

        for (int nTemp = 0; nTemp < GetDifficultValue(6); nTemp++)
        {
            PlayerAreaData data = listAreas[GC.GetRandom(0, listAreas.Count)];
            while (data.eRoomID != RoomKey.eNone)
            {
                data = listAreas[GC.GetRandom(0, listAreas.Count)];
            }
            listAreas.Remove(data);

            RoomData dataShrine = listShrine[GC.GetRandom(0, listShrine.Count)];
            GC.CreateNewPlayerRoom(data.uID, GC.GetNewPlayerRoom(dataShrine.eRoomKey));
            listShrine.Remove(dataShrine);
        }

        if (CheckDifficult(16))
        {
            PlayerAreaData data = listAreas[GC.GetRandom(0, listAreas.Count)];
            while (data.eRoomID != RoomKey.eNone)
            {
                data = listAreas[GC.GetRandom(0, listAreas.Count)];
            }
            listAreas.Remove(data);

            GC.CreateNewPlayerRoom(data.uID, GC.GetNewPlayerRoom(RoomKey.eProtect));
        }

        // 불새 형제 미노 형제 본인 제외
        CreateNewPlayerMonster (GetNewPlayerMonsterData (101, uLastRoom));
        CreateNewPlayerMonster (GetNewPlayerMonsterData (101, uLastRoom));
        CreateNewPlayerMonster (GetNewPlayerMonsterData (104, uLastRoom));
        CreateNewPlayerMonster (GetNewPlayerMonsterData (104, uLastRoom));

        // 이전 환생확인시 1명 이상 이면 해당 몬스터 추가 배치.
        // 서큐버스
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eLilithSuccubus))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(12, uLastRoom));
        }
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eLilithSuccubus2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(12, uLastRoom));
            CreateNewPlayerMonster(GetNewPlayerMonsterData(12, uLastRoom));
        }

        // 발렌시아
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eElizabethVampire))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(23, uLastRoom));
        }
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eElizabethVampire2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(23, uLastRoom));
            CreateNewPlayerMonster(GetNewPlayerMonsterData(23, uLastRoom));
        }

        // 사신
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eRebeccaReaper))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(18, uLastRoom));
        }

        // 드래곤
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eRebeccaRich))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(22, uLastRoom));
        }

        // 미노타우르스
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eEmmaMino))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(1, uLastRoom));
        }
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eEmmaMino2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(1, uLastRoom));
            CreateNewPlayerMonster(GetNewPlayerMonsterData(1, uLastRoom));
        }
        // 피닉스
        if (CheckMWRebirth(MWRebirthKey.eTaniaPhoenix))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(132, uLastRoom));
        }
        // 이프리트
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eTaniaIfrit))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(16, uLastRoom));
        }

        // 님프
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eFlorialNymph))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(5, uLastRoom));
        }
        // 엔트
        if (!isPlayingChallenge(ChallengeBattleKey.eBreakIllusion) && CheckMWRebirth(MWRebirthKey.eFlorialEnt))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(4, uLastRoom));
        }

        // 아이스 골렘 (맥심)
        if (CheckMWRebirth(MWRebirthKey.eMaryelleIceGolem))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(121, uLastRoom));
        }
        // 아이스 골렘 (체라)
        if (CheckMWRebirth(MWRebirthKey.eMaryelleIceGolem2))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(121, uLastRoom));
        }
        // 구울
        if (CheckMWRebirth(MWRebirthKey.eViperGhoulGirl))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(19, uLastRoom));
        }
        // 메두사
        if (CheckMWRebirth(MWRebirthKey.eViperMedusaGirl))
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(15, uLastRoom));
        }
        //티타임
        for (int nTemp = 0; nTemp < GC.GetRebirthStoreFactor(ValueKey.eStartMonster); nTemp++)
        {
            CreateNewPlayerMonster(GetNewPlayerMonsterData(sRandomMonster, 0));
        }
        AddBook(BookKey.eMWImperial1);
        AddBook(BookKey.eDungeonDefence1);
        AddBook(BookKey.eSurvivalTraining1);

        nGold = 100 + (long)(GetRebirthStoreFactor(ValueKey.eStartGold) + GetRebirthStoreFactor(ValueKey.eStartGold2));
        nRebirthPt += 100;
        uSoul = 0;

        // 게임 시작시 보유 가능 유물 중 랜덤으로 지급.
        // 더 이상 지급할 유물이 없으면 종료.
        List<RelicKey> listTemp = listRandomRelic;
        for (int nTemp = 0; nTemp < GetRebirthStoreFactor(ValueKey.eStartRelic); nTemp++)
        {
            if (listTemp.Count == 0)
            {
                break;
            }
            RelicKey eKey = listTemp[GetRandom(0, listTemp.Count)];
            AddRelic(eKey);
            if (listTemp.Contains(eKey))
            {
                listTemp.Remove(eKey);
            }
        }

        SetActionTree(false);

        SetInt(ValueKey.eBeginMonster, current.dictMonster.Count);
        listAreas = new List<PlayerAreaData>(current.dictAreaBlueprint.Values);
        for (int nTemp = 0; nTemp < listAreas.Count; nTemp++)
        {
            if (listAreas[nTemp].eRoomID != RoomKey.eNone && listAreas[nTemp].eRoomID != RoomKey.eDarkRoad)
            {
                AddInt(ValueKey.eBeginRoom, 1);
            }
        }
        SaveManager.PlayerDataSave();
    }

    /// <summary>
    /// 현재 유저의 마왕 환생 데이터
    /// </summary>
    public static PlayerRebirthData dataRebirth
    {
        get { return GetMWRebirthData(current.eMawang); }
    }

    /// <summary>
    /// 현재 환생에서 마왕 토벌 성공한지 체크
    /// </summary>
    public static bool isBossKilled
    {
        get { return current.bBossKill; }
    }

    /// <summary>
    /// 방 데이터의 1번째 수치로 방 기본값과 레벨로 산출된 값.
    /// </summary>
    /// <param name="eID">방 ID</param>
    /// <param name="nLv">방 레벨</param>
    /// <returns>방 데이터 수치 값 (함정방 보너스 제외)</returns>
    public static float GetRoomValue1(RoomKey eID, int nLv, int nUpgrade = 0)
    {
        float fValue = BData.GetRoom(eID).fValue01 + BData.GetRoom(eID).fGrow01 * nLv;
        if (eID == RoomKey.eElectricLeakage && nUpgrade > 0)
        {
            fValue *= 1.0f + GetRoomUpgradePower(nUpgrade);
        }
        return fValue;
    }

    /// <summary>
    /// 방 데이터의 2번째 수치로 방 기본값과 레벨로 산출된 값.
    /// </summary>
    /// <param name="eID">방 ID</param>
    /// <param name="nLv">방 레벨</param>
    /// <returns>방 데이터 수치 값 (함정방 보너스 제외)</returns>
    public static float GetRoomValue2(RoomKey eID, int nLv)
    {
        return BData.GetRoom(eID).fValue02 + BData.GetRoom(eID).fGrow02 * nLv;
    }

    /// <summary>
    /// 함정의 기본 데미지에서 함정 방보너스 계산 적용된 값
    /// </summary>
    /// <param name="eID">방 ID</param>
    /// <param name="nLv">방 레벨</param>
    /// <returns>함정의 기본 데미지에서 함정 방보너스 계산 적용된 값</returns>
    public static float GetRoomDamage(RoomKey eID, int nLv, int nUpgrade)
    {
        float fDmg = (BData.GetRoom(eID).fDamage + BData.GetRoom(eID).fDamageGrow * nLv) * GC.fTrapBonusDmgRate;
        if (BData.GetRoom(eID).bSlowTrap)
        {
            fDmg *= GC.fSlowTrapBonusDmg;
        }
        if (BData.GetRoom(eID).bPoisonTrap && fPoisonTrapPowerUp > 0)
        {
            fDmg *= 1.0f + fPoisonTrapPowerUp;
        }
        if (nUpgrade > 0)
        {
            fDmg *= 1.0f + GetRoomUpgradePower(nUpgrade);
        }
        fDmg += GC.fTrapBonusDmg * BData.GetRoom(eID).fDamageBonus;
        return fDmg;
    }

    /// <summary>
    /// 방 버프 기본값과 레벨로 산출된 값
    /// </summary>
    /// <param name="eID">방 번호</param>
    /// <param name="nLv">방 레벨</param>
    /// <returns>방 버프 레벨 공식에 따른 결과 값과 함정방 보너스 반영된 배율</returns>
    public static BuffKey[] GetRoomBuffKey(RoomKey eID, int nLv)
    {
        return BData.GetRoom(eID).arrBuffKey;
    }

    /// <summary>
    /// 방 버프 기본값과 레벨로 산출된 값
    /// </summary>
    /// <param name="eID">방 번호</param>
    /// <param name="nLv">방 레벨</param>
    /// <returns>방 버프 레벨 공식에 따른 결과 값과 함정방 보너스 반영된 배율</returns>
    public static int[] GetRoomBuffValue(RoomKey eID, int nLv, int nUpgrade)
    {
        int[] arrValue = new int[BData.GetRoom(eID).arrBuffKey.Length];
        float fBonus = 1.0f;
        fBonus += fTrapBonusBuffRate;
        for (int nTemp = 0; nTemp < arrValue.Length; nTemp++)
        {
            arrValue[nTemp] = BData.GetRoom(eID).arrBuffValue[nTemp] + BData.GetRoom(eID).arrBuffGrow[nTemp] * nLv;
        }
        fBonus *= (1.0f + GetRoomUpgradePower(nUpgrade));
        if (BData.GetRoom(eID).bPoisonTrap && fPoisonTrapPowerUp > 0)
        {
            fBonus *= 1.0f + fPoisonTrapPowerUp;
        }

        //함정방 특성 적용
        if (BData.GetRoom(eID).bTrap && fBonus > 1)
        {
            for (int nTemp2 = 0; nTemp2 < arrValue.Length; nTemp2++)
            {
                arrValue[nTemp2] = Mathf.CeilToInt(arrValue[nTemp2] * fBonus);
            }
        }

        return arrValue;
    }

    /// <summary>
    /// 방 개량 능력치 계산
    /// </summary>
    /// <param name="nUpgrade"></param>
    /// <returns></returns>
    public static float GetRoomUpgradePower(int nUpgrade)
    {
        int nEffectiveUpgrade = (nUpgrade > 10 ? 10 : nUpgrade);
        return nEffectiveUpgrade * fRoomPowerUpPerUpgrade;
    }

    /// <summary>
    /// 마왕 레벨
    /// </summary>
    public static int nRebirthLv
    {
        get { return GetMWRebirthData(current.eMawang).nRebirthLv; }
    }

    /// <summary>
    /// 유저 환생 경험치
    /// 플레이어가 환생 후에도 누적되는 경험치 포인터.
    /// </summary>
    public static long nUserRebirthExp
    {
        get
        {
            return GetLong(ValueKey.eUserRebirthExp);
        }
        set
        {
            SetLong(ValueKey.eUserRebirthExp, value);
        }
    }

    /// <summary>
    /// 유저 환생 레벨
    /// 플레이어가 환생 후에도 누적되는 레벨
    /// </summary>
    public static int nUserRebirthLv
    {
        get
        {
            return GetInt(ValueKey.eUserRebirthLv);
        }
        set
        {
            SetInt(ValueKey.eUserRebirthLv, value);
        }
    }

    /// <summary>
    /// 유저 선계 틀 재료 진척치
    /// </summary>
    public static long uUserBeyondExp
    {
        get
        {
            return GetLong(ValueKey.eUserBeyondExp);
        }
        set
        {
            SetLong(ValueKey.eUserBeyondExp, value);
        }
    }

    /// <summary>
    /// 유저 선계 틀 재료 레벨
    /// </summary>
    public static int nUserBeyondLv
    {
        get
        {
            return GetInt(ValueKey.eUserBeyondLv);
        }
        set
        {
            SetInt(ValueKey.eUserBeyondLv, value);
        }
    }
    #endregion

    #region #3. 행동 카드 그리드 정보
    /// <summary>
    /// 신이 정해준 운명에 따른 태스크쉘터 좌표 특성에 따르는 태스크 고정 정보
    /// </summary>
    /// <param name="nX">태스크쉘터 x좌표</param>
    /// <param name="nY">태스크쉘터 Y좌표</param>
    /// <returns>고정되는 타입.</returns>
    public static TaskKey GetTaskByFixedFate(int nX, int nY)
    {
        switch (nY)
        {
            case 8:

                TaskKey eType = TaskKey.eNone;
                //보물 상자
                if (nX == 3 || nX == 7)
                {
                    eType = TaskKey.eDarkDealer;
                }
                else if (nX == 2 || nX == 6 || nX == 10)
                {
                    eType = TaskKey.eEquipmentDealer;
                }
                else if (nX == 1 || nX == 5 || nX == 9)
                {
                    eType = TaskKey.eRoomDealer;
                }
                else if (nX == 0 || nX == 4 || nX == 8)
                {
                    eType = TaskKey.eMonsterDealer;
                }
                return eType;

            case 14:
                return TaskKey.eEvent;

            case 0:
            case 1:
            case 3:
            case 4:
            case 6:
            case 7:
            case 9:
            case 10:
            case 12:
            case 13:
            case 15:
            case 16:
                return TaskKey.eGeneralBattle;
                
            case 2:
            case 5:
            case 11:
            case 17:
                return TaskKey.eSpecialBattle;

            case 18:
                return TaskKey.eDungeon;

            case 19:
                return TaskKey.eBossBattle;

            default:
                return TaskKey.eNone;
        }
    }

    /// <summary>
    /// 현재 유저의 액션 카드 트리 구성.
    /// 첫 줄은 일반 전투, 마지막 두 줄은 던전과 보스 전투로 고정되며 나머지 칸은 비율에 따라 랜덤 배치.
    /// 일정 일자 이후에는 다음 세계를 결정한다.
    /// </summary>
    /// <param name="bSave">액션 트리 생성 후 저장 여부 체크. </param>
    public static void SetActionTree(bool bSave = true)
    {
        //랜덤 시드 선언 및 이로써 random 고정시드형 함수 변경.
        SetRandomSeed(RandomKey.eSetActionCard);

        current.eTaskTree = new TaskKey[11, 20];

        // 트리 좌표를 지우고 초기화한다. 좌표는 x, y 순으로 저장.
        current.listTaskTreePoint.Clear();

        // 행동카드 화면 쉘터 변경.
        eDungeonUIType = UIActionType.eActionCardTree;

        // 좌우로 - n, + n 변경
        int nMax = 3;
        int sizeX = current.eTaskTree.GetLength(0);
        int sizeY = current.eTaskTree.GetLength(1);
        int nMiddle = Mathf.FloorToInt((sizeX - 1) * 0.5f);

        // 획득 못하는 빈 액션 카드 (레벨 미달)을 표현하기 위함.
        int nRatioLock = 0;

        //고정 운명 모드 체크
        bool bLimitTeam = isPlayingChallenge(ChallengeBattleKey.ePrimitiveBattle);
        bool bFixedFate = isPlayingChallenge(ChallengeBattleKey.eFixedFate);
        
        //4의 배수일수록 최대값 증설.
        int nRefFortune = (int)nRefDay;

        //영웅강화 일자
        int nHeroUpgradeDays = nHeroUpgradeCardDays;
        //칸 획득.
        for (int nTemp = 0; nTemp < sizeY; nTemp++)
        {
            // 한번에 획득하는 칸 개수.
            int nRatio = nMax + 2 * nTemp;
            nRatio = nRatio > current.eTaskTree.GetLength(0) ? current.eTaskTree.GetLength(0) : (int)(nRatio * 0.5f);

            //4단위로 증가
            nRefFortune = (int)nRefDay + nTemp + 1;

            //타입
            TaskKey eType = TaskKey.eNone;
            //세로 line
            if (nTemp == 0)
            {
                eType = TaskKey.eGeneralBattle;
            }
            else if (nTemp == sizeY - 2)
            {
                eType = TaskKey.eDungeon;
            }
            else if (nTemp == sizeY - 1)
            {
                eType = TaskKey.eBossBattle;
            }

            //영웅 강화는 행동 카드에 넣되 원래 자연스럽게 뜨는 쪽은 배제.
            if (!bLimitTeam)
            {
                if (BData.GetDifficultData(nDifficult).eType == DifficultType.eOrdeal || BData.GetDifficultData(nDifficult).eType == DifficultType.eLegend)
                {
                    if (nHeroUpgradeDays == nRefFortune)
                    {
                        eType = TaskKey.eHeroUpgrade;
                    }
                }
            }

            for (int nTemp2 = 0; nTemp2 <= nRatio; nTemp2++)
            {
                //index -면 칸 만들지 않도록 예외처리
                if (nMiddle - nTemp2 < 0)
                {
                    continue;
                }

                //정해진 운명
                if (bFixedFate)
                {
                    current.eTaskTree[nMiddle - nTemp2, nTemp] = GetTaskByFixedFate(nMiddle - nTemp2, nTemp);
                    current.eTaskTree[nMiddle + nTemp2, nTemp] = GetTaskByFixedFate(nMiddle + nTemp2, nTemp);
                }
                //좌우 대칭되는 idx 좌표 설정.
                else
                {
                    current.eTaskTree[nMiddle - nTemp2, nTemp] = eType;
                    current.eTaskTree[nMiddle + nTemp2, nTemp] = eType;
                }

                //획득 못하는 칸 idx 증가.
                if (eType.Equals(TaskKey.eNone))
                {
                    nRatioLock += (nTemp2 > 0 ? 2 : 1);
                }
            }
        }

        //랜덤 행동 획득.
        //랜덤 첫 비율 세팅 중 기준이 되는 최대 비율.
        List<ActionData> listRatio = new List<ActionData>(BData.dictAction.Values);
        int nTotalRate = BData.nActionTotalRate;

        // 첫 세팅용 선언
        List<TaskKey> listSpecific = new List<TaskKey>();

        if (!CheckBuyRebirthStoreItem(ValueKey.eAddFortuneteller))
        {
            listSpecific.Add(TaskKey.eAstrologer);
        }

        //역경 이면 영웅 강화 제거
        if (BData.GetDifficultData(nDifficult).eType != DifficultType.eOrdeal &&
            BData.GetDifficultData(nDifficult).eType != DifficultType.eLegend)
        {
            listSpecific.Add(TaskKey.eHeroUpgrade);
        }

        if (!bHaveAlter && !bHavePrison && nDifficult < 11)
        {
            listSpecific.Add(TaskKey.eDarkDealer);
        }

        listSpecific.Add(TaskKey.eDealer);

        if (bLimitTeam)
        {
            for (int nTemp = 0; nTemp < listRatio.Count; nTemp++)
            {
                if (listRatio[nTemp].eKey == TaskKey.eGeneralBattle ||
                    listRatio[nTemp].eKey == TaskKey.eSpecialBattle ||
                    listRatio[nTemp].eKey == TaskKey.eBossBattle ||
                    listRatio[nTemp].eKey == TaskKey.eDungeon)
                {
                    continue;
                }

                listSpecific.Add(listRatio[nTemp].eKey);
            }
        }

        for (int nTemp = 0; nTemp < listSpecific.Count; nTemp++)
        {
            listRatio.Remove(BData.GetAction(listSpecific[nTemp]));
            nTotalRate -= BData.GetAction(listSpecific[nTemp]).nRate;
        }

        // 첫 보장형 기본 카드
        bool bMonDealer = false;
        bool bEquipDealer = false;
        bool bRoomDealer = false;

        List<TaskKey> listTaskKey = new List<TaskKey>();
        for (int nTemp = 0; nTemp < nRatioLock; nTemp++)
        {
            int nTotalCnt = 0;
            int nValue = GetRandom(0, nTotalRate);

            for (int nTemp2 = 0; nTemp2 < listRatio.Count; nTemp2++)
            {
                if (listRatio[nTemp2].eKey == TaskKey.eBossBattle || listRatio[nTemp2].eType == TaskType.eSub)
                {
                    continue;
                }

                int nRange = nTotalCnt + listRatio[nTemp2].nRate;
                if (nTotalCnt <= nValue && nValue < nRange)
                {
                    listTaskKey.Add(listRatio[nTemp2].eKey);
                    if (listRatio[nTemp2].eKey == TaskKey.eMonsterDealer)
                    {
                        bMonDealer = true;
                    }
                    else if (listRatio[nTemp2].eKey == TaskKey.eRoomDealer)
                    {
                        bRoomDealer = true;
                    }
                    else if (listRatio[nTemp2].eKey == TaskKey.eEquipmentDealer)
                    {
                        bEquipDealer = true;
                    }
                    break;
                }
                else
                {
                    nTotalCnt += listRatio[nTemp2].nRate;
                }
            }
        }

        //최대 보장 수급
        while (bMonDealer == false)
        {
            if (bLimitTeam)
            {
                break;
            }

            int nRandomValue = GetRandom(0, listTaskKey.Count);
            if (listTaskKey[nRandomValue] == TaskKey.eGeneralBattle)
            {
                listTaskKey[nRandomValue] = TaskKey.eMonsterDealer;
                bMonDealer = true;
            }
        }

        while (bEquipDealer == false)
        {
            if (bLimitTeam)
            {
                break;
            }
            int nRandomValue = GetRandom(0, listTaskKey.Count);
            if (listTaskKey[nRandomValue] == TaskKey.eGeneralBattle)
            {
                listTaskKey[nRandomValue] = TaskKey.eEquipmentDealer;
                bEquipDealer = true;
            }
        }

        while (bRoomDealer == false)
        {
            if (bLimitTeam)
            {
                break;
            }
            int nRandomValue = GetRandom(0, listTaskKey.Count);
            if (listTaskKey[nRandomValue] == TaskKey.eGeneralBattle)
            {
                listTaskKey[nRandomValue] = TaskKey.eRoomDealer;
                bRoomDealer = true;
            }
        }


        //섞어놓기.
        for (int nTemp = 0; nTemp < listTaskKey.Count; nTemp++)
        {
            int nIndex = GetRandom(0, listTaskKey.Count);
            TaskKey eTemp = listTaskKey[nTemp];
            listTaskKey[nTemp] = listTaskKey[nIndex];
            listTaskKey[nIndex] = eTemp;
        }

        int nIndexRatio = 0;
        for (int nTemp = 0; nTemp < sizeY; nTemp++)
        {
            for (int nTemp2 = 0; nTemp2 < sizeX; nTemp2++)
            {
                if (!current.eTaskTree[nTemp2, nTemp].Equals(TaskKey.eNone))
                {
                    continue;
                }
                current.eTaskTree[nTemp2, nTemp] = listTaskKey[nIndexRatio];
                nIndexRatio++;
            }
        }

        //초기 캐릭터 좌표
        SetTaskTreePoint(nMiddle, -1);

        //점 초기화.
        current.arrLastActionPoint = null;

        // 이전 월드
        int nUnlockDifficult = 0;
        if (nDifficult > nUnlockDifficult && nRefDay >= 20)
        {
            //초기 시드 세팅
            SetRandomSeed(RandomKey.eWorld);

            //몇 번째 세계로 넘어온 횟수 로그로 저장
            if (current.dictLogWorld.ContainsKey(current.eNowWorld))
            {
                current.dictLogWorld[current.eNowWorld]++;
            }
            else
            {
                current.dictLogWorld.Add(current.eNowWorld, 1);
            }

            WorldKey eNextWorld = WorldKey.eNormal;
            int nValue = GetRandom(0, BData.nWorldTotalChance);
            int nTotalCount = 0;
            List<WorldData> listWorld = new List<WorldData>(BData.dictWorld.Values);

            //기본맵 이동 100퍼가 아니라면
            for (int nTemp = 0; nTemp < listWorld.Count; nTemp++)
            {
                if (!BData.listUnlockWorld.Contains(listWorld[nTemp]))
                {
                    continue;
                }
                if (nTotalCount <= nValue && nValue < nTotalCount + listWorld[nTemp].nChance)
                {
                    eNextWorld = listWorld[nTemp].eKey;
                    break;
                }
                else
                {
                    nTotalCount += listWorld[nTemp].nChance;
                }
            }

            //업적으로 해금된 기회를 1회 제공
            if (nUnlockWorldChance > 0 && eNextWorld == WorldKey.eNormal)
            {
                //기본 월드의 기본 확률 + 한번의 기회 제공.
                int nMaxValue = BData.GetWorld(WorldKey.eNormal).nChance;
                if (nUnlockWorldChance > nMaxValue)
                {
                    nMaxValue = nUnlockWorldChance;
                }

                nValue = GetRandom(0, nMaxValue);
                nTotalCount = 0;
                for (int nTemp = 0; nTemp < BData.listUnlockWorld.Count; nTemp++)
                {
                    if (!BData.listUnlockWorld[nTemp].bLock)
                    {
                        continue;
                    }
                    if (nTotalCount <= nValue && nValue < nTotalCount + BData.listUnlockWorld[nTemp].nChance)
                    {
                        eNextWorld = BData.listUnlockWorld[nTemp].eKey;
                        break;
                    }
                    else
                    {
                        nTotalCount += BData.listUnlockWorld[nTemp].nChance;
                    }
                }
            }
            current.eNowWorld = eNextWorld;
        }
        else
        {
            current.eNowWorld = WorldKey.eNone;
        }

        //전체 보너스 체크
        RefreshGlobalBonus();

        //마왕은 무조건 전체 체력 회복
        HealMawangByRate(1);

        if (bSave)
        {
            SaveManager.PlayerDataSave();
        }
    }

    /// <summary>
    /// 영웅 강화 등장 일자
    /// </summary>
    public static int nHeroUpgradeCardDays
    {
        get
        {
            int nRatio = (int)nRefDay + 20;
            return 38 + 40 * (nRatio / 40 - 1);
        }
    }

    /// <summary>
    /// 던전 특정 방의 비우기 횟수
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public static void SetAreaDisuseTimes(long uID, int nVal)
    {
        PlayerAreaData data = GC.GetPlayerAreaData(uID);
        data.nDisuseTimes = nVal;

        GC.current.dictAreaBlueprint[uID] = data;
    }

    /// <summary>
    /// 태스크쉘터 칸의 좌표를 현재 캐릭터가 움직이면서 추가해주는 함수.
    /// </summary>
    /// <param name="x">태스크쉘터 2차원 배열 x 좌표</param>
    /// <param name="y">태스크쉘터 2차원 배열 y 좌표</param>
    public static void SetTaskTreePoint(int x, int y)
    {
        current.listTaskTreePoint.Add(new int[1, 2] { { x, y } });
    }

    /// <summary>
    /// 가장 최근에 추가된 태스크 쉘터의 칸 x 좌표.
    /// </summary>
    public static int nNowTaskTreeX
    {
        get
        {
            if (current.listTaskTreePoint.Count > 0)
                return current.listTaskTreePoint[current.listTaskTreePoint.Count - 1][0, 0];
            return -1;
        }
    }

    /// <summary>
    /// 가장 최근에 추가된 태스크 쉘터의 칸 Y 좌표.
    /// </summary>
    public static int nNowTaskTreeY
    {
        get
        {
            if (current.listTaskTreePoint.Count > 0)
                return current.listTaskTreePoint[current.listTaskTreePoint.Count - 1][0, 1];
            return -1;
        }
    }
    #endregion
}
