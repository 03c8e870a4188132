/*
 * Runs the defence screen of the game. Awake fills the localized button labels and the battle
 * speed options, and Start picks the opening screen: three start options, a resumed action, or the
 * saved UI type. Update applies deferred top bar and mana refreshes, and during battle spawns
 * heroes from listTempCreateHero at randomized intervals. SetBattle fills that list and the spawn
 * cycle. RefreshBatchMonster places the owned monsters into rooms and applies room and skill
 * buffs. Messages go through a queue of pooled boxes, with overflow kept in GC.listWaitMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyDesign;
using MyProgressBar;
using CC;
using ObsInt = CodeStage.AntiCheat.ObscuredTypes.ObscuredInt;
using ObsLon = CodeStage.AntiCheat.ObscuredTypes.ObscuredLong;
using ObsByt = CodeStage.AntiCheat.ObscuredTypes.ObscuredByte;
using ObsFlt = CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat;
using ObsBol = CodeStage.AntiCheat.ObscuredTypes.ObscuredBool;

using DG.Tweening;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Pool getter with side effects: each read returns the first card that is not active in the
    /// hierarchy, or clones listShowCard[0] and adds the clone to the pool when none is free, then
    /// re-centers, resets and activates it. listShowCard must hold at least one card. A card under
    /// an inactive parent also counts as free.
    /// </summary>
    public ScrollItemCard NextShowCard
    {
        get
        {
            ScrollItemCard card = null;
            for (int i = 0; i < listShowCard.Count; ++i)
            {
                if (listShowCard[i].gameObject.activeInHierarchy) continue;
                card = listShowCard[i];
                break;
            }
            if (card == null)
            {
                GameObject go = Instantiate<GameObject>(listShowCard[0].gameObject);
                card = go.GetComponent<ScrollItemCard>();
                listShowCard.Add(card);
            }

            // SetParent with worldPositionStays false keeps local values, so the anchors, pivot,
            // position, rotation and scale are reset explicitly to a centered default in case an
            // earlier animation changed them.
            RectTransform rt = card.transform as RectTransform;
            rt.SetParent(listShowCard[0].transform.parent, false);
            rt.anchorMax = Vector2.one * 0.5f;
            rt.anchorMin = Vector2.one * 0.5f;
            rt.pivot = Vector2.one * 0.5f;
            rt.anchoredPosition = Vector2.zero;
            rt.localRotation = Quaternion.Euler(0f, 0f, 0f);
            rt.localScale = Vector3.one;

            // Fading cards may leave the alpha below one; this restores full opacity when the card
            // has a CanvasGroup.
            CanvasGroup group = card.gameObject.GetComponent<CanvasGroup>();
            if (group != null)
                group.alpha = 1f;

            // A shown card is display only, so its card button and equipment button are turned
            // off. The equipment button is looked up once on imgMonEquipment and then kept on the
            // card.
            card.btnCard.enabled = false;
            if (card.btnMonEquipment == null)
                card.btnMonEquipment = card.imgMonEquipment.GetComponent<Button>();
            card.btnMonEquipment.enabled = false;

            card.gameObject.SetActive(true);
            return card;
        }
    }

    /// <summary>
    /// Same pooling as NextShowCard, but for goods images. It is parented under the card container
    /// (listShowCard[0]'s parent), so listShowCard must also be non-empty. Unlike cards, no alpha
    /// or button state is reset.
    /// </summary>
    public Image NextShowGoods
    {
        get
        {
            Image goods = null;
            for (int i = 0; i < listShowGoods.Count; ++i)
            {
                if (listShowGoods[i].gameObject.activeInHierarchy) continue;
                goods = listShowGoods[i];
                break;
            }
            if (goods == null)
            {
                GameObject go = Instantiate<GameObject>(listShowGoods[0].gameObject);
                goods = go.GetComponent<Image>();
                listShowGoods.Add(goods);
            }

            RectTransform rt = goods.transform as RectTransform;
            rt.SetParent(listShowCard[0].transform.parent, false);
            rt.anchorMax = Vector2.one * 0.5f;
            rt.anchorMin = Vector2.one * 0.5f;
            rt.pivot = Vector2.one * 0.5f;
            rt.anchoredPosition = Vector2.zero;
            rt.localRotation = Quaternion.Euler(0f, 0f, 0f);
            rt.localScale = Vector3.one;

            goods.gameObject.SetActive(true);
            return goods;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Stores this instance in obj before any other setup.
        obj = this;

        // The quest list is rebuilt from the data table on each Awake, so RefreshTopBar can walk
        // every quest.
        listQuest.Clear();
        listQuest.AddRange(BData.dictQuest.Values);

        BData.ResetMWUnlockItem();
        BData.RefreshGameData();

        GC.RefreshAbsent();
        GC.RefreshHeroUpgrade();

        // Fixed card size in UI units used for card layout.
        fCardWidth = 294f;
        fCardHeight = 420f;
        // Every pooled card starts hidden so NextShowCard treats them all as free.
        if (listShowCard != null)
        {
            for (int i = 0; i < listShowCard.Count; ++i)
            {
                listShowCard[i].gameObject.SetActive(false);
            }
        }

        // Localized labels; several buttons share keys, such as UI0100, UI0101 and UI0203.
        textDarkDealerMainNext.text = BData.GetStrings("UI0100");
        textCardSkip.text = BData.GetStrings("UI0100");
        textCardSelect.text = BData.GetStrings("UI0101");
        txtBack.text = BData.GetStrings("UI0203");
        txtActionStoreSelect.text = BData.GetStrings("UI0064");
        txtStoreBuy.text = BData.GetStrings("UI0100");
        textPlayerCardListNext.text = BData.GetStrings("UI0100");
        textPlayerCardListSkip.text = BData.GetStrings("UI0203");
        textPlayerCardListSelect.text = BData.GetStrings("UI0101");
        textMWComposeBack.text = BData.GetStrings("UI0203");
        textMWComposeConfirm.text = BData.GetStrings("UI0101");
        textMWComposeNext.text = BData.GetStrings("UI0100");
        textRoomSpecialModiListTitle.text = "- " + BData.GetStrings("UI0185") + " -";
        textRoomSpecialModiListNext.text = BData.GetStrings("UI0203");
        textRoomSpecialModiListSelect.text = BData.GetStrings("UI0207");
        textMonsterSpecialModiListTitle.text = "- " + BData.GetStrings("UI0219") + " -";
        textMonsterSpecialModiListNext.text = BData.GetStrings("UI0203");
        textMonsterSpecialModiListSelect.text = BData.GetStrings("UI0222");
        textBattleResultNext.text = BData.GetStrings("UI0100");
        textAutoBatch.text = BData.GetStrings("UI0209");
        textReBatch.text = BData.GetStrings("UI0208");
        textChoiceConfirm.text = BData.GetStrings("UI0101");
        textSkillCng.text = BData.GetStrings("UI0160");
        textAutoAtkDesc.text = BData.GetStrings("UI0259");
        txtMonsterComposeConfirm.text = BData.GetStrings("UI0101");
        txtMonsterComposeBack.text = BData.GetStrings("UI0100");
        textSkillCngBack.text = BData.GetStrings("UI0203");
        textSaveExchangeRoom.text = BData.GetStrings("UI0101");
        textExchangeRoom.text = BData.GetStrings("UI0304");
        textChoiceBack.text = BData.GetStrings("UI0203");
        textExchangeBack.text = BData.GetStrings("UI0203");
        textHeroUpgradeConfirm.text = BData.GetStrings("UI0101");
        textRoomUpgradeBack.text = BData.GetStrings("UI0203");
        textRoomUpgradeConfirm.text = BData.GetStrings("UI0101");
        textMonsterSaleBtn.text = BData.GetStrings("UI0329");
        textMonsterSaleBack.text = BData.GetStrings("UI0203");
        textEquipmentSaleBtn.text = BData.GetStrings("UI0329");
        textEquipmentSaleBack.text = BData.GetStrings("UI0203");
        textFreeSelectAdd.text = BData.GetStrings("UI0332");
        textFreeSelectClose.text = BData.GetStrings("UI0333");
        textBattleResultMon.text = BData.GetStrings("ui_levelup_mon");
        textBattleResultRoom.text = BData.GetStrings("ui_levelup_room");
        textBattleResultRelicGet.text = BData.GetStrings("UI0332");
        textBattleResultRelicGiveUp.text = BData.GetStrings("UI0142");
        txtBattleResultTitle.text = BData.GetStrings("UI0018");
        textBackTorture.text = BData.GetStrings("UI0203");
        textNextTorture.text = BData.GetStrings("UI0161");
        textStartTorture.text = BData.GetStrings("UI0086");
        textDarkDealerSelect.text = BData.GetStrings("UI0101");
        textDarkDealerBack.text = BData.GetStrings("UI0203");
        textEquipChangeNext.text = BData.GetStrings("UI0100");
        textEquipChangeSelect.text = BData.GetStrings("UI0304");

        // Remembers the resting position of the gold text so later movement can return it there.
        vGoldTextPos = textGoldText.transform.GetComponent<RectTransform>().anchoredPosition;

        SetOptionValue();

        goEndBossBattle.SetActive(false);

        // Speed steps in order: 0.5, 1, 2, an optional 3 only when the rebirth-store item
        // eBattleSpeedx3 was bought, then 0 as the last entry. Without the purchase the list has
        // four entries; with it, five.
        listAttackSpd = new List<float>();
        listAttackSpd.Add(0.5f);
        listAttackSpd.Add(1.0f);
        listAttackSpd.Add(2.0f);
        if (GC.CheckBuyRebirthStoreItem(ValueKey.eBattleSpeedx3))
            listAttackSpd.Add(3.0f);
        listAttackSpd.Add(0.0f);

        // All top message boxes start hidden.
        AllMessageBoxOff();
    }

    protected override void Start()
    {
        base.Start();

        SetDay(false);
        RefreshTopBar();
        SettingActionMiniMap();

        // A new run starts at the start-option screen with the action tree shown behind it.
        if (GC.eDungeonUIType.Equals(UIActionType.eStartOption))
        {
            actionTreeCanvas.InitActionTree(true);

            SettingUI(UIActionType.eActionCardTree, true);
            SettingUI(UIActionType.eStartOption, true);

            // Draws three distinct start options by redrawing on duplicates. The random source
            // must offer at least three different options, or the while loop never ends.
            List<StartOptionData> list = new List<StartOptionData>();
            for (int i = 0; i < 3; ++i)
            {
                StartOptionData eRandomStartOption = BData.eRandomStartOption;
                while (list.Contains(eRandomStartOption))
                {
                    eRandomStartOption = BData.eRandomStartOption;
                }
                list.Add(eRandomStartOption);
            }
            InitStartOptionEvnet(list);

            // Clears the boss-kill flag on the current run when the start option screen opens.
            GC.current.bBossKill = false;
        }
        else
        {
            if (GC.eDungeonUIType.Equals(UIActionType.eActionCardTree))
                actionTreeCanvas.InitActionTree(true);

            // Fresh entry: either the page was already loaded once (bLoadDefence) or no last
            // action point was saved. The saved UI type is shown directly, with the succession
            // popup (outside challenge mode) and a one-time start-relic message first.
            if (GC.bLoadDefence || GC.current.arrLastActionPoint == null)
            {
                if (GC.current.eBattleMode != BattleMode.eChallenge)
                {
                    if (GC.listSuccRoom.Count > 0 || GC.listSuccMonster.Count > 0)
                        AddPage("PopupSuccession");
                }
                if (GC.bNewGame && GC.CheckBuyRebirthStoreItem(ValueKey.eStartRelic))
                {
                    SetMsg(BData.GetStrings("UI0267"), true);
                    PlaySoundOneShot("PowerUp68_getReward");

                    // bNewGame is cleared so the start relic message appears only once.
                    GC.bNewGame = false;
                }
                SettingUI(GC.eDungeonUIType, true);
            }
            else
            {
                // Resume path: the task at the saved action point decides the screen. Battle
                // tasks, and events whose last event key was a battle, reload a battle; everything
                // else reloads the action card.
                TaskKey eTask = GC.GetTaskCard(GC.current.arrLastActionPoint[0, 0], GC.current.arrLastActionPoint[0, 1]);
                if (eTask == TaskKey.eGeneralBattle || eTask == TaskKey.eSpecialBattle || eTask == TaskKey.eBossBattle || (eTask == TaskKey.eEvent && GC.current.eLastActionEventKey == EventKey.eBattle))
                    LoadActionBattle(eTask, false);
                else
                    LoadActionCard(eTask, 0f, 0f);
            }
            // Marks the page as loaded so the next Start takes the fresh-entry path.
            GC.bLoadDefence = true;

            if(GC.listWaitMessage.Count > 0)
            {
                // Iterates over a copy because SetMessageBox adds the message back to
                // GC.listWaitMessage when no box is free, and changing the list being looped would
                // skip or repeat entries.
                List<MessageContent> list = new List<MessageContent>();
                list.AddRange(GC.listWaitMessage);
                for (int i = 0; i < list.Count; ++i)
                {
                    MessageContent message = list[i];
                    GC.listWaitMessage.Remove(message);

                    SetMessageBox(message.eType, message.strName, message.strMessageType);
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        // The top bar refresh is deferred to Update through this flag, and it runs before the
        // focus check so it still happens while another page has focus.
        if (bRefreshTopbar)
        {
            RefreshTopBar();
            bRefreshTopbar = false;
        }

        if (!isFocusedMain)
            return;

        // Escape opens the option menu only when this page is both the main focus and
        // UIMgr.focused.
        if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
        {
            OnClickOptionMenu();
        }

        // A click during the relic reward animation stops its coroutine, applies the UI state it
        // would have set with zero delays, and hides the relic item.
        if (bGetRelicAni && Input.GetMouseButtonDown(0))
        {
            if (crGetRelicAni != null)
            {
                StopCoroutine(crGetRelicAni);
                WaitAndSettingUIUnder(0f, 0f, 0f, 0f, true, UIActionType.eNone);
                bGetRelicAni = false;
            }
            itemGetRelic.gameObject.SetActive(false);
        }

        // Everything below runs only while in battle with the battle UI visible, and stops once
        // the main unit is dead.
        if (!GC.eDungeonUIType.Equals(UIActionType.eBattle) || !goUIBattle.activeSelf)
            return;

        if (MWUnit != null && MWUnit.isDead)
            return;

        //소환 생성
        if (nCreateHeroListIdx < listTempCreateHero.Count)
        {
            // Heroes spawn one at a time. The timer must reach fHeroCreateCycle times a random
            // factor from 0.4 to 1.6, and the factor is redrawn after each spawn. Example: a cycle
            // of 2 s with factor 1.5 waits 3 s. This method does not advance nCreateHeroListIdx.
            fTempHeroCreateTime += Time.deltaTime;
            if (fTempHeroCreateTime >= fHeroCreateCycle * fHeroCreateRandFactor)
            {
                short sHeroSID = listTempCreateHero[nCreateHeroListIdx];
                CreateHero(sHeroSID);

                fTempHeroCreateTime = 0;
                fHeroCreateRandFactor = GC.GetRandom(0.4f, 1.6f);
            }
        }

        // Mana display refresh is deferred through a flag, so several changes in one frame cause
        // one refresh.
        if (bManaChanged)
        {
            RefreshMana();
            bManaChanged = false;
        }

        // Auto attack reuses the last clicked power once per request, then clears the request.
        if (bAutoAtk)
        {
            OnActivePower(eLastClickPower, null);
            bAutoAtk = false;
        }
    }

    //체력 갱신
    public void RefreshTopMWHP()
    {
        // In battle the live unit's HP is shown, otherwise the HP saved in GC.current against the
        // computed max HP. The rate is 0 when either value is 0 or below. Example: 150 of 200
        // gives 0.75, which sets both the bar's anchorMax.x and the gauge fill to 0.75.
        fMWHPRate = 0f;
        sbMWHP = new System.Text.StringBuilder();
        if (GC.eDungeonUIType == UIActionType.eBattle && MWUnit != null)
        {
            fCurrentMWHP = MWUnit.fCurrentHP;
            fMaxMWHP = MWUnit.fFixMaxHP;
            fMWHPRate = ((MWUnit.fCurrentHP > 0 && MWUnit.fFixMaxHP > 0) ? (MWUnit.fCurrentHP / MWUnit.fFixMaxHP) : 0f);
        }
        else
        {
            fCurrentMWHP = GC.current.fMWHP;
            fMaxMWHP = GC.statMW.fCalcHP;
            fMWHPRate = ((fCurrentMWHP > 0 && fMaxMWHP > 0) ? (fCurrentMWHP / fMaxMWHP) : 0f);
        }

        // Both values go through GC.ConvertNumber, and the text shows current/max.
        sbMWHP.AppendFormat("{0}/{1}", GC.ConvertNumber(fCurrentMWHP), GC.ConvertNumber(fMaxMWHP));

        textMawangHP.text = sbMWHP.ToString();
        v2Temp.x = fMWHPRate;
        v2Temp.y = rtMawngHP.anchorMax.y;
        rtMawngHP.anchorMax = v2Temp;
        imgHpGage.fillAmount = fMWHPRate;
    }

    //상단 메시지창
    public void SetMessageBox(ItemType eType, string strName, string strMessageType)
    {
        // nextMessageBox gives a free box or null. With none free, the message waits in
        // GC.listWaitMessage; otherwise it is set up and queued to open.
        ScrollItemMessageBox item = nextMessageBox;
        MessageContent content = new MessageContent(eType, strName, strMessageType);
        if (item == null)
        {
            GC.listWaitMessage.Add(content);
        }
        else
        {
            item.Init(content, false);
            listWaitOpening.Add(item);
        }

        // Only one opening coroutine runs at a time. While it runs, new boxes are picked up by its
        // loop because it checks the count on each pass.
        if (!isPlayingMessage)
        {
            if (coOpeningMessages != null)
                StopCoroutine(coOpeningMessages);
            coOpeningMessages = StartCoroutine(this.MessageOpeningDelay());
        }
    }

    /// <summary>
    /// Opens queued boxes front first, 0.3 s apart, and clears isPlayingMessage when the queue is
    /// empty.
    /// </summary>
    IEnumerator MessageOpeningDelay()
    {
        isPlayingMessage = true;

        while (listWaitOpening.Count > 0)
        {
            listWaitOpening[0].OpenAni();
            listWaitOpening.RemoveAt(0);

            yield return new WaitForSeconds(0.3f);
        }
        isPlayingMessage = false;
    }

    public void NextWaitMessageBox()
    {
        StartCoroutine(AllMessageItem());
    }

    /// <summary>
    /// Closes visible boxes from index 3 down to 0, 0.1 s apart and 0.2 s after the last, so
    /// listMessageBox needs at least four entries. It then fills up to four boxes from
    /// GC.listWaitMessage, stopping when that list is empty or no box is free.
    /// </summary>
    IEnumerator AllMessageItem()
    {
        if (listMessageBox[3].gameObject.activeSelf)
        {
            listMessageBox[3].SimpleCloseAni();

            yield return new WaitForSeconds(0.1f);
        }
        if (listMessageBox[2].gameObject.activeSelf)
        {
            listMessageBox[2].SimpleCloseAni();

            yield return new WaitForSeconds(0.1f);
        }
        if (listMessageBox[1].gameObject.activeSelf)
        {
            listMessageBox[1].SimpleCloseAni();

            yield return new WaitForSeconds(0.1f);
        }
        if (listMessageBox[0].gameObject.activeSelf)
        {
            listMessageBox[0].SimpleCloseAni();

            yield return new WaitForSeconds(0.2f);
        }

        if (GC.listWaitMessage.Count == 0)
            yield break;
        for (int i = 0; i < 4; ++i)
        {
            if (GC.listWaitMessage.Count == 0)
                yield break;
            ScrollItemMessageBox scroll = nextMessageBox;
            if (scroll == null)
                yield break;

            scroll.Init(GC.listWaitMessage[0], true);
        }
        // Logs how many messages are still waiting.
        Debug.Log("남은 메세지 수 : " + GC.listWaitMessage.Count);
    }

    public void AllMessageBoxOff()
    {
        for (int i = 0; i < listMessageBox.Count; ++i)
        {
            listMessageBox[i].gameObject.SetActive(false);
        }
    }

    //재화 및 체력 갱신
    public void RefreshTopBar()
    {
        //보너스 스탯 갱신
        GC.RefreshGlobalBonus();

        //골드 갱신
        RefreshTopGold();

        //소울 갱신
        RefreshTopSoul();

        //체력 갱신
        CC.UnitData unitData = BData.GetUnit(GC.current.dataMW.sID);

        imgMawangSym.sprite = unitData.imgSymbol;
        textMawangName.text = BData.GetStrings(unitData.strName);
        // Resizes the name rect to the text's preferred width so the name is neither clipped nor
        // padded.
        textMawangName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textMawangName.preferredWidth);
        RefreshTopMWHP();

        // Quests whose completed step count has reached the length of listMax are skipped. Others
        // are completed once their progress reaches 1 (100 percent).
        for (int i = 0; i < listQuest.Count; ++i)
        {
            int player_step = GC.GetPlayerQuestCompleteStep(listQuest[i].eType);
            if (player_step >= listQuest[i].listMax.Count) continue;

            float percent = GC.CheckQuest(listQuest[i]);
            if (percent >= 1f)
            {
                GC.CompleteQuest(listQuest[i]);
            }
        }
    }

    public void RefreshTopGold()
    {
        textGoldText.text = GC.ConvertNumber(GC.nRefGold);
    }
    public void RefreshTopSoul()
    {
        // Shows the current soul and the dungeon maximum as current/max.
        textSoulText.text = GC.ConvertNumber(GC.uRefSoul) + "/" + GC.ConvertNumber(GC.nDungeonMaxSoul);
    }

    //소환 배치
    public void RefreshBatchMonster()
    {
        // First pass enforces room capacity. In each usable area, the first nBatchMonster monsters
        // assigned there, in list order, keep it, and the rest get uBattleArea 0, meaning
        // unplaced. Example: capacity 2 with three monsters assigned means the third becomes
        // unplaced.
        listAreaData.Clear();
        listAreaData.AddRange(GC.current.dictAreaBlueprint.Values);

        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
        int nBatchCnt = 0;
        for (int i = 0; i < listAreaData.Count; ++i)
        {
            if (!listAreaData[i].isUsable) continue;

            // Room monster lists are emptied before units are recreated, so the lists hold no
            // stale units.
            if (!listAreaData[i].eRoomID.Equals(RoomKey.eNone))
                dictArea[listAreaData[i].uID].scRoom.listMonster.Clear();

            nBatchCnt = BData.GetRoom(listAreaData[i].eRoomID).nBatchMonster;
            for (int j = 0; j < listMonster.Count; ++j)
            {
                if (listMonster[j].uBattleArea != listAreaData[i].uID) continue;
                if (nBatchCnt > 0)
                {
                    --nBatchCnt;
                    continue;
                }

                listMonster[j].uBattleArea = 0;
            }
        }

        // All existing units are hidden and the unit lists cleared, because every unit is rebuilt
        // from the player data below.
        for (int i = 0; i < listAllUnit.Count; ++i)
        {
            listAllUnit[i].gameObject.SetActive(false);
        }

        listAllUnit.Clear();
        listAllMonster.Clear();
        listAllHero.Clear();

        // The main unit is rebuilt in MWRoom each time, and its stats and buffs are refreshed
        // after it is created.
        if (MWUnit != null)
        {
            MWUnit.gameObject.SetActive(false);
            MWRoom.listMonster.Clear();
        }

        MWUnit = MWRoom.CreateMonster(GC.current.dataMW);
        MWUnit.RefreshStat();
        RefreshMWBuff();

        int nBatchMonsterCnt = 0;
        // monster
        GC.nBatchFallenHeroCount = 0;
        // Second pass creates each placed monster, but only in fight rooms. Fallen heroes are
        // counted before that room check, so they count even when their room is not a fight room.
        for (int i = 0; i < listMonster.Count; ++i)
        {
            if (listMonster[i].uBattleArea == 0) continue;

            if (BData.GetUnit(listMonster[i].sID).eUnitType == UnitType.eHeroFallen)
                GC.nBatchFallenHeroCount++;

            Area scArea = dictArea[listMonster[i].uBattleArea];
            if (scArea.scRoom == null || !scArea.scRoom.eType.Equals(RoomType.eFight))
                continue;

            Unit scMonster = scArea.scRoom.CreateMonster(listMonster[i]);
            SetHeroUpgradeCard(scMonster);
            ++nBatchMonsterCnt;

            // Grade checks are cumulative. Example: a grade 3 monster fails both the least-grade-2
            // and least-grade-3 survival quests, but not those for grades 4 and 5.
            if (listMonster[i].byGrade > 1)
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster2);
            if (listMonster[i].byGrade > 2)
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster3);
            if (listMonster[i].byGrade > 3)
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster4);
            if (listMonster[i].byGrade > 4)
                GC.SetQuestFail(QuestType.eSurvivalLeastGradeMonster5);
        }

        // buff
        List<Area> listArea = new List<Area>(dictArea.Values);
        List<Unit> listAdjacent = new List<Unit>();
        for (int i = 0; i < listArea.Count; ++i)
        {
            if (listArea[i].scRoom == null)
                continue;

            // Rooms of these kinds give the units adjacent to their area a buff whose amount is
            // the room's fValue1 rounded to an integer; the two shield rooms share the same buff.
            switch (listArea[i].scRoom.eRoom)
            {
                case RoomKey.eDarkVeil:
                    listAdjacent = GetAdjacentUnit(listArea[i].uAreaUID);
                    for (int j = 0; j < listAdjacent.Count; ++j)
                        listAdjacent[j].AddBuff(BuffKey.eBlock, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
                    break;
                case RoomKey.eTreeofLife:
                    listAdjacent = GetAdjacentUnit(listArea[i].uAreaUID);
                    for (int j = 0; j < listAdjacent.Count; ++j)
                        listAdjacent[j].AddBuff(BuffKey.eAbsorb, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
                    break;
                case RoomKey.eSteelShield:
                case RoomKey.eIronWall:
                    listAdjacent = GetAdjacentUnit(listArea[i].uAreaUID);
                    for (int j = 0; j < listAdjacent.Count; ++j)
                        listAdjacent[j].AddBuff(BuffKey.eShield, Mathf.RoundToInt(listArea[i].scRoom.fValue1));
                    break;
            }
        }

        bool bNatureSeed;
        bool bDarkSeed;
        bool bFireElemental;
        bool bWaterElemental;
        bool bNatureElemental;
        bool bLightElemental;
        bool bDarkElemental;
        int nFallenImmune;
        // Each monster with one of these skills affects every monster in listAllMonster, itself
        // included, so the cost grows with the square of the count. Elemental skills replace one
        // buff with another, and eFallenEmperor's value grants equal immune and shield amounts.
        for (int i = 0; i < listAllMonster.Count; ++i)
        {
            bNatureSeed = listAllMonster[i].CheckSkill(SkillKey.eNatureSeed);
            bDarkSeed = listAllMonster[i].CheckSkill(SkillKey.eDarkSeed);
            bFireElemental = listAllMonster[i].CheckSkill(SkillKey.eFireGreatElemental);
            bWaterElemental = listAllMonster[i].CheckSkill(SkillKey.eWaterGreatElemental);
            bNatureElemental = listAllMonster[i].CheckSkill(SkillKey.eNatureGreatElemental);
            bLightElemental = listAllMonster[i].CheckSkill(SkillKey.eLightGreatElemental);
            bDarkElemental = listAllMonster[i].CheckSkill(SkillKey.eDarkGreatElemental);
            nFallenImmune = listAllMonster[i].GetSkillValue01ToInt(SkillKey.eFallenEmperor);

            if (!(bNatureSeed || bDarkSeed || bFireElemental || bWaterElemental || bNatureElemental || bLightElemental || bDarkElemental || nFallenImmune > 0))
                continue;

            for (int j = 0; j < listAllMonster.Count; ++j)
            {
                if (bNatureSeed)
                    listAllMonster[j].AddBuff(SkillKey.eNatureSeed, listAllMonster[i]);
                if (bDarkSeed)
                    listAllMonster[j].AddBuff(SkillKey.eDarkSeed, listAllMonster[i]);
                if (bFireElemental)
                    listAllMonster[j].AddReplaceBuff(BuffKey.eBurn, BuffKey.eRage);
                if (bWaterElemental)
                    listAllMonster[j].AddReplaceBuff(BuffKey.eSlow, BuffKey.eHate);
                if (bNatureElemental)
                    listAllMonster[j].AddReplaceBuff(BuffKey.ePoison, BuffKey.eRegen);
                if (bLightElemental)
                    listAllMonster[j].AddReplaceBuff(BuffKey.eShock, BuffKey.eRage);
                if (bDarkElemental)
                    listAllMonster[j].AddReplaceBuff(BuffKey.eFear, BuffKey.eHate);
                if (nFallenImmune > 0)
                {
                    listAllMonster[j].AddBuff(BuffKey.eImmune, nFallenImmune);
                    listAllMonster[j].AddBuff(BuffKey.eShield, nFallenImmune);
                }
            }
        }

        // The log keeps only the highest number of placed monsters seen.
        if (GC.GetLog(LogKey.eBatchMonsterCnt) < nBatchMonsterCnt)
            GC.SetLog(LogKey.eBatchMonsterCnt, nBatchMonsterCnt);

        GC.RefreshHaveUnit();
        GC.CompleteQuest(QuestType.eMonsterBatch);

        // The top bar refresh waits for the next Update.
        bRefreshTopbar = true;
    }

    //전투
    private void SetBattle()
    {
        dictPowerDesc.Clear();

        GC.fHighestDmg = 0f;

        fHeroKillScore = 0f;
        fEliteKillScore = 0f;
        fBossKillScore = 0f;

        listSaveMonster.Clear();
        listSaveMonster.AddRange(GC.GetPlayerMonsterList(false));

        // Base gold is drawn from a range that grows with the boss battle count b: 14+b to 25+5b.
        // Example: b=2 gives 16 to 35. Boss battles add the victory gold, then the total is scaled
        // by fGoldBonus and truncated to int.
        nBattleGold = GC.GetRandom(14 + GC.nBossBattle, 25 + 5 * GC.nBossBattle);

        if (GC.nBossBattleVictoryGold > 0 && eBattleKind == TaskKey.eBossBattle)
            nBattleGold += GC.nBossBattleVictoryGold;

        nBattleGold = (int)(nBattleGold * GC.fGoldBonus);

        listTempCreateHero.Clear();

        List<UnitData> listUnits = new List<UnitData>();
        BossBattleData scBossData = null;
        bool bBossBattle = (eBattleKind == TaskKey.eBossBattle);

        UnitData scBoss = null;
        // In a boss battle the boss takes one notoriety point and is first in the spawn list; at
        // difficulty 15 and above a second copy is added. Boss minions form the pool for the
        // random spawns below.
        if (bBossBattle)
        {
            scBossData = BData.GetBossBattleData(GC.nBossBattle);
            scBoss = BData.GetUnit(scBossData.sBossID);

            --nTempNotoriety;
            listTempCreateHero.Add(scBoss.sID);

            //하드 이후 몹이 하나 더 생김
            if (GC.CheckDifficult(15))
                if (scBoss != null)
                    listTempCreateHero.Add(scBoss.sID);

            List<UnitData> listMinions = new List<UnitData>();
            for (int i = 0; i < scBossData.listMinionSID.Count; ++i)
            {
                listMinions.Add(BData.GetUnit(scBossData.listMinionSID[i]));
            }

            listUnits.AddRange(listMinions);
        }
        else
        {
            listUnits.AddRange(BData.GetHeroByGrade(eBattleKind));
        }

        fHeroBonus = 1f;
        // With this relic a fixed unit ID is added to the spawn list.
        if (GC.CheckRelic(RelicKey.eDragonHunterMark))
            listTempCreateHero.Add((short)10023);

        // Each remaining notoriety point adds a random unit from the pool until nMaxHeroCreate is
        // reached; each point beyond that adds 0.01 to fHeroBonus. Example: a cap of 10 with the
        // list empty and 12 points adds 10 units and gives a bonus of 1.02.
        while (nTempNotoriety > 0)
        {
            if (listTempCreateHero.Count < nMaxHeroCreate)
            {
                UnitData unit = listUnits[GC.GetRandom(0, listUnits.Count)];
                listTempCreateHero.Add(unit.sID);
            }
            else
                fHeroBonus += 0.01f;
            --nTempNotoriety;
        }

        // Hero HP grows with difficulty, day and boss count. Example: day 10, difficulty 0, boss 0
        // gives (30 + 26 × (1 + 0.08 + 0.35)) × bonus = 67.18 × bonus.
        GC.fHeroHealth = (30 + (GC.nDifficult / 2) + (26 + (GC.nDifficult / 2)) * ((GC.nRefDay * 0.1f) + (GC.nRefDay * GC.nRefDay * 0.0008f) + ((GC.nBossBattle + 1) * (GC.nBossBattle + 1) * 0.35f))) * fHeroBonus;
        // Same example for attack: (6 + 0 + 1 + 1 × 2 × 0.35) × bonus = 7.7 × bonus.
        GC.fHeroAttack = (6 + GC.nBossBattle * 2 + (GC.nRefDay * 0.1f) + ((GC.nBossBattle + 1) * (GC.nBossBattle + 2) * 0.35f)) * fHeroBonus;
        // Speed is log base 20000 of (100 + day) squared. On day 10 that is log of 12100, about
        // 0.949, and it passes 1 after day 41.
        GC.fHeroSpeed = Mathf.Log((float)(((100 + GC.nRefDay) * (100 + GC.nRefDay))), 20000f);

        // In a boss battle index 0 holds the boss; otherwise a random index from 2 upward is
        // chosen.
        nBossIndex = (bBossBattle ? 0 : GC.GetRandom(2, listTempCreateHero.Count));
        // The base spawn interval is (30 + n) × fHeroCreateEndTimePer / n for n queued heroes.
        // Example: n = 10 gives 4 × fHeroCreateEndTimePer. The eBigDimensionDoor relic shortens it
        // and the eSmallDimensionDoor relic lengthens it.
        fHeroCreateCycle = (30 + listTempCreateHero.Count) * fHeroCreateEndTimePer / (listTempCreateHero.Count);
        fHeroCreateCycle *= 1f - GC.GetRelicValue01(RelicKey.eBigDimensionDoor);
        fHeroCreateCycle *= 1f + GC.GetRelicValue01(RelicKey.eSmallDimensionDoor);

        bEnterWorldTreeSeed = false;
    }
}
