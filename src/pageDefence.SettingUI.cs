/*
 * Switches the defence page between its screens and animates some of its panels. SettingUI is the
 * entry point. It hides every view, stores the requested screen type and checks the saved gold,
 * soul and day values. It then turns on the one panel that type needs, sets topbar buttons,
 * tutorials and top texts, and plays any track a case chose. ReturnToDungeonCardSelector queues a
 * card selector string and calls SettingUI again, and the eCardSelector case consumes the first
 * queued string. The coroutines ease panels, buttons and card spacing over unscaled time, so they
 * still advance when the time scale is zero, and the two item getters reuse or clone pooled items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CC;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing.Security;
using System.Security.Cryptography;

public partial class pageDefence : UIMgr
{
    // UI세팅
    public void SettingUI(UIActionType eType, bool bSound = true, string strFixText = "")
    {
        // The top bar is enabled and every view is switched off before anything else, so only the
        // panel chosen below ends up visible; the early return for eNone therefore leaves every
        // view off.
        grTopbar.enabled = true;
        AllUIViewOff();

        // The type is stored before the eNone return, so even eNone is recorded as the current
        // dungeon UI type.
        GC.eDungeonUIType = eType;

        // Roll Back Save Data
        if (GC.nGold < 0)
        {
            // Negative gold, negative soul, or a day that no longer matches nRefDay each call
            // SetVIP(true); these checks run on every call, whatever the requested type.
            GC.SetVIP(true);
        }

        if (GC.uSoul < 0)
        {
            GC.SetVIP(true);
        }

        if (GC.nDay != GC.nRefDay)
        {
            GC.SetVIP(true);
        }
        // RandomizeCryptoKey is called on the current day and the three reference values after the
        // checks, on every screen change including eNone.
        GC.current.nDay.RandomizeCryptoKey();
        GC.nRefDay.RandomizeCryptoKey();
        GC.nRefGold.RandomizeCryptoKey();
        GC.uRefSoul.RandomizeCryptoKey();

        // A card selector spacing animation left running from an earlier call is stopped, so it
        // cannot keep writing glgCardSelect spacing while another screen is shown.
        if(crShowCardSelect != null)
        {
            StopCoroutine(crShowCardSelect);
        }

        // Stays empty unless a case picks a track; an empty string skips PlayMusic at the end.
        string strMusic = string.Empty;
        if (eType == UIActionType.eNone)
        {
            return;
        }

        // Every screen except the plain battle clears the readied power by passing eNone,
        // including the end boss battle.
        if (eType != UIActionType.eBattle)
        {
            OnReadyPower(PowerKey.eNone);
        }

        // Cases with a tutorial set nowTutorialKind, show the tutorial only while its PlayerPrefs
        // key reads 0, then store 1, so later visits show only the tutorial button.
        switch (eType)
        {
            // 장비판매
            case UIActionType.eEquipmentSale:
                goUIEquipmentSale.SetActive(true);
                SetTopDesc(true, BData.GetStrings("ui_sale_equipment_desc"));
                // The equipment sort manager is initialised with the monster sale manager's sort
                // list, under the key EquipmentSale.
                mgrSortEquipmentSale.Init(mgrSortMonsterSale.listMonsterSortStan, SortMgr.SortType.eNone, "EquipmentSale");
                InitEquipmentSale();
                break;
            // 장비변경
            case UIActionType.eEquipmentChange:
                goUIEquipmentChange.SetActive(true);
                UIMgr.PlaySoundOneShot("DropScroll02");
                break;
            // 암시장
            case UIActionType.eDarkDealer:
                goUIDarkDealerMain.SetActive(true);
                break;
            // 암상인 서브
            case UIActionType.eDarkDealerSub:
                goUIDarkDealer.SetActive(true);
                break;
            // 고문 추가
            case UIActionType.eTorture:
                nTortureProcessIdx = 0;                     // 고문 프로세스 초기화

                goUITorture.SetActive(true);
                // A new PlayerTortureData replaces the previous one before InitTorture runs, so
                // data from an earlier visit is not reused.
                dataTempTorture = new PlayerTortureData();
                InitTorture();
                break;
            // 미니맵
            case UIActionType.eMiniMap:
                // The minimap scroll is restored to the stored miniMapPos before the panel is
                // shown.
                srMiniMap.verticalNormalizedPosition = miniMapPos;
                goUIMiniMap.SetActive(true);
                break;
            // 오브 아이템 선택
            case UIActionType.eFreeSelectItem:
                goUIFreeSelectItem.SetActive(true);
                break;
            // 몬스터 판매
            case UIActionType.eMonsterSale:
                goUIMonsterSale.SetActive(true);
                SetTopDesc(true, BData.GetStrings("UI0331"));
                mgrSortMonsterSale.Init(mgrSortMonsterSale.listMonsterSortStan, SortMgr.SortType.eNone, "MonsterSale");
                InitMonsterSale();
                break;
            // 방 업그레이드
            case UIActionType.eRoomUpgrade:
                goRoomUpgradeConfirm.SetActive(false);
                SetTopDesc(true, BData.GetStrings("UI0051"));
                // strFixText, the optional third argument, is used only here, as the back text of
                // the room upgrade view.
                textRoomUpgradeBack.text = strFixText;
                // Rooms are copied from dictRoom so they can be indexed; each build check first
                // turns dark red, then empty rooms and shrines keep goBuildChk as it was, areas
                // that are not upgradable hide it, and the rest show it.
                List<Room> listRoom = new List<Room>(dictRoom.Values);
                for (int i = 0; i < listRoom.Count; ++i)
                {
                    listRoom[i].scArea.srBuildChk.color = new Color(0.44f, 0f, 0f);
                    if (listRoom[i].eRoom == RoomKey.eNone || BData.GetRoom(listRoom[i].eRoom).eRoomType == RoomType.eShrine) { continue; }
                    if (!GC.GetPlayerAreaData(listRoom[i].scArea.uAreaUID).isUpgradable)
                    {
                        listRoom[i].scArea.goBuildChk.SetActive(false);
                        continue;
                    }
                    listRoom[i].scArea.goBuildChk.SetActive(true);
                }
                goRoomUpgradeBack.SetActive(true);
                goUIRoomUpgrade.SetActive(true);
                break;
            // 영웅 업그레이드
            case UIActionType.eHeroUpgrade:
                SetTopDesc(true, BData.GetStrings("UI0306"));
                goUIHeroUpgrade.SetActive(true);
                break;
            // 방 교체
            case UIActionType.eRoomExchange:
                goUIRoomExchange.SetActive(true);
                break;
            // 스킬 변경
            case UIActionType.eUnitSkillChange:
                goUIUnitSkillChange.SetActive(true);
                break;
            // 몬스터 특수 강화
            case UIActionType.eMonsterSpeicalModi:
                goUIMonsterSpecialModi.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eMonsterSpeicalModi;

                if (PlayerPrefs.GetInt("TutorialMonsterSpeicalModi", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eMonsterSpeicalModi);
                    PlayerPrefs.SetInt("TutorialMonsterSpeicalModi", 1);
                }
                break;
            // 몬스터 특수 강화 선별 리스트
            case UIActionType.eMonsterSpeicalModiList:
                goUIMonsterSpecialModiList.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eMonsterSpeicalModiList;

                if (PlayerPrefs.GetInt("TutorialMonsterSpeicalModiList", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eMonsterSpeicalModiList);
                    PlayerPrefs.SetInt("TutorialMonsterSpeicalModiList", 1);
                }
                break;
            // 방 특수 강화
            case UIActionType.eRoomSpecialModi:
                goUIRoomSpecialModi.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eRoomSpecialModi;

                if (PlayerPrefs.GetInt("TutorialRoomSpecialModi", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eRoomSpecialModi);
                    PlayerPrefs.SetInt("TutorialRoomSpecialModi", 1);
                }
                break;
            // 방 특수 강화 선별 리스트
            case UIActionType.eRoomSpecialModiList:
                goUIRoomSpecialModiList.SetActive(true);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eRoomSpecialModiList;

                if (PlayerPrefs.GetInt("TutorialRoomSpecialModiList", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eRoomSpecialModiList);
                    PlayerPrefs.SetInt("TutorialRoomSpecialModiList", 1);
                }
                break;
            // 마왕 조합
            case UIActionType.eCompareAndList:
                goUIMWCompose.SetActive(true);
                break;
            // 음악만
            case UIActionType.eStartOption:
                strMusic = "bgm_event";
                goUIActionEvent.SetActive(true);
                btnTopBarDungeon.interactable = false;          // 없는 페이지라서 비활성화
                break;
            // 퀘스트
            case UIActionType.eQuest:
                goUIQuest.SetActive(true);
                SetMenuTitle(true, "UI0106");
                break;
            // 배틀 결과
            case UIActionType.eBattleResult:
                goUIBattleResult.SetActive(true);
                btnTopBarActionCard.interactable = true;
                btnTopBarDungeon.interactable = true;
                strMusic = "readyForBattle2";
                break;
            // 배틀창
            case UIActionType.eBattle:
                goUIBattle.SetActive(true);
                btnTopBarActionCard.interactable = false;       // 배틀중에 접근 불가
                btnTopBarDungeon.interactable = false;          // 배틀중에 접근 불가
                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eBattle;        // 튜토리얼 데이터 세팅

                if (PlayerPrefs.GetInt("TutorialBattle", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eBattle);
                    PlayerPrefs.SetInt("TutorialBattle", 1);
                }

                // The battle kind is copied from the saved battle type, and the UI camera gets
                // orthographic size 225 for the battle view.
                eBattleKind = GC.eBattleType;
                _uiCamera.orthographicSize = 225;

                {
                    // A GetRandom(0, 1) result of 0 picks battle03; any other result picks
                    // battle04.
                    if (GC.GetRandom(0, 1) == 0)
                    {
                        strMusic = "battle03";
                    }
                    else
                    {
                        strMusic = "battle04";
                    }
                }

                SetDay(true);
                // When MWUnit is set and has its beyond animation pending, fTempHeroCreateTime is
                // reset to zero before the animation plays.
                if(MWUnit != null && MWUnit.isBeyondAniPlay)
                {
                    fTempHeroCreateTime = 0;
                    MWUnit.PlayBeyondAnimation();
                }

                break;
            // 액션 카드 선택
            case UIActionType.eActionCardTree:
                goEventSelectForDEV.SetActive(false);
                strMusic = "intro";
                goDay.SetActive(true);
                // The N0 format adds group separators, so day 1234 shows as D+1,234 where the
                // culture groups with commas.
                textDay.text = "D+" + GC.nDay.ToString("N0");

                // The world name and sprite appear only when difficulty is above 0, the reference
                // day is at least 20 and a world is set; otherwise the world description is
                // hidden.
                if(GC.nDifficult > 0 && GC.nRefDay >= 20 && GC.current.eNowWorld != WorldKey.eNone)
                {
                    SetTopWorldDesc(true, BData.GetWorld(GC.current.eNowWorld).strName, BData.GetWorld(GC.current.eNowWorld).sprite);
                }
                else
                {
                    SetTopWorldDesc(false, string.Empty, null);
                }

                actionTreeCanvas.gameObject.SetActive(true);
                btnTopBarActionCard.interactable = true;
                btnTopBarDungeon.interactable = true;

                // The badge is checked only for 1 to 27 attendance entries: the last entry is
                // parsed, moved to the next attendance time, and goAttend shows once server time
                // reaches it. With 0 or 28 or more entries goAttend is not touched here.
                if (GC.current.listAttend.Count > 0 && GC.current.listAttend.Count < 28)
                {
                    DateTime NextAttend = GC.ConvertStringToDateTime((string)GC.current.listAttend[GC.current.listAttend.Count - 1]);      // 다음 출석 날짜
                    NextAttend = GC.GetNextAttendDateTime(NextAttend);

                    if (GC.dateServerTime >= NextAttend)
                    {
                        goAttend.SetActive(true);
                    }
                    else
                    {
                        goAttend.SetActive(false);
                    }
                }

                #region 고문시험
                // Only the first value of dictCompleteTorture, in the dictionary's enumeration
                // order, is passed to a newly added PopupTorture page.
                if (GC.dictCompleteTorture.Count > 0)
                {
                    PopupTorture popupCon = (UIMgr.AddPage("PopupTorture")) as PopupTorture;
                    popupCon.InitEnd(new List<PlayerTortureData>(GC.dictCompleteTorture.Values)[0]);
                }
                #endregion

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eActionCard;        // 튜토리얼 데이터 세팅

                if (PlayerPrefs.GetInt("TutorialActionCard", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eActionCard);
                    PlayerPrefs.SetInt("TutorialActionCard", 1);
                }
                break;
            // 랜덤 카드 선택
            case UIActionType.eCardSelector:
                goUICardSelect.SetActive(true);
                crShowCardSelect = StartCoroutine(ShowCardSelect());

                // A queued string such as "eDungeon,3", as built in ReturnToDungeonCardSelector,
                // gives the CardCmd name and the count; an empty queue, a missing comma or a name
                // that is not a CardCmd makes these lines throw.
                string[] strSelector = GC.listCardSelector[0].Split(',');      // CardSelector문자열 Parse: 어떤 종류의 CardSelector인지, 세팅할 갯수는 몇비인지
                int nSettingCount = int.Parse(strSelector[1]);
                CardCmd eSelectorCmd = (CardCmd)Enum.Parse(typeof(CardCmd), strSelector[0]);

                // During the eChoiceAB challenge every non-dungeon selector is cut to 2 choices,
                // so a queued count of 3 is set up with 2, while a dungeon selector keeps 3.
                if (GC.isPlayingChallenge(ChallengeBattleKey.eChoiceAB) && eSelectorCmd != CardCmd.eDungeon)
                {
                    nSettingCount = 2;      // CardSelector의 갯수를 2개로 줄인다
                }

                InitSelector(eSelectorCmd, nSettingCount);
                // The entry is removed only after InitSelector, so each visit to this case
                // consumes exactly one queued selector.
                GC.listCardSelector.RemoveAt(0);
                break;
            // 몬스터 배치
            case UIActionType.eMonsterSet:
                // Init receives a new list holding the manager's current sort types rather than
                // the same list instance.
                List<SortMgr.SortType> listMonsterSortStan = new List<SortMgr.SortType>();
                listMonsterSortStan.AddRange(mgrSortMonsterSet.listMonsterSortStan);
                mgrSortMonsterSet.Init(listMonsterSortStan, SortMgr.SortType.eNone, "MonsterSet");
                // Each entry into monster placement starts again at batch position 0 and clears
                // bDungeonSetToMonSet.
                nSelectBatchMonsterPos = 0;

                GC.bDungeonSetToMonSet = false;

                goUIMonsterSet.SetActive(true);

                strMusic = "readyForBattle2";
                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eMonsterSet;        // 튜토리얼 데이터 세팅

                if (PlayerPrefs.GetInt("TutorialMonsterSet", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eMonsterSet);
                    PlayerPrefs.SetInt("TutorialMonsterSet", 1);
                }

                SetTopDesc(true, BData.GetStrings("UI0039"));
                RefreshBatchMonsterListSort(true);
                break;
            // 액션 상점
            case UIActionType.eActionDealer:
                SetTopDesc(true, BData.GetStrings("UI0180"));
                goUIDealerStore.SetActive(true);
                btnActionStoreSelect.gameObject.SetActive(false);
                // The items are drawn again with the gold held now, which a sale may have raised.
                listStoreCard.FindAll(item => item.gameObject.activeSelf).ForEach(item => item.Refresh());

                // Each special modification store item is refreshed only if it exists.
                if (itemSpecialModiStore != null)
                {
                    itemSpecialModiStore.Refresh();
                }
                if (itemSpecialMonModiStore != null)
                {
                    itemSpecialMonModiStore.Refresh();
                }
                break;
            // 던전 설정
            case UIActionType.eDungeonSet:
                strMusic = "readyForBattle2";
                goUIDungeonSet.SetActive(true);
                // All dungeon set buttons, items and both side cards are hidden first; if
                // listDungeonSetData has entries, only the left card is then set up, as a room,
                // from its first entry.
                btnDungeonSet.gameObject.SetActive(false);
                btnDungeonUpg.gameObject.SetActive(false);
                btnDungeonChn.gameObject.SetActive(false);
                itemDungeonSet.gameObject.SetActive(false);
                itemDungeonUpg.gameObject.SetActive(false);
                itemDungeonChn.gameObject. SetActive(false);
                itemLeftCard.gameObject.SetActive(false);
                itemRightCard.gameObject.SetActive(false);

                goTutorialButton.SetActive(true);
                nowTutorialKind = TutorialKinds.eDungeonSet;        // 튜토리얼 데이터 세팅

                if (PlayerPrefs.GetInt("TutorialDungeonSet", 0) == 0)
                {
                    ShowTutorial(TutorialKinds.eDungeonSet);
                    PlayerPrefs.SetInt("TutorialDungeonSet", 1);
                }

                textBuildSkip.text = BData.GetStrings("UI0100");

                // 던전 갈림길 준비, 다시뽑을 방
                if (GC.listDungeonSetData.Count > 0)
                {
                    SettingLeftCard(ItemType.eRoom, GC.listDungeonSetData[0]);
                }
                break;
            // 액션 이벤트
            case UIActionType.eActionEvent:
                btnTopBarActionCard.interactable = true;
                btnTopBarDungeon.interactable = true;
                strMusic = "bgm_event";
                goUIActionEvent.SetActive(true);
                break;
            // 카드단위 보기
            case UIActionType.eViewCardList:
                goUIPlayerCardList.SetActive(true);
                break;
            // 마지막 보스전
            case UIActionType.eEndBossBattle:
                // The end boss battle reuses the battle panel together with goEndBossBattle, fixes
                // the battle kind to eBossBattle and starts EndBossBattle with 1.5.
                goUIBattle.SetActive(true);
                goEndBossBattle.SetActive(true);
                btnTopBarActionCard.interactable = false;       // 배틀중에 접근 불가
                btnTopBarDungeon.interactable = false;          // 배틀중에 접근 불가
                strMusic = "boss_battle";
                eBattleKind = TaskKey.eBossBattle;
                StartCoroutine(EndBossBattle(1.5f));
                break;
            // 몬스터 리스트 보기
            case UIActionType.eTopbarViewCard:
                goUIMonsterList.SetActive(true);
                break;
            // 몬스터 합조 리스트
            case UIActionType.eMonsterCompose:
                goUIMonsterComposeList.SetActive(true);
                break;
        }

        // 배경음악 & 효과음
        if (strMusic.Length > 0 && bSound == true)
        {
            // Music plays only when a case chose a track and bSound is true, so a caller can
            // switch screens silently by passing false.
            PlayMusic(strMusic);
        }
    }

    // 메인 패널 쇼우
    public void ShowMainPanel(RectTransform rtPanel)
    {
        // The previous show animation is stopped first, so at most one coroutine started here runs
        // at a time, and crMainPanel holds the latest one.
        if(crMainPanel != null)
        {
            StopCoroutine(crMainPanel);
        }
        crMainPanel = StartCoroutine(StartShowMainPanel(rtPanel));        
    }

    // 메인 패널 쇼우
    private IEnumerator StartShowMainPanel(RectTransform rtPanel)
    {
        // A CanvasGroup is added when missing, so the alpha below fades the panel together with
        // its children.
        CanvasGroup cg = rtPanel.GetComponent<CanvasGroup>();
        if(cg == null)
        {
            cg = rtPanel.gameObject.AddComponent<CanvasGroup>();
        }
        cg.alpha = 0;

        float fTime = 0.0f;
        float fRate = 0.0f;

        // Over one second of unscaled time the panel rises from y -100 toward 0 and fades in by
        // the same eased rate; at rate 0.5, y is -100 + 100 * 0.5 = -50 and alpha is 0.5. Clamping
        // fTime at 1 ends the loop on a frame that uses the curve value at exactly 1.
        while (fTime < 1.0f)
        {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime, 0.0f, 1.0f);
            fRate = Easing.Exponential.Out(fTime);
            rtPanel.anchoredPosition = new Vector2(0, -100 + (100 * fRate));

            cg.alpha = fRate;
            yield return null;
        }
    }

    /// <summary>
    /// Moves a button from (fStartX, fStartY) by (fMoveX, fMoveY) along the eased curve; fSpeed
    /// scales unscaled time, so fSpeed 2 finishes in half a second, while fSpeed 0 keeps fTime at 0
    /// and the loop never ends.
    /// </summary>
    private IEnumerator ShowAnyButton(RectTransform rtButton, float fStartX, float fMoveX, float fStartY, float fMoveY, float fSpeed)
    {
        float fTime = 0.0f;
        float fRate = 0.0f;

        while (fTime < 1.0f)
        {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * fSpeed, 0.0f, 1.0f);
            fRate = Easing.Exponential.Out(fTime);

            rtButton.anchoredPosition = new Vector2(fStartX + fMoveX * fRate, fStartY + fMoveY * fRate);
            yield return null;
        }
    }

    /// <summary>
    /// Returns the first inactive pooled card, or clones the first item under the same parent,
    /// position and unit scale and adds the clone to the pool; the pool must hold at least one
    /// item, and the returned card is not activated here.
    /// </summary>
    private ScrollItemCard GetTopbarMonViewListItem()
    {
        ScrollItemCard rReturn = null;
        for (int k = 0; k < listTopbarMonViewItem.Count; ++k)
        {
            if (listTopbarMonViewItem[k].gameObject.activeSelf == false)
            {
                return listTopbarMonViewItem[k];
            }
        }

        // 자동 생성            
        GameObject goNewItem = Instantiate(listTopbarMonViewItem[0].gameObject);
        RectTransform rtNewItem = goNewItem.transform as RectTransform;
        rtNewItem.SetParent(listTopbarMonViewItem[0].transform.parent, false);
        rtNewItem.localScale = Vector2.one;
        rtNewItem.localPosition = listTopbarMonViewItem[0].transform.localPosition;
        rReturn = goNewItem.GetComponent<ScrollItemCard>();
        listTopbarMonViewItem.Add(rReturn);
        return rReturn;
    }

    #region 카드셀렉터
    /// <summary>
    /// Widens the card grid's horizontal spacing from 0 toward 35 over one second of unscaled time;
    /// the end check comes after the assignment, so the last frame still writes the spacing for
    /// fTime 1 before the loop stops.
    /// </summary>
    private IEnumerator ShowCardSelect()
    {
        Vector2 vSpacing = new Vector2(0.0f, 0.0f);
        float fTime = 0.0f;
        float fRate = 0.0f;

        while (true)
        {
            fTime = Mathf.Min(1.0f, fTime + Time.unscaledDeltaTime * 1f);

            fRate = Easing.Exponential.Out(fTime);

            vSpacing.x = 35 * fRate;
            glgCardSelect.spacing = vSpacing;

            if (fTime >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }
    #endregion

    #region 전장파워 관련

    #region 전장파워 오토 관련
    /// <summary>
    /// Stores the clicked power both locally and in eLastPower, then sets auto only on the visible
    /// power whose ID matches, and only while bMWAutoAtk is set; hidden powers are skipped and keep
    /// their earlier auto state.
    /// </summary>
    public void RefreshPowerAuto(PowerKey eKey)
    {
        eLastClickPower = GC.eLastPower = eKey;
        for (int k = 0; k < listPower.Count; ++k)
        {
            if (!listPower[k].gameObject.activeSelf || !listPower[k].gameObject.activeInHierarchy)
            {
                continue;
            }

            listPower[k].SetAuto(bMWAutoAtk && listPower[k].eID == eLastClickPower);
        }
    }
    #endregion

    /// <summary>
    /// One slot is activated for each power of the current mawang, then hidden again when the
    /// rebirth level is below that power's nMinLevel; slots beyond the power count are hidden.
    /// </summary>
    public void RefreshPower()
    {
        MawangData MWData = BData.GetMawang(GC.current.eMawang);

        for (int k = 0; k < listPower.Count; ++k)
        {
            listPower[k].gameObject.SetActive(k < MWData.listPower.Count);
            if(k < MWData.listPower.Count)
            {
                if (GC.GetMWRebirthData(MWData.eID).nRebirthLv >= BData.GetPower(MWData.listPower[k]).nMinLevel)
                {
                    listPower[k].SetPower(MWData.listPower[k], true);
                }
                else
                {
                    listPower[k].gameObject.SetActive(false);
                }
            }
        }

        // The first slot sits at x -90 when the mawang has exactly one power and at x -20
        // otherwise, counting locked powers too; listPower must not be empty.
        RectTransform rt1 = listPower[0].gameObject.transform as RectTransform;
        if (MWData.listPower.Count == 1)
        {
            rt1.anchoredPosition = new Vector2(-90, 0);
        }
        else
        {
            rt1.anchoredPosition = new Vector2(-20, 0);
        }
    }
    #endregion

    #region 카드셀렉터 되돌리기
    /// <summary>
    /// Clears both side cards, then either reopens the dark dealer while bDarkDealerEnd is false,
    /// or replaces the whole selector queue with one dungeon entry and opens the card selector,
    /// which consumes that entry.
    /// </summary>
    public void ReturnToDungeonCardSelector()
    {
        SettingLeftCard(ItemType.eRoom, null);
        SettingRightCard(ItemType.eRoom, null);

        if (!bDarkDealerEnd)
        {
            SettingUI(UIActionType.eDarkDealer);
            SetDarkDealerAction();
        }
        else
        {
            // The queued string becomes "eDungeon,3", the name-comma-count format that the
            // eCardSelector case splits and parses.
            int nMoreSelect = 3;

            GC.listCardSelector.Clear();
            GC.listCardSelector.Add(CardCmd.eDungeon.ToString() + "," + nMoreSelect);
            SettingUI(UIActionType.eCardSelector);
        }

        UIMgr.PlaySoundOneShot("Pickup&Clicks114_btClick");
    }
    #endregion
    /// <summary>
    /// Pools like GetTopbarMonViewListItem, but inactivity is checked on goItem, and a clone is
    /// placed at local zero with unit scale.
    /// </summary>
    private EventDistItem GetActionEventItem()
    {
        for (int k = 0; k < listEventItem.Count; ++k)
        {
            if (listEventItem[k].goItem.activeSelf == false)
            {
                return listEventItem[k];
            }
        }

        // 자동 생성            
        GameObject goNewItem = Instantiate(listEventItem[0].gameObject);
        RectTransform rtNewItem = goNewItem.transform as RectTransform;
        rtNewItem.SetParent(listEventItem[0].transform.parent);
        rtNewItem.transform.localPosition = Vector2.zero;
        rtNewItem.transform.localScale = Vector2.one;
        EventDistItem newItem = goNewItem.GetComponent<EventDistItem>();
        listEventItem.Add(newItem);
        return newItem;
    }

    public void OnSelectEventDist(EventKey[] _eSubDist, string[] _aryCmd)
    {
        #region 다른 이벤트 비활성화
        // Every visible event item's button is disabled, so no further event can be picked after
        // this one.
        for (int k = 0; k < listEventItem.Count; ++k)
        {
            if (!listEventItem[k].gameObject.activeSelf)
            {
                continue;
            }

            listEventItem[k].btnDist.interactable = false;
        }
        #endregion

        // The first sub event becomes the next event key, so _eSubDist must hold at least one
        // entry; listAfterEventCmd is replaced only when _aryCmd is not null, otherwise it keeps
        // its previous commands.
        aryNextEventKeys = _eSubDist;
        eNextEventKey = aryNextEventKeys[0];
        if (_aryCmd != null)
        {
            listAfterEventCmd = new List<string>(_aryCmd);
        }

        isInitEvent = false;
        NextScene(true);        // Event법이라 강제로 초기화 호출 유무
    }
}
