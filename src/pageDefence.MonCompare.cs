/*
 * Builds and drives the card-list screens of the defence page. InitPlayerCardList hides every
 * pooled card, rebuilds the list for one CardCmd from prisoners, rooms, monsters or relics, and
 * records in eCardSelectCmd and eNowSceneTypeSub what the list is for, so that SortPlayerCardList
 * and NextSceneForPlayerCardList can branch on it later. The cards come from pools that grow on
 * demand: they reuse an inactive object or clone element 0. BuyStoreItem checks the cost, raises a
 * purchase counter for each item and passes the key to LoadActionCardStore, which opens the
 * matching UI. The equipment-change screen holds up to two chosen units and redraws fully after
 * each add or remove.
 */
using CC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Rebuilds the shared player card list for one command. Each case draws its cards from
    /// GetListItem and turns on only the buttons it needs. Some cases also set eNowSceneTypeSub,
    /// which NextSceneForPlayerCardList later reads to pick a confirmation prompt.
    /// </summary>
    public void InitPlayerCardList(CardCmd eCmd)
    {
        eCardSelectCmd = eCmd;
        // Scrolls back to the left edge so a rebuilt list never opens part-way along.
        srPlayerCardListScroll.horizontalNormalizedPosition = 0f;
        // All pooled cards are hidden first so GetListItem hands them out again from index 0;
        // cards left over from a longer previous list stay hidden.
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            listPlayerCardItem[i].gameObject.SetActive(false);
        }
        // Select, skip, next and the sort bar all start hidden. Each case below re-enables its own
        // subset, so a case that enables nothing shows none of them.
        goPlayerCardListSelect.SetActive(false);
        goPlayerCardListSkip.SetActive(false);
        goPlayerCardListNext.SetActive(false);
        mgrSortPlayerCardList.gameObject.SetActive(false);
        switch (eCardSelectCmd)
        {
            case CardCmd.ePrisonerNowFallen:
                List<PlayerPrisonerData> listPrisoner = GC.GetPlayerPrisonerList(true);
                int nPrisonerCnt = listPrisoner.Count;
                for (int i = 0; i < nPrisonerCnt; i++)
                {
                    // Each prisoner card takes both the prisoner's sID and its uID.
                    GetListItem().InitPrisonerCard(CardCmd.ePrisonerNowFallen, listPrisoner[i].sID, listPrisoner[i].uID);
                }
                break;
            case CardCmd.eRoomLvUpItem:
                {
                    obj.SetSelectItem(ItemType.eRoom, null);
                    // The values are copied into a new list so the loop indexes a snapshot instead
                    // of enumerating the dictionary.
                    List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    int areaCnt = listArea.Count;
                    for (int i = 0; i < areaCnt; i++)
                    {
                        // Empty areas are skipped here, as are shrine rooms. The RoomID is checked
                        // against both None and eNone.
                        if (listArea[i].eRoomID == RoomKey.None || listArea[i].eRoomID == RoomKey.eNone) continue;
                        RoomData rd = BData.GetRoom(listArea[i].eRoomID);
                        // BData.GetRoom is only reached for areas that passed the key check above.
                        // Unlike the other room cases, eDarkRoad is not filtered out here.
                        if (rd.eRoomType == RoomType.eShrine) { continue; }
                        ScrollItemCard item = GetListItem();
                        item.InitRoomCard(CardCmd.eRoomLvUpItem, listArea[i]);
                        // Each card also shows a comparison against the result of
                        // GC.AddRoomExpFromStore applied to the area's copy.
                        item.SetRoomCompareDesc(listArea[i], GC.AddRoomExpFromStore(listArea[i].copy));
                    }
                    goPlayerCardListNext.SetActive(true);
                    // Marks the sub-scene so that pressing next with no level-up chosen asks the
                    // ui_none_room_levelup question.
                    eNowSceneTypeSub = SceneType.eRoomLevelUp;
                }
                break;
            case CardCmd.eMonsterLvUpItem:
                {
                    // The sort manager gets its own copy of the standard monster sort list, tagged
                    // with this screen's name, before the list is filled.
                    List<SortMgr.SortType> list = new List<SortMgr.SortType>();
                    list.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
                    mgrSortPlayerCardList.Init(list, SortMgr.SortType.eNone, "MonsterLevelUp");
                    // The cards are built inside RefreshMonsterLevelUpList, so re-sorting can
                    // rebuild them through the same call.
                    RefreshMonsterLevelUpList();

                    goPlayerCardListNext.SetActive(true);
                    eNowSceneTypeSub = SceneType.eMonsterLevelUp;
                }
                break;
            case CardCmd.eSpAstrologerMon:
                {
                    List<SortMgr.SortType> list = new List<SortMgr.SortType>();
                    list.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
                    mgrSortPlayerCardList.Init(list, SortMgr.SortType.eNone, "MonsterAstrologer");
                    RefreshMonsterAstrologerList();

                    goPlayerCardListNext.SetActive(true);
                    SetTopDesc(true, BData.GetStrings("UI0269"));
                }
                break;
            // Lists only rooms that are not empty, dark road or shrine and whose isUpgradable is
            // set. Skip is always offered, so the player can pass when none qualify.
            case CardCmd.eRoomUpgrade:
                {
                    List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    int areaCnt = listArea.Count;
                    int upgradeCnt = 0;
                    for (int i = 0; i < areaCnt; i++)
                    {
                        if (listArea[i].eRoomID.Equals(RoomKey.eNone) || listArea[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        {
                            continue;
                        }
                        RoomData roomData = BData.GetRoom(listArea[i].eRoomID);
                        if (roomData.eRoomType.Equals(RoomType.eShrine))
                        {
                            continue;
                        }
                        if (!listArea[i].isUpgradable)
                        {
                            continue;
                        }
                        ScrollItemCard item = GetListItem();
                        item.InitRoomCard(CardCmd.eRoomUpgradeItem, listArea[i]);
                        upgradeCnt++;
                    }
                    goPlayerCardListSkip.SetActive(true);
                    // With zero eligible rooms a middle message replaces the empty list, and
                    // select stays hidden.
                    if (upgradeCnt == 0)
                    {
                        SetMiddleDesc(true, BData.GetStrings("UI0181"));
                        goPlayerCardListSelect.SetActive(false);
                    }
                    SetTopDesc(true, BData.GetStrings("UI0051"));
                }
                break;
            case CardCmd.eMonUpgrade:
                {
                    List<SortMgr.SortType> list = new List<SortMgr.SortType>();
                    list.AddRange(mgrSortPlayerCardList.listMonsterSortStan);
                    mgrSortPlayerCardList.Init(list, SortMgr.SortType.eNone, "MonsterUpgrade");
                    // The monster cards, the counting of upgradable units and the skip button are
                    // all handled inside RefreshTrainingMonsterList.
                    RefreshTrainingMonsterList();
                    SetTopDesc(true, BData.GetStrings("UI0050"));
                }
                break;
            // Room change, destroy, promote and destroy-after-promote-fail share one filter: every
            // area except eNone and eDarkRoad, with shrines included. They differ only in the item
            // command given to each card.
            case CardCmd.eRoomChangeItem:
                {
                    List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    int areaCnt = listArea.Count;
                    for (int i = 0; i < areaCnt; i++)
                    {
                        if (listArea[i].eRoomID.Equals(RoomKey.eNone) || listArea[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        {
                            continue;
                        }
                        ScrollItemCard item = GetListItem();
                        item.InitRoomCard(CardCmd.eRoomChangeItem, listArea[i]);
                    }
                }
                break;
            case CardCmd.eRoomDestroy:
                {
                    List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    int areaCnt = listArea.Count;
                    for (int i = 0; i < areaCnt; i++)
                    {
                        if (listArea[i].eRoomID.Equals(RoomKey.eNone) || listArea[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        {
                            continue;
                        }
                        ScrollItemCard item = GetListItem();
                        item.InitRoomCard(CardCmd.eRoomDestroyItem, listArea[i]);
                    }
                }
                break;
            case CardCmd.eRelicDestroy:
                {
                    // Iterates a snapshot of the relic keys. A key is shown only if GC.CheckRelic
                    // accepts it, and eDragonHunterMark is never offered for destruction.
                    List<RelicKey> listRelic = new List<RelicKey>(GC.current.dictRelic.Keys);
                    int relicCnt = listRelic.Count;
                    for (int i = 0; i < relicCnt; i++)
                    {
                        if (GC.CheckRelic(listRelic[i]))
                        {
                            if (listRelic[i] == RelicKey.eDragonHunterMark)
                            {
                                continue;
                            }
                            ScrollItemCard item = GetListItem();
                            item.InitRelicCard(CardCmd.eRelicDestroyItem, listRelic[i], true);
                        }
                    }
                }
                break;
            case CardCmd.eMonCompose:
                {
                    // Every monster from GC.GetPlayerMonsterList(true) gets a card, with no
                    // filtering.
                    List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
                    int monsterCnt = listMonster.Count;
                    for (int i = 0; i < monsterCnt; i++)
                    {
                        ScrollItemCard item = GetListItem();
                        item.InitUnitCard(CardCmd.eMonComposeItem, listMonster[i]);
                    }
                    goPlayerCardListNext.SetActive(true);
                    goPlayerCardListSelect.SetActive(false);
                    eNowSceneTypeSub = SceneType.eMonsterCompose;
                    // The stored command is switched to the item form after the cards are built,
                    // so later checks on eCardSelectCmd see eMonComposeItem and not eMonCompose.
                    eCardSelectCmd = CardCmd.eMonComposeItem;
                    break;
                }
            case CardCmd.eMonDestroy:
            case CardCmd.eMonChange:
            case CardCmd.eMonPromote:
                {
                    // Maps each list command to its per-card command. For example, eMonChange
                    // gives cards with eMonChangeItem, while eCardSelectCmd itself keeps
                    // eMonChange.
                    CardCmd eItemCardCmd = eCardSelectCmd;
                    if (eCardSelectCmd == CardCmd.eMonDestroy) { eItemCardCmd = CardCmd.eMonDestroyItem; }
                    else if (eCardSelectCmd == CardCmd.eMonChange) { eItemCardCmd = CardCmd.eMonChangeItem; }
                    else if (eCardSelectCmd == CardCmd.eMonPromote) { eItemCardCmd = CardCmd.eMonPromoteItem; }

                    List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
                    int monsterCnt = listMonster.Count;
                    for (int i = 0; i < monsterCnt; i++)
                    {
                        ScrollItemCard item = GetListItem();
                        item.InitUnitCard(eItemCardCmd, listMonster[i]);
                    }
                }
                break;
            case CardCmd.eRoomPromote:
                {
                    List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    int areaCnt = listArea.Count;
                    for (int i = 0; i < areaCnt; i++)
                    {
                        if (listArea[i].eRoomID.Equals(RoomKey.eNone) || listArea[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        {
                            continue;
                        }
                        ScrollItemCard item = GetListItem();
                        item.InitRoomCard(CardCmd.eRoomPromoteItem, listArea[i]);
                    }
                }
                break;
            case CardCmd.eRoomDestroyPromoteFail:
                {
                    List<PlayerAreaData> listArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                    int areaCnt = listArea.Count;
                    for (int i = 0; i < areaCnt; i++)
                    {
                        if (listArea[i].eRoomID.Equals(RoomKey.eNone) || listArea[i].eRoomID.Equals(RoomKey.eDarkRoad))
                        {
                            continue;
                        }
                        ScrollItemCard item = GetListItem();
                        item.InitRoomCard(CardCmd.eRoomDestroyPromoteFailItem, listArea[i]);
                    }
                }
                break;
        }

        // Clears any card click state after the rebuild, so a card reused from the pool never
        // carries over an old selection.
        AllCardUnClick();
    }

    /// <summary>
    /// Called when the next button is pressed. The level-up and skill-change sub-scenes ask a
    /// yes/no question keyed by the first string, and every other sub-scene, eNone included, moves
    /// straight on with NextScene(true).
    /// </summary>
    public void NextSceneForPlayerCardList()
    {
        if (eNowSceneTypeSub == SceneType.eMonsterLevelUp)
        {
            SetYesOrNo("NoneMonsterLvUp", BData.GetStrings("ui_none_monster_levelup"));
        }
        else if (eNowSceneTypeSub == SceneType.eRoomLevelUp)
        {
            SetYesOrNo("NoneRoomLvUp", BData.GetStrings("ui_none_room_levelup"));
        }
        else if (eNowSceneTypeSub == SceneType.eMonsterSkillChange)
        {
            SetYesOrNo("SkipUnitSkillChange", BData.GetStrings("UI0268"));
        }
        else
        {
            NextScene(true);
        }
    }

    /// <summary>
    /// Advances the sort manager to its next mode, then rebuilds only the monster lists that use
    /// it. For any other command the mode changes but the cards are not redrawn.
    /// </summary>
    public void SortPlayerCardList()
    {
        mgrSortPlayerCardList.Next();
        // Both the list command and its item form are checked, because either one can be stored in
        // eCardSelectCmd for the training list.
        if (eCardSelectCmd == CardCmd.eMonUpgrade || eCardSelectCmd == CardCmd.eMonUpgradeItem)
        {
            RefreshTrainingMonsterList();
        }
        else if (eCardSelectCmd == CardCmd.eMonsterLvUpItem)
        {
            RefreshMonsterLevelUpList();
        }
        else if (eCardSelectCmd == CardCmd.eSpAstrologerMon)
        {
            RefreshMonsterAstrologerList();
        }
    }

    /// <summary>
    /// Rebuilds the training list from scratch. It clears the selection, hides every active card
    /// and then adds only the monsters whose isUpgradable is set.
    /// </summary>
    public void RefreshTrainingMonsterList()
    {
        AllCardUnClick();
        SetSelectItem(ItemType.eNone, null);
        for (int i = 0, max = listPlayerCardItem.Count; i < max; ++i)
        {
            if (listPlayerCardItem[i].gameObject.activeSelf)
            {
                listPlayerCardItem[i].gameObject.SetActive(false);
            }
        }
        List<PlayerMonsterData> listMonster = GC.GetPlayerMonsterList(true);
        // The monster list is handed to mgrSortPlayerCardList.Sort before any card is built from
        // it, so the cards follow the list in the order it has after that call.
        mgrSortPlayerCardList.Sort(listMonster);
        int upgradeMonsterCnt = 0;
        for (int i = 0, max = listMonster.Count; i < max; ++i)
        {
            if (listMonster[i].isUpgradable)
            {
                ScrollItemCard item = GetListItem();
                item.InitUnitCard(CardCmd.eMonUpgradeItem, listMonster[i]);
                upgradeMonsterCnt++;
            }
        }
        goPlayerCardListSkip.SetActive(true);
        mgrSortPlayerCardList.gameObject.SetActive(true);
        // With no upgradable monsters a middle message appears and select stays hidden, while skip
        // remains available.
        if (upgradeMonsterCnt == 0)
        {
            SetMiddleDesc(true, BData.GetStrings("UI0182"));
            goPlayerCardListSelect.SetActive(false);
        }
    }

    /// <summary>
    /// Pool lookup for the monster list: the first inactive entry is returned. An entry only stops
    /// being free once it is active, so each returned card must be shown before the next request,
    /// or the same card comes back.
    /// </summary>
    ScrollItemCard GetMonsterListItem()
    {
        ScrollItemCard item = null;
        for (int i = 0; i < listMonsterLists.Count; i++)
        {
            if (!listMonsterLists[i].gameObject.activeSelf)
            {
                return listMonsterLists[i];
            }
        }
        // When every entry is in use, element 0 is cloned under the same parent with unit scale
        // and the template's position, then added to the pool. This means the pool must never be
        // empty.
        GameObject go = Instantiate(listMonsterLists[0].gameObject);
        go.transform.SetParent(listMonsterLists[0].transform.parent, false);
        go.transform.localScale = Vector2.one;
        go.transform.localPosition = listMonsterLists[0].transform.localPosition;
        item = go.GetComponent<ScrollItemCard>();

        listMonsterLists.Add(item);
        return item;
    }

    /// <summary>
    /// Same pool pattern over listMWComposeMon: reuse the first inactive card, otherwise clone
    /// element 0 and keep the clone.
    /// </summary>
    ScrollItemCard GetMWComposeItem()
    {
        ScrollItemCard item = null;
        for (int i = 0; i < listMWComposeMon.Count; i++)
        {
            if (!listMWComposeMon[i].gameObject.activeSelf)
            {
                return listMWComposeMon[i];
            }
        }
        GameObject go = Instantiate(listMWComposeMon[0].gameObject);
        go.transform.SetParent(listMWComposeMon[0].transform.parent, false);
        go.transform.localScale = Vector2.one;
        go.transform.localPosition = listMWComposeMon[0].transform.localPosition;
        item = go.GetComponent<ScrollItemCard>();

        listMWComposeMon.Add(item);
        return item;
    }

    /// <summary>
    /// Pool behind InitPlayerCardList and the refresh methods. The first inactive card is reused;
    /// otherwise element 0 is cloned under the same parent and appended, so the list grows to the
    /// largest count ever shown.
    /// </summary>
    ScrollItemCard GetListItem()
    {
        ScrollItemCard item = null;
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            if (!listPlayerCardItem[i].gameObject.activeSelf)
            {
                return listPlayerCardItem[i];
            }
        }
        GameObject go = Instantiate(listPlayerCardItem[0].gameObject);
        go.transform.SetParent(listPlayerCardItem[0].transform.parent, false);
        go.transform.localScale = Vector2.one;
        go.transform.localPosition = listPlayerCardItem[0].transform.localPosition;
        item = go.GetComponent<ScrollItemCard>();

        listPlayerCardItem.Add(item);
        return item;
    }

    /// <summary>
    /// Same pool pattern for store entries. The clone's transform is handled as a RectTransform,
    /// and its scale is set with an explicit (1, 1) vector.
    /// </summary>
    ScrollItemActionStore GetStoreItem()
    {
        ScrollItemActionStore item = null;
        for (int i = 0; i < listStoreCard.Count; i++)
        {
            if (!listStoreCard[i].gameObject.activeSelf)
            {
                return listStoreCard[i];
            }
        }
        GameObject go = Instantiate(listStoreCard[0].gameObject);
        RectTransform rect = go.transform as RectTransform;
        rect.SetParent(listStoreCard[0].transform.parent, false);
        rect.localScale = new Vector2(1f, 1f);
        rect.localPosition = listStoreCard[0].transform.localPosition;
        item = go.GetComponent<ScrollItemActionStore>();

        listStoreCard.Add(item);
        return item;
    }


    public void NextDay()
    {
        // Advancing is allowed only once GC.listBattleReward is empty. Otherwise the player is
        // asked the NextDay question and the day does not move on.
        bBattleRewardEnd = (GC.listBattleReward.Count == 0);
        if (!bBattleRewardEnd)
        {
            UIMgr.SetYesOrNo("NextDay", BData.GetStrings("UI0115"), false);
            return;
        }

        UIMgr.PlaySoundOneShot("Sword confirm");
        NextScene(true);
    }
    /// <summary>
    /// Coroutine for the end of a boss battle. It records the cleared boss, fills the result texts,
    /// plays the fade of the black image and then loads the 2_Defence scene.
    /// </summary>
    IEnumerator EndBossBattle(float fFadeIn)
    {
        // The count and score are read before nBossBattle is raised. For example, with nBossBattle
        // 0, boss 0 is recorded as cleared, the counter becomes 1 and the UI0097 text shows 1.
        int nBossCnt = GC.nBossBattle;
        long uPT = GC.uGameOverPT;
        GC.current.listClearBossBattle.Add(GC.nBossBattle);

        GC.nBossBattle++;
        GPGSMgr.single.CheckAchievement();

        GC.SetActionTree(true);

        txtGoddess.gameObject.SetActive(false);
        textBossEndScore.text = BData.GetStrings("ui_expect_score") + " : " + uPT.ToString("N0");

        // The next-world panel appears only when a world is set. Its text puts the world's name in
        // yellow into [V1] and adds the world description on a second line.
        if (GC.current.eNowWorld != WorldKey.eNone)
        {
            goBossEndNextWorld.SetActive(true);
            textBossEndNextWrold.text = BData.GetStrings("ui_move_world").Replace("[V1]", "<color=yellow>" + BData.GetWorld(GC.current.eNowWorld).strName + "</color>") + "\n"
                + GC.GetWorldDesc(GC.current.eNowWorld);
            imgBossEndNextWorld.sprite = BData.GetWorld(GC.current.eNowWorld).sprite;
        }
        else
        {
            goBossEndNextWorld.SetActive(false);
        }

        txtTempBossEnd.text = BData.GetStrings("UI0097").Replace("[1]", (nBossCnt + 1).ToString());
        float fTimer = 0.0f;
        float fRate = 0f;
        Color clTemp = imgTempBossEndBlack.color;
        clTemp.a = 1f;
        Vector2 vBigSize = new Vector2(0.5f, 0.5f);
        while (true)
        {
            // Unscaled time keeps the fade running even when the time scale is zero. Clamping with
            // Min lets fTimer land exactly on fFadeIn, so the equality test below is reached. If
            // fFadeIn is 0, the loop ends on its first pass without yielding.
            fTimer = Mathf.Min(fTimer + Time.unscaledDeltaTime, fFadeIn);
            fRate = Easing.Quintic.In(fTimer);
            // As fRate goes from 0 to 1, alpha drops from 1 to 0, the image turns through 360
            // degrees and its scale grows from 1 to 1.5.
            clTemp.a = 1f - fRate;
            imgTempBossEndBlack.color = clTemp;
            imgTempBossEndBlack.rectTransform.localRotation = Quaternion.Euler(0, 0, 360f * fRate);
            imgTempBossEndBlack.rectTransform.localScale = Vector2.one + vBigSize * fRate;
            if (fTimer == fFadeIn)
            {
                break;
            }
            yield return null;
        }
        // After the fade the coroutine waits half a second before ChangeScene, which runs with a 1
        // second and a 2 second value on black.
        yield return new WaitForSeconds(0.5f);
        ChangeScene("2_Defence", 1f, 2f, Color.black);
    }

    /// <summary>
    /// Plays the click sound and asks the SkipRewardSelect question without skipping anything yet.
    /// </summary>
    public void SkipCardSelect()
    {
        UIMgr.PlaySoundOneShot("Pickup&Clicks114_btClick");
        SetYesOrNo("SkipRewardSelect", BData.GetStrings("UI0176"), false);
    }

    /// <summary>
    /// Buys the selected store entry. objSeleItem must be a ScrollItemActionStore, or the cast
    /// throws. A free entry costs 0.
    /// </summary>
    public void BuyStoreItem()
    {
        ScrollItemActionStore item = (ScrollItemActionStore)objSeleItem;
        long uCost = item.uPrice;
        if (item.isFree)
        {
            uCost = 0;
        }
        // When the check fails, the method returns before any counter, sound, gold or save change
        // happens.
        if (GC.nRefGold < uCost) return;

        // An equipment change needs at least one unit with new equipment, counting the unit in
        // dataMW and the monsters from GC.GetPlayerMonsterList(false). If there is none, a message
        // is shown and the purchase stops before anything is spent.
        if (item.data.eKey == ActionStoreKey.eEquipChange)
        {
            List<PlayerMonsterData> playerDataList = new List<PlayerMonsterData>();
            playerDataList.Add(GC.current.dataMW);
            playerDataList.AddRange(GC.GetPlayerMonsterList(false));
            bool existCanSelectChangeEquipMon = false;
            for (int i = 0, max = playerDataList.Count; i < max; ++i)
            {
                if (playerDataList[i].listNewEquipment.Count > 0)
                {
                    existCanSelectChangeEquipMon = true;
                    break;
                }
            }
            if (!existCanSelectChangeEquipMon)
            {
                SetMsg(BData.GetStrings("ui_anyone_no_equip"));
                return;
            }
        }

        // Each counted key raises its purchase counter and plays the gold sound. eEquipRemove,
        // eMonSale, eMonModi and eRoomModi raise no counter and play no sound here. The counter is
        // raised before LoadActionCardStore reads the same key for GC.SetRandomSeed, so the seed
        // uses the count after this purchase.
        switch (item.data.eKey)
        {
            case ActionStoreKey.eEquipChange:
                GC.AddInt(ValueKey.eStoreBuyEquipChange, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eEquipPack:
                GC.AddInt(ValueKey.eStoreBuyEquipPack, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eRoomLvUp:
                GC.AddInt(ValueKey.eStoreBuyRoomLvUp, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eMonLvUp:
                GC.AddInt(ValueKey.eStoreBuyMonLvUp, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eBuildPack:
                GC.AddInt(ValueKey.eStoreBuyBuild, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eEgg:
                GC.AddInt(ValueKey.eStoreBuyEgg, 1);
                // Buying an egg also calls GC.SetQuestFail for eNoCultureSurvival.
                GC.SetQuestFail(QuestType.eNoCultureSurvival);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eMonCompose:
                GC.AddInt(ValueKey.eStoreBuyMonCompose, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
            case ActionStoreKey.eMWCompose:
                GC.AddInt(ValueKey.eStoreBuyMWCompose, 1);
                UIMgr.PlaySoundOneShot("se_108_gold");
                break;
        }

        // The last bought key is stored before its UI opens.
        GC.current.eLastActionStoreItem = item.data.eKey;

        LoadActionCardStore(item.data.eKey);

        // Gold is taken only after the UI for the item is loaded. The store list is then rebuilt
        // and the data saved last, so the save includes the new counter and the gold deduction.
        GC.nGold -= uCost;

        InitStoreList(GC.eBattleType);
        SaveData();
    }

    /// <summary>
    /// Opens the UI for one store key. eNowSceneTypeSub is reset first, so a sub-scene left from an
    /// earlier card list cannot trigger its next-button prompt. Only the room and monster level-up
    /// branches set a new one, through InitPlayerCardList.
    /// </summary>
    public void LoadActionCardStore(ActionStoreKey eKey)
    {
        eNowSceneTypeSub = SceneType.eNone;
        switch (eKey)
        {
            case ActionStoreKey.eEquipRemove:
                SettingUI(UIActionType.eEquipmentSale, true);
                break;
            case ActionStoreKey.eEquipChange:
                SettingUI(UIActionType.eEquipmentChange, true);
                // A fresh, empty selection list is created before the UI is drawn, since
                // InitEquipmentChangeUI reads its Count.
                dataEquipChangeMonster = new List<PlayerMonsterData>();
                InitEquipmentChangeUI();
                break;
            case ActionStoreKey.eEquipPack:
                // Seeds with the purchase count for this key.
                GC.SetRandomSeed(RandomKey.eActionStoreEquip, GC.GetInt(ValueKey.eStoreBuyEquipPack));
                // The equipment and egg packs put their selector entry at the front, so it comes
                // before any entries already queued. The build pack below appends its entry at the
                // end instead.
                if (GC.listCardSelector.Count == 0)
                {
                    GC.listCardSelector.Add("eEquipment,3");
                }
                else
                {
                    GC.listCardSelector.Insert(0, "eEquipment,3");
                }
                SettingUI(UIActionType.eCardSelector, true);
                break;
            case ActionStoreKey.eRoomLvUp:
                SettingUI(UIActionType.eViewCardList, true);
                InitPlayerCardList(CardCmd.eRoomLvUpItem);
                SetTopDesc(true, BData.GetStrings("ui_room_lvup_desc"));
                break;
            case ActionStoreKey.eMonLvUp:
                SettingUI(UIActionType.eViewCardList, true);
                InitPlayerCardList(CardCmd.eMonsterLvUpItem);
                SetTopDesc(true, BData.GetStrings("ui_mon_lvup_desc"));
                break;
            case ActionStoreKey.eMonSale:
                SettingUI(UIActionType.eMonsterSale, true);
                break;
            case ActionStoreKey.eMonModi:
                SetSelectItem(ItemType.eNone, null);
                btnSpecialMonsterModiSelect.interactable = false;
                GC.RefreshHaveUnit();
                RefreshMonsterSpecialModiList();
                SettingUI(UIActionType.eMonsterSpeicalModiList, true);
                break;

            case ActionStoreKey.eRoomModi:
                SetSelectItem(ItemType.eNone, null);
                btnSpecialModiSelect.interactable = false;
                RefreshRoomSpecialModiList();
                SettingUI(UIActionType.eRoomSpecialModiList, true);
                break;
            case ActionStoreKey.eBuildPack:
                GC.SetRandomSeed(RandomKey.eActionStoreBuildPack, GC.GetInt(ValueKey.eStoreBuyBuild));
                GC.listCardSelector.Add("eRoom,3");
                SettingUI(UIActionType.eCardSelector, true);
                break;
            case ActionStoreKey.eEgg:
                GC.SetRandomSeed(RandomKey.eActionStoreEgg, GC.GetInt(ValueKey.eStoreBuyEgg));
                if (GC.listCardSelector.Count == 0)
                {
                    GC.listCardSelector.Add("eCulture,3");
                }
                else
                {
                    GC.listCardSelector.Insert(0, "eCulture,3");
                }
                SettingUI(UIActionType.eCardSelector, true);
                break;
            case ActionStoreKey.eMonCompose:
                listComposeMon.Clear();
                // If the monster compose flag is already set, the monster set UI opens in place of
                // the compose list.
                if (GC.current.bFinishMonsterCompose)
                {
                    SettingUI(UIActionType.eMonsterSet, true);
                }
                else
                {
                    SettingUI(UIActionType.eMonsterCompose, true);
                    InitMonsterComposeList();
                }
                break;
            case ActionStoreKey.eMWCompose:
                // The compose selection is cleared just before the top text is built, so [V1]
                // shows 0 and [V2] shows 2. For example, the text reads 0 where [V1] was and 2
                // where [V2] was.
                listComposeMon.Clear();
                SettingUI(UIActionType.eCompareAndList, true);
                InitCompareList(CardCmd.eUnitDetail, GC.current.dataMW, CardCmd.eMWComposeItem, false);
                SetTopDesc(true, BData.GetStrings("UI0155").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + string.Empty));
                break;
        }
    }

    /// <summary>
    /// Redraws the whole equipment-change view from dataEquipChangeMonster. Chosen units fill the
    /// first and second slots, and every other unit appears in the pick list. dataTooltip names the
    /// unit whose slot should show its tooltip.
    /// </summary>
    public void InitEquipmentChangeUI(PlayerMonsterData dataTooltip = null)
    {
        // Hides all list cards, then both slots, so a unit removed from the selection leaves
        // nothing behind.
        for (int i = 0, max = listEquipChangeList.Count; i < max; ++i)
        {
            listEquipChangeList[i].gameObject.SetActive(false);
        }
        itemEquipChangeFirst.gameObject.SetActive(false);
        itemEquipChangeSecond.gameObject.SetActive(false);
        if (dataEquipChangeMonster.Count >= 1)
        {
            itemEquipChangeFirst.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[0]);
            itemEquipChangeFirst.isClick = true;
            // The tooltip opens only on the slot holding the unit that was just picked. Calls
            // without an argument open none.
            if (dataTooltip == dataEquipChangeMonster[0])
            {
                itemEquipChangeFirst.ShowTooltip();
            }
        }
        if (dataEquipChangeMonster.Count >= 2)
        {
            itemEquipChangeSecond.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[1]);
            itemEquipChangeSecond.isClick = true;
            if (dataTooltip == dataEquipChangeMonster[1])
            {
                itemEquipChangeSecond.ShowTooltip();
            }
        }
        // Candidates are the unit in dataMW followed by the monsters from
        // GC.GetPlayerMonsterList(false), minus those already chosen.
        List<PlayerMonsterData> playerDataList = new List<PlayerMonsterData>();
        playerDataList.Add(GC.current.dataMW);
        playerDataList.AddRange(GC.GetPlayerMonsterList(false));
        for (int i = 0, max = playerDataList.Count; i < max; ++i)
        {
            if (dataEquipChangeMonster.Contains(playerDataList[i])) continue;

            // itemEquipChange hands out the next hidden card, and a card shows itself when set, so
            // each remaining unit gets a card of its own.
            ScrollItemCard itemEquipment = itemEquipChange;
            itemEquipment.InitUnitCard(CardCmd.eEquipChangeItem, playerDataList[i]);
            // List cards are left unclicked, while the two slot cards are marked clicked.
            itemEquipment.isClick = false;
        }
        // Moves the list's left edge just past the rightmost visible slot, at 1.05 times the
        // second slot's right offset or 1.1 times the first's, or to 0 with no slot shown. The
        // pick scroll area copies the same offset.
        if (itemEquipChangeSecond.gameObject.activeSelf)
        {
            rtEquipChangeList.offsetMin = new Vector2(itemEquipChangeSecond.rtTransform.offsetMax.x * 1.05f, rtEquipChangeList.offsetMin.y);
        }
        else if (itemEquipChangeFirst.gameObject.activeSelf)
        {
            rtEquipChangeList.offsetMin = new Vector2(itemEquipChangeFirst.rtTransform.offsetMax.x * 1.1f, rtEquipChangeList.offsetMin.y);
        }
        else
        {
            rtEquipChangeList.offsetMin = new Vector2(0, rtEquipChangeList.offsetMin.y);
        }
        rtEquipChangeListScrollPick.offsetMin = rtEquipChangeList.offsetMin;
        // Select is shown only with exactly two units chosen.
        goEquipChangeSelect.SetActive(dataEquipChangeMonster.Count == 2);
        eNowSceneTypeSub = SceneType.eNone;
    }

    /// <summary>
    /// Adds a unit to the equipment-change selection. It returns false once two are already chosen.
    /// A unit that is already chosen is not added again, but the view is still redrawn and true is
    /// returned.
    /// </summary>
    public bool SelectEquipmentChangeUnit(PlayerMonsterData data)
    {
        if (dataEquipChangeMonster.Count >= 2) { return false; }
        if (!dataEquipChangeMonster.Contains(data))
        {
            dataEquipChangeMonster.Add(data);
        }
        InitEquipmentChangeUI(data);
        return true;
    }

    /// <summary>
    /// Removes the unit held by the clicked card and redraws without opening a tooltip.
    /// </summary>
    public void RemoveEquipmentChangeUnit(ScrollItemCard item)
    {
        dataEquipChangeMonster.Remove(item.dataPlayerMonster);
        InitEquipmentChangeUI();
    }
}
