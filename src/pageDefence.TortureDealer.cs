/*
 * Drives several panels of the pageDefence UI: a free-pick list of monsters, rooms and equipment,
 * the sort-type buttons, the task minimap, the battle relic reward, a three-step torture setup and
 * the dark-dealer store. Most flows follow one pattern: a selection handler writes into a shared
 * field (itemSelectFreeItem, dataTempTorture, itemSelectDarkDealerItem or
 * listSelectDarkDealerItem), then a refresh or Init method hides the pooled cards and rebuilds
 * them from that state. The torture steps are kept in nTortureProcessIdx, from 0 to 2, and
 * InitTorture redraws the panel for the current step. The current sort choices live in
 * eFreeSelectSortType and the mgrSort* managers, so a sort method advances the order and then
 * calls the matching refresh.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CC;

public partial class pageDefence : UIMgr
{
    #region FreeSelect
    /// <summary>
    /// Rebuilds the free-pick list for one kind. For each kind it merges the logged ids with the
    /// unlocked ids, sorts them by eFreeSelectSortType in descending order, filters them, and
    /// initialises one card per id that is kept.
    /// </summary>
    public void RefreshFreeSelectItemList(DicKinds eType)
    {
        // Hides every card in listFreeSelectItem before the rebuild, so cards left over from an
        // earlier kind or sort are not shown.
        for (int i = 0; i < listFreeSelectItem.Count; i++)
        {
            listFreeSelectItem[i].gameObject.SetActive(false);
        }

        // The label is set from the current sort type on every refresh, so it stays in step after
        // SortFreeSelectItem changes the type.
        SettingSortText(textFreeSelectSortType, eFreeSelectSortType);
        switch (eType)
        {
            case DicKinds.eMonster:
                // Starts from a copy of GC.current.listLogUnit. Unlocked ids are appended only
                // when missing, so an id found in both sources appears once.
                List<short> listMonster = new List<short>();
                listMonster.AddRange(GC.current.listLogUnit);
                for (int i = 0; i < BData.listUnlockMonster.Count; i++)
                {
                    if (!listMonster.Contains(BData.listUnlockMonster[i].sID))
                    {
                        listMonster.Add(BData.listUnlockMonster[i].sID);
                    }
                }

                // Larger values come first, because the comparer returns 1 when x is smaller. For
                // example, an ATK of 50 sorts before an ATK of 30. A sort type not covered here
                // leaves both values at 0, so every pair compares equal.
                listMonster.Sort((x, y) =>
                {
                    UnitData uX = BData.GetUnit(x);
                    UnitData uY = BData.GetUnit(y);
                    float fX = 0.0f, fY = 0.0f;
                    if (eFreeSelectSortType == SortType.eAtk) { fX = uX.fATKBase; fY = uY.fATKBase; }
                    else if (eFreeSelectSortType == SortType.eHP) { fX = uX.fHPBase; fY = uY.fHPBase; }
                    else if (eFreeSelectSortType == SortType.eDef) { fX = uX.fDEFBase; fY = uY.fDEFBase; }
                    else if (eFreeSelectSortType == SortType.eGrade) { fX = uX.byGrade; fY = uY.byGrade; }

                    if (fX < fY) { return 1; }
                    else if (fY < fX) { return -1; }
                    return 0;
                });

                for (int i = 0; i < listMonster.Count; i++)
                {
                    UnitData data = BData.GetUnit(listMonster[i]);
                    // These filters run after sorting. They drop units that have recipes, are
                    // eHeroFallen, are event units, or have the id 21 itself, so those never get a
                    // card.
                    if (data.listRecipe.Count > 0) { continue; }
                    if (data.eUnitType == UnitType.eHeroFallen) { continue; }
                    if (data.bEvent) { continue; }
                    if (data.sID == 21) { continue; }
                    nextFreeSelectItem.InitMonster(eType, data);
                }
                break;
            case DicKinds.eRoom:
                List<RoomKey> listRoom = new List<RoomKey>();
                listRoom.AddRange(GC.current.listLogRoom);
                for (int i = 0; i < BData.listUnlockRoom.Count; i++)
                {
                    if (!listRoom.Contains(BData.listUnlockRoom[i].eRoomKey))
                    {
                        listRoom.Add(BData.listUnlockRoom[i].eRoomKey);
                    }
                }

                // Rooms sort only by grade. For any other sort type both values stay 0 and every
                // pair compares equal.
                listRoom.Sort((x, y) =>
                {
                    RoomData rX = BData.GetRoom(x);
                    RoomData rY = BData.GetRoom(y);
                    float fX = 0.0f, fY = 0.0f;
                    if (eFreeSelectSortType == SortType.eGrade) { fX = rX.byGrade; fY = rY.byGrade; }
                    if (fX < fY) { return 1; }
                    else if (fY < fX) { return -1; }
                    return 0;
                });

                for (int i = 0; i < listRoom.Count; i++)
                {
                    RoomData data = BData.GetRoom(listRoom[i]);
                    // eNone, eGate and shrine-type rooms are never offered. Rooms with recipes,
                    // altar or prison rooms and event rooms are skipped on the following lines.
                    if (listRoom[i] == RoomKey.eNone || listRoom[i] == RoomKey.eGate || BData.GetRoom(listRoom[i]).eRoomType == RoomType.eShrine) { continue; }
                    if (data.listRecipe.Count > 0) { continue; }
                    if (data.bAlter || data.bPrison) { continue; }
                    if (data.bEvent) { continue; }
                    nextFreeSelectItem.InitRoom(eType, data);
                }
                break;
            case DicKinds.eEquipment:
                List<short> listEquip = new List<short>();
                listEquip.AddRange(GC.current.listLogEquipment);
                for (int i = 0; i < BData.listUnlockEquipment.Count; i++)
                {
                    if (!listEquip.Contains(BData.listUnlockEquipment[i].sID))
                    {
                        listEquip.Add(BData.listUnlockEquipment[i].sID);
                    }
                }

                // Rare unlocked equipment is merged into the same deduplicated id list as the
                // normal unlocked equipment.
                for (int i = 0; i < BData.listUnlockRareEquip.Count; i++)
                {
                    if (!listEquip.Contains(BData.listUnlockRareEquip[i].sID))
                    {
                        listEquip.Add(BData.listUnlockRareEquip[i].sID);
                    }
                }

                // Compares integer stats in the same descending way as the monster sort. Equipment
                // gets no filtering after the sort, so every merged id gets a card.
                listEquip.Sort((x, y) =>
                {
                    EquipmentData dataX = BData.GetEquipment(x);
                    EquipmentData dataY = BData.GetEquipment(y);
                    int nX = 0, nY = 0;
                    if (eFreeSelectSortType == SortType.eAtk) { nX = dataX.nAttack; nY = dataY.nAttack; }
                    else if (eFreeSelectSortType == SortType.eHP) { nX = dataX.nHP; nY = dataY.nHP; }
                    else if (eFreeSelectSortType == SortType.eDef) { nX = dataX.nDefence; nY = dataY.nDefence; }
                    else if (eFreeSelectSortType == SortType.eGrade) { nX = dataX.byGrade; nY = dataY.byGrade; }

                    if (nX < nY) { return 1; }
                    else if (nY < nX) { return -1; }
                    return 0;
                });

                for (int i = 0; i < listEquip.Count; i++)
                {
                    nextFreeSelectItem.InitEquipment(eType, BData.GetEquipment(listEquip[i]));
                }
                break;
        }
    }

    /// <summary>
    /// Opens the detail card for a clicked list item at a scale of 0.95, using the init method that
    /// matches the item's kind. It also remembers the item so that GetFreeSelectItem knows what to
    /// grant.
    /// </summary>
    public void OnFreeSelectItemDetail(DicItem item)
    {
        goFreeSelectDetail.SetActive(true);
        itemFreeSelectDetail.btnCard.enabled = true; itemFreeSelectDetail.isClick = true;
        switch (item.DicKind)
        {
            case DicKinds.eMonster: itemFreeSelectDetail.InitUnitCardForDic(item.unitData, 0.95f); break;
            case DicKinds.eRoom: itemFreeSelectDetail.InitRoomCardForDic(item.roomData.eRoomKey, 0.95f); break;
            case DicKinds.eEquipment: itemFreeSelectDetail.InitEquipmentCardForDic(item.equipmentData, 0.95f); break;
        }

        // A tooltip is attached only when the detail card produced a non-empty tooltip string.
        if (itemFreeSelectDetail.strTooltip.Length > 0)
        {
            GC.SetTooltip(itemFreeSelectDetail.strTooltip, itemFreeSelectDetail.rtTransform, rtTopBoard, false);
        }

        itemSelectFreeItem = item;
    }

    /// <summary>
    /// Clearing the selection here means a later GetFreeSelectItem call finds null and only hides
    /// the panel.
    /// </summary>
    public void OnFreeSelectItemDetailClose()
    {
        itemSelectFreeItem = null;
        goFreeSelectDetail.SetActive(false);
    }

    /// <summary>
    /// Grants the remembered free pick and moves to the UI that fits its kind. With nothing
    /// selected it only closes the detail panel.
    /// </summary>
    public void GetFreeSelectItem()
    {
        if (itemSelectFreeItem == null)
        {
            goFreeSelectDetail.SetActive(false);
            return;
        }

        switch (itemSelectFreeItem.DicKind)
        {
            // The monster is built from its sID through GC.GetNewPlayerMonsterData, passed to
            // GC.CreateNewPlayerMonster, and the UI then switches to eMonsterSet.
            case DicKinds.eMonster: GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(itemSelectFreeItem.unitData.sID)); SettingUI(UIActionType.eMonsterSet, true); break;
            // The room is added to GC.listDungeonSetData, and the UI then switches to eDungeonSet.
            case DicKinds.eRoom: GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(itemSelectFreeItem.roomData.eRoomKey)); PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward"); SettingUI(UIActionType.eDungeonSet, true); break;
            case DicKinds.eEquipment:
                // The new equipment is held in GC.dataTempEquipment instead of being placed at
                // once. The compare list is opened with eMonEquipmentSet as the follow-up command.
                GC.dataTempEquipment = GC.GetNewPlayerEquipmentData(itemSelectFreeItem.equipmentData.sID);
                SettingUI(UIActionType.eCompareAndList, true);
                InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet);
                SetTopDesc(true, BData.GetStrings("UI0157"));
                PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                break;
        }
    }
    #endregion

    #region Common
    /// <summary>
    /// Moves eFreeSelectSortType on to the next type allowed for the current kind, wrapping at the
    /// end. For monsters the order is HP, Atk, Def, Grade, so Def (index 2) becomes Grade and Grade
    /// (index 3) wraps to HP.
    /// </summary>
    public void SortFreeSelectItem()
    {
        if (eFreeSelectKind == DicKinds.eNone) { return; }
        List<SortType> listType = new List<SortType>();
        if (eFreeSelectKind == DicKinds.eMonster)
        {
            listType.Add(SortType.eHP); listType.Add(SortType.eAtk); listType.Add(SortType.eDef); listType.Add(SortType.eGrade);
        }
        else if (eFreeSelectKind == DicKinds.eRoom)
        {
            // Rooms allow only Grade, so a step goes from index 0 to 1, wraps back to 0, and the
            // list is still rebuilt.
            listType.Add(SortType.eGrade);
        }
        else if (eFreeSelectKind == DicKinds.eEquipment)
        {
            listType.Add(SortType.eHP); listType.Add(SortType.eAtk); listType.Add(SortType.eDef); listType.Add(SortType.eGrade);
        }

        // When the current type is not allowed for this kind, for example eLv, nothing changes and
        // no refresh happens.
        if (listType.Contains(eFreeSelectSortType))
        {
            int nIdx = listType.IndexOf(eFreeSelectSortType);
            nIdx++;
            if (nIdx >= listType.Count) { nIdx = 0; }
            eFreeSelectSortType = listType[nIdx];
            RefreshFreeSelectItemList(eFreeSelectKind);
        }
    }

    /// <summary>
    /// Both sale sorts advance their own SortMgr and then rebuild the matching sale list, so the
    /// new order shows at once.
    /// </summary>
    public void SortMonsterSale()
    {
        mgrSortMonsterSale.Next();
        InitMonsterSale();
    }

    public void SortEquipmentSale()
    {
        mgrSortEquipmentSale.Next();
        InitEquipmentSale();
    }

    /// <summary>
    /// Maps a sort type to its localized label through BData.GetStrings.
    /// </summary>
    public void SettingSortText(Text text, SortType eType)
    {
        switch (eType)
        {
            case SortType.eAtk: text.text = BData.GetStrings("UI0150"); break;
            case SortType.eHP: text.text = BData.GetStrings("UI0149"); break;
            case SortType.eDef: text.text = BData.GetStrings("UI0151"); break;
            case SortType.eLv: text.text = BData.GetStrings("UI0173"); break;
            case SortType.eGet: text.text = BData.GetStrings("UI0174"); break;
            case SortType.eGrade: text.text = BData.GetStrings("UI0175"); break;
            default: text.text = BData.GetStrings("UI0149"); break;//잘못된 케이스 체력순 정렬로 출력
        }
    }

    /// <summary>
    /// Lays out the task-tree minimap and scrolls it so the current task row is in view. Every
    /// minimap image is hidden first, and then one item is initialised per non-boss cell.
    /// </summary>
    public void SettingActionMiniMap()
    {
        for (int i = 0; i < listMiniMapImg.Count; i++)
        {
            listMiniMapImg[i].gameObject.SetActive(false);
        }

        int nX = GC.current.eTaskTree.GetLength(0);
        int nY = GC.current.eTaskTree.GetLength(1);
        // The height spans nY - 1 rows of cell plus spacing, because one row is left out. For
        // example, with a cell of 100, spacing of 20 and nY = 5, the result is 120 * 4 = 480.
        float fContentHeight = glgMiniMapScroll.cellSize.y * (nY - 1) + glgMiniMapScroll.spacing.y * (nY - 1);
        int nNowY = GC.nNowTaskTreeY;
        int nNowX = GC.nNowTaskTreeX;

        // Cells are visited from the last row and column back to index 0, so the order of the Init
        // calls runs in reverse grid order.
        for (int y = nY - 1; y >= 0; y--)
        {
            for (int x = nX - 1; x >= 0; x--)
            {
                // The first Init flag is true only in the eUnknownFate challenge for rows more
                // than one above the current row. The second flag marks the current cell. The
                // third flag is true for rows at or below the current row.
                TaskKey eKey = GC.GetTaskCard(x, y);
                if (eKey == CC.TaskKey.eBossBattle) { continue; }

                //미니맵에는 위에 보스를 제외한 나머지 맵을 띄운다.
                nextMiniMapItem.Init(eKey, GC.current.eChallengeBatteKey == CC.ChallengeBattleKey.eUnknownFate && y > nNowY + 1, x == nNowX && y == nNowY, y < nNowY + 1);
            }
        }

        //창 크기 조절
        rtMiniMapContent.sizeDelta = new Vector2(rtMiniMapContent.sizeDelta.x, 200.0f + fContentHeight);

        //위치 조절
        float fViewportHeight = srMiniMap.viewport.rect.height;
        // With a cell of 100, spacing of 20 and nNowY = 2, fNowPos is 200 + 20 = 220.
        float fNowPos = glgMiniMapScroll.cellSize.y * nNowY + glgMiniMapScroll.spacing.y * (nNowY - 1);
        // The row offset is divided by the scrollable range, which is content height minus
        // viewport height. Continuing the example with a viewport of 300: 220 / (480 + 200 - 300)
        // ≈ 0.58.
        miniMapPos = fNowPos / (fContentHeight + 200.0f - fViewportHeight);
        srMiniMap.verticalNormalizedPosition = miniMapPos;
    }
    #endregion

    #region TaskCleared
    /// <summary>
    /// Remembers which reward relic was chosen and shows a confirm card for it.
    /// GetBattleRewardRelic acts on this stored key.
    /// </summary>
    public void SelectBattleRewardRelic(RelicKey eKey)
    {
        eSelectBattleResultRelicKey = eKey;
        itemBattleResultDecideCard.InitRelicCard(CardCmd.eRelicDetail, eKey, true);
        goBattleResultDecide.SetActive(true);
    }

    /// <summary>
    /// On accept it grants the stored relic and opens the card selector if GC.listCardSelector has
    /// entries. On give-up it removes eRelicOne from GC.listBattleReward. The confirm panel closes
    /// either way.
    /// </summary>
    public void GetBattleRewardRelic(bool bGiveUp = false)
    {
        if (!bGiveUp)
        {
            this.GetRelic(eSelectBattleResultRelicKey);
            if (GC.listCardSelector.Count > 0) { SettingUI(UIActionType.eCardSelector, true); }
        }
        else
        {
            GC.listBattleReward.Remove(ItemType.eRelicOne);
        }

        goBattleResultDecide.SetActive(false);
    }

    public void ShowBattleInfo()
    {
        AddPage("PopupBattleInfo");
    }
    #endregion

    #region Torture
    /// <summary>
    /// Reuses the monster list panel to show the prisoners that are held. It retitles the panel,
    /// hides its sort control, and resets the scroll to the start before it fills one card per
    /// prisoner.
    /// </summary>
    public void InitPrisonerList()
    {
        textMonsterTitle.text = BData.GetStrings("ui_have_prisoner");
        // The title backing is sized from the text width. For example, a preferred width of 100
        // gives (100 + 70) * 1.3 = 221.
        imgMonsterTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (textMonsterTitle.preferredWidth + 70.0f) * 1.3f);
        goPlayerMonsterListSort.gameObject.SetActive(false);
        RectTransform rt = (RectTransform)ScrollRectMonsterLists.transform;
        rt.offsetMin = new Vector2(0.0f, rt.offsetMin.y);

        MWMonsterLists.gameObject.SetActive(false);
        for (int i = 0; i < listMonsterLists.Count; i++)
        {
            listMonsterLists[i].gameObject.SetActive(false);
        }
        ScrollRectMonsterLists.horizontalNormalizedPosition = 0.0f;

        List<PlayerPrisonerData> listData = GC.GetPlayerPrisonerList();
        for (int i = 0; i < listData.Count; i++)
        {
            ScrollItemCard item = GetMonsterListItem();
            // Each card passes the prisoner's isTorture flag, so prisoners already being tortured
            // can be shown differently.
            item.InitPrisonerCard(CardCmd.ePlayerPrisonerView, listData[i].sID, listData[i].uID, 1.0f, listData[i].isTorture);
        }

        PlaySoundOneShot("DropScroll02");
    }

    /// <summary>
    /// Redraws the torture panel for the current step: 0 picks the prisoner, 1 the tool and 2 the
    /// torturer. It reads dataTempTorture without a null check, so the field must be set first. The
    /// Select* methods create it when it is missing.
    /// </summary>
    public void InitTorture()
    {
        for (int i = 0; i < listTortureMaterialCard.Count; i++)
        {
            listTortureMaterialCard[i].gameObject.SetActive(false);
        }
        mgrSortTorture.gameObject.SetActive(false);

        // Next is offered on steps 0 and 1, and Start only on the last step.
        goNextTorture.SetActive(nTortureProcessIdx == 0 || nTortureProcessIdx == 1);
        goStartTorture.SetActive(nTortureProcessIdx == 2);
        // The day count shows "???" until a tool is chosen. Otherwise it shows GC.GetTortureTerm
        // for the tool and monster, formatted with thousands separators.
        textTortureExpectDay.text = "D-\n" + (dataTempTorture.eTortureKey == TortureToolKey.eNone ? "???" : GC.GetTortureTerm(dataTempTorture.eTortureKey, dataTempTorture.uTortureMonsterID).ToString("N0"));

        // Each of the three slots shows the chosen entity's icon, or a placeholder sprite while
        // its id or key is still unset.
        if (dataTempTorture.uPrisonerID != 0) { imgTorturePrisoner.sprite = BData.GetUnit(GC.GetPlayerPrisoner(dataTempTorture.uPrisonerID).sID).imgIcon; }
        else { imgTorturePrisoner.sprite = ResourceMgr.GetEtcSprite("slot_h"); }
        if (dataTempTorture.eTortureKey != TortureToolKey.eNone) { imgTortureTool.sprite = BData.GetTortureToolData(dataTempTorture.eTortureKey).icon; }
        else { imgTortureTool.sprite = ResourceMgr.GetEtcSprite("slot_t"); }
        if (dataTempTorture.uTortureMonsterID != 0) { imgTorturer.sprite = BData.GetUnit(GC.GetPlayerMonster(dataTempTorture.uTortureMonsterID).sID).imgIcon; }
        else { imgTorturer.sprite = ResourceMgr.GetEtcSprite("slot_m"); }

        imgTortureDefMental.fillAmount = 0.0f;

        if (nTortureProcessIdx == 0)
        {
            // The prisoner sort types are copied into a new list before Init, so mgrSortTorture
            // gets its own list.
            List<SortMgr.SortType> listType = new List<SortMgr.SortType>(); listType.AddRange(mgrSortTorture.listPrisonerSrotStan);
            mgrSortTorture.Init(listType, SortMgr.SortType.eNone, "TorturePrisoner");
            mgrSortTorture.gameObject.SetActive(true);
            RefreshTorturePrisonerList();
        }
        else if (nTortureProcessIdx == 1)
        {
            List<TortureToolKey> listTortureToolKey = new List<TortureToolKey>();
            listTortureToolKey.AddRange(BData.listBasicTortureTool);
            listTortureToolKey.AddRange(GC.current.listUnlockTortureTool);

            // Offers the basic tools plus the unlocked tools, skipping any tool found in
            // GC.current.listUseTortureTool. The card for the tool already chosen is marked
            // clicked.
            for (int i = 0; i < listTortureToolKey.Count; i++)
            {
                if (GC.current.listUseTortureTool.Contains(listTortureToolKey[i])) { continue; }
                TortureToolData data = BData.GetTortureToolData(listTortureToolKey[i]);
                ScrollItemCard item = itemTortureMaterial;
                item.InitSimpleCard(CardCmd.eMaterialTortureTool, data.strName, BData.GetStrings("ui_torturetool"), data.strDesc, data.icon, GC.vComposeCardSize, 0.8f, listTortureToolKey[i]);
                item.isClick = dataTempTorture.eTortureKey == listTortureToolKey[i];
            }
        }
        else if (nTortureProcessIdx == 2)
        {
            List<SortMgr.SortType> listType = new List<SortMgr.SortType>(); listType.AddRange(mgrSortTorture.listMonsterSortStan);
            // The monster step adds eNonBatch to the standard monster sort types.
            listType.Add(SortMgr.SortType.eNonBatch);
            mgrSortTorture.Init(listType, SortMgr.SortType.eNone, "TortureMonster");
            mgrSortTorture.gameObject.SetActive(true);
            RefreshTortureMonsterList();
        }

        RefreshTortureExpectMental(dataTempTorture);
    }

    /// <summary>
    /// Advances the shared torture sort and refreshes only the list for the current step. Step 1
    /// has no sorted list, so only the sort manager advances there.
    /// </summary>
    public void SortTortureMonsterList()
    {
        mgrSortTorture.Next();
        if (nTortureProcessIdx == 0)
        {
            RefreshTorturePrisonerList();
        }
        else if (nTortureProcessIdx == 2)
        {
            RefreshTortureMonsterList();
        }
    }

    /// <summary>
    /// Lists the prisoners from GC.GetPlayerPrisonerList(true) in mgrSortTorture order, and marks
    /// the card whose uID matches the current selection.
    /// </summary>
    public void RefreshTorturePrisonerList()
    {
        for (int i = 0; i < listTortureMaterialCard.Count; i++)
        {
            if (listTortureMaterialCard[i].gameObject.activeSelf) { listTortureMaterialCard[i].gameObject.SetActive(false); }
        }

        List<PlayerPrisonerData> listData = GC.GetPlayerPrisonerList(true);
        mgrSortTorture.Sort(listData);

        for (int i = 0; i < listData.Count; i++)
        {
            ScrollItemCard item = itemTortureMaterial;
            item.InitPrisonerCard(CardCmd.eMaterialPrisoner, listData[i].sID, listData[i].uID, 0.8f, false);
            item.isClick = dataTempTorture.uPrisonerID == listData[i].uID;
        }
    }

    /// <summary>
    /// Same as the prisoner refresh, using the monster list and the uTortureMonsterID selection.
    /// </summary>
    public void RefreshTortureMonsterList()
    {
        for (int i = 0; i < listTortureMaterialCard.Count; i++)
        {
            if (listTortureMaterialCard[i].gameObject.activeSelf) { listTortureMaterialCard[i].gameObject.SetActive(false); }
        }

        List<PlayerMonsterData> listData = GC.GetPlayerMonsterList(true);
        mgrSortTorture.Sort(listData);

        for (int i = 0; i < listData.Count; i++)
        {
            ScrollItemCard item = itemTortureMaterial;
            item.InitUnitCard(CardCmd.eMaterialTortureMonster, listData[i], null, false, 0, 0, 0, 0, -1.0f, 0.8f);
            item.isClick = dataTempTorture.uTortureMonsterID == listData[i].uID;
        }
    }

    /// <summary>
    /// Going back from the first step leaves the torture flow. Any other step moves back one and
    /// redraws.
    /// </summary>
    public void BackTorture()
    {
        if (nTortureProcessIdx == 0) { ReturnToDungeonCardSelector(); return; }

        nTortureProcessIdx--;
        InitTorture();
    }

    /// <summary>
    /// Moving forward is blocked on the last step, and until the current step has a choice.
    /// </summary>
    public void NextTorture()
    {
        if (nTortureProcessIdx == 2) { return; }
        if (nTortureProcessIdx == 0 && dataTempTorture.uPrisonerID <= 0) { return; }
        if (nTortureProcessIdx == 1 && dataTempTorture.eTortureKey == TortureToolKey.eNone) { return; }

        nTortureProcessIdx++;
        InitTorture();
    }

    /// <summary>
    /// bNull clears the prisoner choice instead of setting it. Each select method redraws through
    /// InitTorture, so the mental bars and slots update at once.
    /// </summary>
    public void SelectTorturePrisoner(long uID, bool bNull = false)
    {
        if (dataTempTorture == null) { dataTempTorture = new PlayerTortureData(); }
        if (bNull)
        {
            dataTempTorture.uPrisonerID = 0;
        }
        else
        {
            dataTempTorture.uPrisonerID = uID;
        }

        InitTorture();
    }

    public void SelectTortureTool(TortureToolKey eKey, bool bNull = false)
    {
        if (dataTempTorture == null) { dataTempTorture = new PlayerTortureData(); }
        if (bNull)
        {
            dataTempTorture.eTortureKey = TortureToolKey.eNone;
        }
        else
        {
            dataTempTorture.eTortureKey = eKey;
        }

        InitTorture();
    }

    /// <summary>
    /// Fills the two mental bars and the effect icon for a planned torture. All three are reset
    /// first, so a null or partly filled plan shows nothing stale.
    /// </summary>
    public void RefreshTortureExpectMental(PlayerTortureData data)
    {
        imgTortureExpectMental.fillAmount = 0.0f;
        imgTortureDefMental.fillAmount = 0.0f;
        imgTortureExpectEffect.gameObject.SetActive(false);

        if (data == null) { return; }
        int nDmgMental = 0, nNowMental = 0, nMaxMental = 0, nEffect = -1;
        float fNowPer = 0.0f, fExpectPer = 0.0f;
        PlayerPrisonerData pData = null;
        bool bTorture = false;
        if (data.uPrisonerID > 0)
        {
            pData = GC.GetPlayerPrisoner(data.uPrisonerID);
            if (pData != null)
            {
                nNowMental = pData.nMental;
                nMaxMental = pData.nMaxMental;
                nDmgMental = pData.nDmgMental;
                // For example, mental 80 of 100 gives fNowPer = 0.8.
                fNowPer = (float)nNowMental / (float)nMaxMental;
            }
        }
       
        if (data.eTortureKey != TortureToolKey.eNone)
        {
            PlayerMonsterData mData = GC.GetPlayerMonster(data.uTortureMonsterID);
            bool bSadism = false;
            // With no torturer chosen yet, mData is null and the sadism bonus is treated as
            // absent.
            if (mData != null) { bSadism = mData.listSkill.Contains(SkillKey.eSadism); }

            if (pData != null)
            {
                nEffect = BData.GetTortureEffect(pData.sID, data.eTortureKey);
                bTorture = GC.GetExperienceTorture(pData.sID, data.eTortureKey);
                if (bTorture)
                {
                    // The expected mental subtracts the stored nDmgMental plus the new damage,
                    // scaled by (1 + bonus) and rounded. For example, 80 - (10 + RoundToInt(20 *
                    // 1.5)) = 40, which gives 0.4.
                    int nExpectMental = nNowMental - (nDmgMental + Mathf.RoundToInt(GC.GetTortureDmgValue(data.eTortureKey, nEffect, bSadism) * (1.0f + GC.GetTortureDmgBonus(data.eTortureKey))));
                    nExpectMental = nExpectMental < 0 ? 0 : nExpectMental;
                    fExpectPer = (float)nExpectMental / (float)nMaxMental;
                }
            }
        }
        
        if (data.uPrisonerID > 0 && data.eTortureKey != TortureToolKey.eNone)
        {
            // Without a prior GetExperienceTorture result there is no forecast, so the expect bar
            // shows the current mental and the effect icon uses "tl_0".
            if (!bTorture)
            {
                imgTortureExpectMental.fillAmount = fNowPer;
                imgTortureDefMental.fillAmount = 0.0f;
            }
            else
            {
                // When a forecast exists, the rear bar holds the current level and the front bar
                // drops to the expected level, so the gap shows the loss.
                imgTortureDefMental.fillAmount = fNowPer;
                imgTortureExpectMental.fillAmount = fExpectPer;
            }
            
            imgTortureExpectEffect.gameObject.SetActive(true);
            imgTortureExpectEffect.sprite = bTorture ? ResourceMgr.GetEtcSprite("tl_" + nEffect) : ResourceMgr.GetEtcSprite("tl_0");
        }
        else if (data.uPrisonerID > 0)
        {
            imgTortureExpectMental.fillAmount = fNowPer;
            imgTortureDefMental.fillAmount = 0.0f;
        }
    }

    public void SelectTortureMosnter(long uID, bool bNull = false)
    {
        if (dataTempTorture == null) { dataTempTorture = new PlayerTortureData(); }
        if (bNull)
        {
            dataTempTorture.uTortureMonsterID = 0;
        }
        else
        {
            dataTempTorture.uTortureMonsterID = uID;
        }

        InitTorture();
    }

    /// <summary>
    /// Opens the torture popup only when the prisoner, the tool and the torturer are all set, and
    /// hands it the plan in dataTempTorture.
    /// </summary>
    public void StartTorture()
    {
        if (dataTempTorture == null || dataTempTorture.uPrisonerID <= 0 || dataTempTorture.eTortureKey == TortureToolKey.eNone || dataTempTorture.uTortureMonsterID <= 0) { return; }
        PopupTorture popup = (PopupTorture)AddPage("PopupTorture");
        popup.InitStart(dataTempTorture);
    }
    #endregion //Torture

    #region DarkDealer
    /// <summary>
    /// Records which dark-dealer action is active, sets its description, and sets up the sort with
    /// monster or prisoner sort types under a key for that action. A command other than the three
    /// listed leaves the sort manager as it was.
    /// </summary>
    public void InitDarkDealer(CardCmd cardcmd)
    {
        eNowDarkDealerAction = cardcmd;

        List<SortMgr.SortType> listType = new List<SortMgr.SortType>();
        if (cardcmd == CardCmd.eMonConsciousness) { SetTopDesc(true, BData.GetStrings("ui_consciousness_action_desc")); listType.AddRange(mgrSortDarkDealer.listMonsterSortStan); mgrSortDarkDealer.Init(listType, SortMgr.SortType.eNone, "DDConsciousness"); }
        else if (cardcmd == CardCmd.ePrisonerDeca) { SetTopDesc(true, BData.GetStrings("ui_decadence_action_desc")); listType.AddRange(mgrSortDarkDealer.listPrisonerSrotStan); mgrSortDarkDealer.Init(listType, SortMgr.SortType.eNone, "DDDecadence"); }
        else if (cardcmd == CardCmd.ePrisonerSacrifice) { SetTopDesc(true, BData.GetStrings("ui_sacrifice_action_desc")); listType.AddRange(mgrSortDarkDealer.listPrisonerSrotStan); mgrSortDarkDealer.Init(listType, SortMgr.SortType.eNone, "DDSacrifice"); }

        RefreshDarkDealerItem();
    }

    public void RefreshDarkDealerItem()
    {
        // Clearing the multi-select list and disabling the confirm button on every refresh drops
        // any selection made against the old cards.
        listSelectDarkDealerItem.Clear();
        btnDarkDealerSelect.interactable = false;
        for (int i = 0; i < listDarkStoreCard.Count; i++) { listDarkStoreCard[i].gameObject.SetActive(false); }

        if (eNowDarkDealerAction == CardCmd.eMonConsciousness)
        {
            List<PlayerMonsterData> listData = new List<PlayerMonsterData>();
            // Monsters are copied into a new list before sorting. The prisoner branches sort the
            // list returned by GC.GetPlayerPrisonerList(true) directly.
            listData.AddRange(GC.GetPlayerMonsterList(true));

            mgrSortDarkDealer.Sort(listData);

            for (int i = 0; i < listData.Count; i++)
            {
                // Each card carries the price for its own unit id for the active action.
                nextDarkStoreCard.InitStoreItem(eNowDarkDealerAction, listData[i], GC.GetConsciousnessPrice(listData[i].sID));
            }
        }
        else if (eNowDarkDealerAction == CardCmd.ePrisonerDeca)
        {
            List<PlayerPrisonerData> listData = GC.GetPlayerPrisonerList(true);

            mgrSortDarkDealer.Sort(listData);

            for (int i = 0; i < listData.Count; i++)
            {
                nextDarkStoreCard.InitStoreItem(eNowDarkDealerAction, listData[i], GC.GetDecadencePrice(listData[i].sID));
            }
        }
        else if (eNowDarkDealerAction == CardCmd.ePrisonerSacrifice)
        {
            List<PlayerPrisonerData> listData = GC.GetPlayerPrisonerList(true);

            mgrSortDarkDealer.Sort(listData);

            for (int i = 0; i < listData.Count; i++)
            {
                nextDarkStoreCard.InitStoreItem(eNowDarkDealerAction, listData[i], GC.GetSacrificePrice(listData[i].sID));
            }
        }
    }

    public void SortDarkDealerItem()
    {
        mgrSortDarkDealer.Next();
        RefreshDarkDealerItem();
    }

    /// <summary>
    /// Consciousness and decadence allow a single selection: other visible cards are unclicked, and
    /// confirm is allowed only when GC.uSoul covers the price. For example, a price of 50 with 40
    /// soul keeps the button disabled. Sacrifice keeps a multi-selection instead.
    /// </summary>
    public void SelectDarkDealerItem(ScrollItemDarkStore item, bool bNull = false)
    {
        btnDarkDealerSelect.interactable = false;
        if (eNowDarkDealerAction == CardCmd.eMonConsciousness || eNowDarkDealerAction == CardCmd.ePrisonerDeca)
        {
            // Deselecting in single mode clears the choice and returns with the button still
            // disabled.
            if (bNull) 
            {
                itemSelectDarkDealerItem = null;
                return;
            }

            itemSelectDarkDealerItem = item;

            for (int i = 0; i < listDarkStoreCard.Count; i++)
            {
                if (!listDarkStoreCard[i].gameObject.activeSelf) { continue; }
                if (itemSelectDarkDealerItem != listDarkStoreCard[i]) { listDarkStoreCard[i].OnUnClick(); }
            }

            int nAmount = 0;
            if (eNowDarkDealerAction == CardCmd.eMonConsciousness) { nAmount = GC.GetConsciousnessPrice(itemSelectDarkDealerItem.dataMonster.sID); }
            else if (eNowDarkDealerAction == CardCmd.ePrisonerDeca) { nAmount = GC.GetDecadencePrice(itemSelectDarkDealerItem.dataPrisoner.sID); }
            btnDarkDealerSelect.interactable = GC.uSoul >= nAmount;
        }
        else if (eNowDarkDealerAction == CardCmd.ePrisonerSacrifice)
        {
            // Sacrifice adds or removes the card, and confirm is allowed while at least one card
            // is selected.
            if (bNull) { listSelectDarkDealerItem.Remove(item); }
            else { listSelectDarkDealerItem.Add(item); }

            btnDarkDealerSelect.interactable = listSelectDarkDealerItem.Count > 0;
        }
    }

    /// <summary>
    /// The button is disabled before dispatching, so a second press cannot repeat the action. Each
    /// branch checks that it has a selection before it calls the handler for that action.
    /// </summary>
    public void OnConfirmDarkDealerItem()
    {
        btnDarkDealerSelect.interactable = false;
        if (eNowDarkDealerAction == CardCmd.eMonConsciousness)
        {
            if (itemSelectDarkDealerItem == null) { return; }
            OnConsciousness(itemSelectDarkDealerItem.dataMonster);
        }
        else if (eNowDarkDealerAction == CardCmd.ePrisonerDeca)
        {
            if (itemSelectDarkDealerItem == null) { return; }
            OnDecadence(itemSelectDarkDealerItem.dataPrisoner);
        }
        else if (eNowDarkDealerAction == CardCmd.ePrisonerSacrifice)
        {
            if (listSelectDarkDealerItem.Count == 0) { return; }
            OnSacrifice();
        }
    }
    #endregion
}
