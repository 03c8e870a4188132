/*
 * Builds the card-choice screens of the defence page and moves the player from one scene to the
 * next. The deal methods (eggs, relics, rooms, battle rewards, culture monsters, dungeon and dark
 * dealer actions) each create fresh card objects under glgCardSelect through GetCardSelectItem or
 * GetDungeonCardItem, which also record them in listCardSelectItem. Dealing only appends cards;
 * RemoveSelectItemCards is what empties both the grid and that list. NextScene reads
 * GC.listCardSelector, eNowSceneTypeMain and eNowSceneTypeSub to pick the next UI, and the
 * compose, relic and consciousness handlers change game data and then hand control back to it or
 * to a delayed UI switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CC;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Pooled lookup: returns the first inactive entry of listBatchMonItem as is, without
    /// activating it. When every entry is active it clones entry 0 under the same parent at the
    /// same local position and adds the clone to the pool, so the list must hold at least one item.
    /// </summary>
    ScrollItemPlayerMonster GetBatchMon()
    {
        ScrollItemPlayerMonster result = null;

        for(int n = 0 ; n < listBatchMonItem.Count ; n++)
        {
            if(!listBatchMonItem[n].gameObject.activeSelf)
            {
                return listBatchMonItem[n];
            }
        }

        GameObject resultObj        = Instantiate(listBatchMonItem[0].gameObject);
        RectTransform resultRTrs    = (resultObj.transform) as RectTransform;
        resultRTrs.SetParent(listBatchMonItem[0].transform.parent, false);
        resultRTrs.localScale       = Vector2.one;
        resultRTrs.localPosition    = listBatchMonItem[0].transform.localPosition;

        result = resultObj.GetComponent<ScrollItemPlayerMonster>();
        listBatchMonItem.Add(result);

        return result;
    }

    /// <summary>
    /// Deals nCardSelectCnt identical egg cards. Every card uses the name, title and description of
    /// egg 1 and the "MonsterDeck" sprite.
    /// </summary>
    public void SetRandomEgg()
    {
        for(int n = 0 ; n < nCardSelectCnt ; n++)
        {
            GetCardSelectItem().InitSimpleCard(
                    CardCmd.eEgg,
                    BData.GetEgg(1).strName,
                    BData.GetEgg(1).strName,
                    BData.GetEgg(1).strDesc,
                    ResourceMgr.GetEtcSprite("MonsterDeck"),
                    GC.vBuildDeckCardSize, 1f);
        }
    }

    /// <summary>
    /// Picks the relic source list by command: eRelic reads GC.listRandomRelic, eRareRelic reads
    /// GC.listRandomBossRelic, and any other command leaves an empty list. Cards are taken from the
    /// head of that list.
    /// </summary>
    public void SetRandomRelic(CardCmd eCmd)
    {
        List<RelicKey> listRandomRelic = new List<RelicKey>();
        if(eCmd == CardCmd.eRelic)           listRandomRelic = GC.listRandomRelic;
        else if(eCmd == CardCmd.eRareRelic)  listRandomRelic = GC.listRandomBossRelic;

        for (int n = 0; n < nCardSelectCnt; n++)
        {
            // Stops early once the source runs out. With three cards to deal and two relics left,
            // only two cards appear.
            if (listRandomRelic.Count < 1) return;
            // Each dealt relic is removed from the head of the list, so the next iteration shows
            // the following relic.
            GetCardSelectItem().InitRelicCard(CardCmd.eRelic, listRandomRelic[0], true);
            listRandomRelic.RemoveAt(0);
        }
    }

    /// <summary>
    /// Deals up to nCardSelectCnt room cards from the head of GC.listRandomRoom. Each one becomes a
    /// new player room built by GC.GetNewPlayerRoom, and each used key is removed from the list.
    /// </summary>
    public void SetRandomRoomCard()
    {
        List<RoomKey> listRandomRoom = GC.listRandomRoom;

        for (int n = 0; n < nCardSelectCnt; n++)
        {
            if (listRandomRoom.Count < 1) return;
            GetCardSelectItem().InitRoomCard(CardCmd.eRoom,
                GC.GetNewPlayerRoom(listRandomRoom[0], -1, -1), false, 0, 0f, 1f);
            listRandomRoom.RemoveAt(0);
        }
    }

    /// <summary>
    /// Deals a mixed battle reward by weighted draw. The command pool holds eRoom four times and
    /// eEgg three times unless the matching zero-battle world is set, plus one entry each for
    /// monster compose, MW compose, equipment, book and, while the prison is not full, prisoner.
    /// </summary>
    public void            SetRandomBattleReward()
    {
        // Stays empty when eZeroBattleRoom is set. That is harmless because no eRoom entry is
        // added to the pool then, so the room case is never reached.
        List<RoomKey> listRandomRoom = new List<RoomKey>();

        List<CardCmd> listRandomCmd = new List<CardCmd>();

        if(!GC.CheckPlayerWorld(WorldKey.eZeroBattleRoom))
        {
            listRandomCmd.Add(CardCmd.eRoom);
            listRandomCmd.Add(CardCmd.eRoom);
            listRandomCmd.Add(CardCmd.eRoom);
            listRandomCmd.Add(CardCmd.eRoom);
            listRandomRoom = GC.listRandomRoom;
        }

        if(!GC.CheckPlayerWorld(WorldKey.eZeroBattleEgg))
        {
            listRandomCmd.Add(CardCmd.eEgg);
            listRandomCmd.Add(CardCmd.eEgg);
            listRandomCmd.Add(CardCmd.eEgg);
        }

        listRandomCmd.Add(CardCmd.eMonCompose);
        listRandomCmd.Add(CardCmd.eMWCompose);
        listRandomCmd.Add(CardCmd.eEquipment);
        listRandomCmd.Add(CardCmd.eBook);
        if (!bFullPrison)
        {
            listRandomCmd.Add(CardCmd.ePrisoner);
        }

        List<BookKey> listBook = GC.listRandomBook;

        List<short> listTempPrisonerSorted = new List<short>();
        listTempPrisonerSorted.AddRange(listTempPrisoner);
        // Draws come from a sorted copy of listTempPrisoner, so the source list itself is neither
        // reordered nor modified.
        listTempPrisonerSorted.Sort();

        // A book card can only be dealt while GC.listRandomBook has entries. Otherwise its command
        // is removed before any draw.
        if (listBook.Count == 0) listRandomCmd.Remove(CardCmd.eBook);

        for (int n = 0; n < nCardSelectCnt; n++)
        {
            // Picks a pool entry by random index. With every command present the pool has 12
            // entries, so the first draw is a room with odds 4/12 and an egg with odds 3/12.
            CardCmd eCardCmd = listRandomCmd[GC.GetRandom(0, listRandomCmd.Count)];

            switch(eCardCmd)
            {
                case CardCmd.ePrisoner :
                    short   sPrisoner  = listTempPrisonerSorted[GC.GetRandom(0, listTempPrisonerSorted.Count)];
                    GetCardSelectItem().InitPrisonerCard(eCardCmd, sPrisoner, 0, 1f, false);
                    // Prisoner is removed here, and the general removal after the switch then
                    // finds nothing more to remove, so at most one prisoner card is dealt.
                    listRandomCmd.Remove(CardCmd.ePrisoner);
                    break;
                case CardCmd.eRoom :
                    GetCardSelectItem().InitRoomCard(eCardCmd,
                        GC.GetNewPlayerRoom(listRandomRoom[0], -1, -1), false, 0, 0f, 1f);
                    listRandomRoom.RemoveAt(0);
                    break;
                case CardCmd.eEgg :
                    GetCardSelectItem().InitSimpleCard(
                        eCardCmd,
                        BData.GetEgg(1).strName,
                        BData.GetEgg(1).strName,
                        BData.GetEgg(1).strDesc,
                        ResourceMgr.GetEtcSprite("MonsterDeck"),
                        GC.vBuildDeckCardSize, 1f);
                    // Removes every eEgg entry, so at most one egg card is dealt per reward.
                    while(listRandomCmd.Contains(eCardCmd))
                    {
                        listRandomCmd.Remove(eCardCmd);
                    }
                    break;
                case CardCmd.eMonCompose :
                    GetCardSelectItem().InitSimpleCard(
                        eCardCmd,
                        BData.GetStrings("UI0144"),
                        BData.GetStrings("UI0145"),
                        BData.GetStrings("UI0146"),
                        ResourceMgr.GetEtcSprite("MonCompose"),
                        GC.vComposeCardSize, 1f);
                    break;
                case CardCmd.eMWCompose :
                    GetCardSelectItem().InitSimpleCard(
                        eCardCmd,
                        BData.GetStrings("UI0152"),
                        BData.GetStrings("UI0153"),
                        BData.GetStrings("UI0154"),
                        ResourceMgr.GetEtcSprite("MWLevelUpIcon"),
                        GC.vComposeCardSize, 1f);
                    break;
                case  CardCmd.eEquipment :
                    GetCardSelectItem().InitEquipmentCard(eCardCmd, GC.CreateNewPlayerEquipment(false));
                    break;
                case CardCmd.eBook :
                    // Picks a random book, removes it from listBook so it cannot repeat, and drops
                    // the book command once no books remain.
                    BookKey eBook = listBook[GC.GetRandom(0, listBook.Count)];
                    GetCardSelectItem().InitBookCard(eCardCmd, eBook);
                    if(listBook.Contains(eBook)) listBook.Remove(eBook);
                    if(listBook.Count == 0) listRandomCmd.Remove(CardCmd.eBook);
                    break;
            }

            // Removes one occurrence of the drawn command. Each single-entry command can therefore
            // be dealt at most once, while the multi-entry commands only lose weight.
            listRandomCmd.Remove(eCardCmd);
        }

        // Gold from this relic is added once per reward deal, not once per card.
        if(GC.CheckRelic(RelicKey.eUnknowRelic20))
        {
            AddGold(GC.GetRelicValue01ToInt(RelicKey.eUnknowRelic20));
        }
    }

    /// <summary>
    /// Deals nCardSelectCnt culture cards, each holding a new monster from a random unit id. When
    /// the eBiography relic is held, every dealt monster has bUpgrade set.
    /// </summary>
    public void             SetCultureMonster()
    {
        for (int n = 0; n < nCardSelectCnt; n++)
        {
            // Each read of GC.sRandomMonster is treated as a new roll. The loop below reads it
            // again until the unit type matches.
            short sMonster = GC.sRandomMonster;

            // While eGirlPanties is held, the roll repeats until a eMonGirl unit comes up.
            // InActiveRelic is then called on the relic in the same iteration.
            if(GC.CheckRelic(RelicKey.eGirlPanties))
            {
                while(BData.GetUnit(sMonster).eUnitType != UnitType.eMonGirl)
                {
                    sMonster    = GC.sRandomMonster;
                }

                GC.InActiveRelic(RelicKey.eGirlPanties);
            }

            UnitData unitData = BData.GetUnit(sMonster);

            PlayerMonsterData dataMon = GC.GetNewPlayerMonsterData(
                unitData.sID, 0, -1, null, -1, true, -1);

            dataMon.bUpgrade = GC.CheckRelic(RelicKey.eBiography);

            GetCardSelectItem().InitUnitCard(CardCmd.eCulture, 
                                 dataMon, null, false, 0, 0, 0, 0, -1f, 1f);
        }
    }

    /// <summary>
    /// Empties the card grid. The tracking list is cleared first, and then every descendant of
    /// glgCardSelect, inactive ones included, is destroyed.
    /// </summary>
    void           RemoveSelectItemCards()
    {
        listCardSelectItem.Clear();
        Transform[] aryT = glgCardSelect.GetComponentsInChildren<Transform>(true);
        if (aryT != null)
            for (int n = 0; n < aryT.Length; n++)
            {
                // GetComponentsInChildren also returns the grid's own transform, which has to be
                // skipped so the container itself survives.
                if (aryT[n] != glgCardSelect.transform)
                    Destroy(aryT[n].gameObject);
            }
    }

    /// <summary>
    /// Resets bDarkDealerEnd, hides every existing dark dealer action card, and then sets up the
    /// consciousness, decadence and sacrifice actions on nextDarkDealerActionCard in that order.
    /// </summary>
    public       void      SetDarkDealerAction()
    {
        bDarkDealerEnd = false;
        for (int n = 0; n < listDarkDealerActionCard.Count; n++)
        {
            listDarkDealerActionCard[n].gameObject.SetActive(false);
        }

        nextDarkDealerActionCard.InitActionCard(CardCmd.eConsciousness,
            BData.GetAction(TaskKey.eConsciousness), -1, -1, -1, 1);
        nextDarkDealerActionCard.InitActionCard(CardCmd.eDecadence,
            BData.GetAction(TaskKey.eDecadence), -1, -1, -1, 1);
        nextDarkDealerActionCard.InitActionCard(CardCmd.eSacrifice,
            BData.GetAction(TaskKey.eSacrifice), -1, -1, -1, 1);
    }

    /// <summary>
    /// Appends the dungeon action cards in a fixed order: rest, room upgrade, monster upgrade, read
    /// book and torture. The room exchange card is added only after its rebirth store item has been
    /// bought.
    /// </summary>
    public      void         SetDungeonAction()
    {
        GetDungeonCardItem().InitActionCard(CardCmd.eRest,
            BData.GetAction(TaskKey.eRest), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eRoomUpgrade,
            BData.GetAction(TaskKey.eRoomUpgrade), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eMonUpgrade,
            BData.GetAction(TaskKey.eMonUpgrade), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eReadBook,
            BData.GetAction(TaskKey.eReadBook), -1, -1, -1, 1);
        GetDungeonCardItem().InitActionCard(CardCmd.eTorture,
            BData.GetAction(TaskKey.eTorture), -1, -1, -1, 1);
        if(GC.CheckBuyRebirthStoreItem(ValueKey.eRoomExchange))
        {
            GetDungeonCardItem().InitActionCard(CardCmd.eRoomExchange,
                BData.GetAction(TaskKey.eRoomExchange), -1, -1, -1, 1);
        }
    }

    /// <summary>
    /// Creates a new ActionCardItem prefab instance in the card grid. worldPositionStays is false,
    /// so layout comes from the grid. The instance is recorded in listCardSelectItem so that
    /// unclick and removal can reach it.
    /// </summary>
    ActionCard             GetDungeonCardItem()
    {
        ActionCard         result = null;

        GameObject resultObj        = Instantiate(ResourceMgr.GetEtcPrefab("ActionCardItem"));
        RectTransform resultRTrs    = (resultObj.transform) as RectTransform;
        resultRTrs.SetParent(glgCardSelect.transform, false);
        resultRTrs.localScale       = Vector2.one;
        result                      = resultObj.GetComponent<ActionCard>();
        listCardSelectItem.Add(resultObj);

        return result;
    }

    /// <summary>
    /// Same as GetDungeonCardItem but with the CardItem prefab and the ScrollItemCard component.
    /// Each call adds one card to the end of the grid, so cards appear in the order they are
    /// requested.
    /// </summary>
    ScrollItemCard          GetCardSelectItem()
    {
        ScrollItemCard result = null;

        GameObject resultObj        = Instantiate(ResourceMgr.GetEtcPrefab("CardItem"));
        RectTransform resultRTrs    = (resultObj.transform) as RectTransform;
        resultRTrs.SetParent(glgCardSelect.transform, false);
        resultRTrs.localScale       = Vector2.one;
        result                      = resultObj.GetComponent<ScrollItemCard>();
        listCardSelectItem.Add(resultObj);

        return result;
    }

    /// <summary>
    /// Resets selection across every card family the page shows. MWMonsterLists is handled first,
    /// then each list is walked in turn.
    /// </summary>
    public void AllCardUnClick()
    {
        MWMonsterLists.OnUnClick();

        // Entries are skipped when they are null (Unity also reports destroyed objects as null),
        // inactive in the hierarchy, or, for grid items, missing a ScrollItemCard, such as action
        // cards.
        for (int i = 0; i < listCardSelectItem.Count; i++)
        {
            if (listCardSelectItem[i] != null &&
                listCardSelectItem[i].gameObject.activeInHierarchy &&
                listCardSelectItem[i].GetComponent<ScrollItemCard>() != null)
            {
                listCardSelectItem[i].GetComponent<ScrollItemCard>().OnUnClick();
            }
        }

        // These lists only reach entries whose isClick is set, so unselected cards are not
        // touched.
        for (int i = 0; i < listPlayerCardItem.Count; i++)
        {
            if (listPlayerCardItem[i] != null &&
                listPlayerCardItem[i].gameObject.activeInHierarchy &&
                listPlayerCardItem[i].isClick)
            {
                listPlayerCardItem[i].OnUnClick();
            }
        }

        for (int i = 0; i < listStoreCard.Count; i++)
        {
            if (listStoreCard[i] != null &&
                listStoreCard[i].gameObject.activeInHierarchy &&
                listStoreCard[i].isClick)
            {
                listStoreCard[i].OnUnClick();
            }
        }

        for (int i = 0; i < listTopbarMonViewItem.Count; i++)
        {
            if (listTopbarMonViewItem[i] != null &&
                listTopbarMonViewItem[i].gameObject.activeInHierarchy &&
                listTopbarMonViewItem[i].isClick)
            {
                listTopbarMonViewItem[i].OnUnClick();
            }
        }

        for (int i = 0; i < listMonsterLists.Count; i++)
        {
            if (listMonsterLists[i] != null &&
                listMonsterLists[i].gameObject.activeInHierarchy &&
                listMonsterLists[i].isClick)
            {
                listMonsterLists[i].OnUnClick();
            }
        }

        for (int i = 0; i < listMWComposeMon.Count; i++)
        {
            if (listMWComposeMon[i] != null &&
                listMWComposeMon[i].gameObject.activeInHierarchy &&
                listMWComposeMon[i].isClick)
            {
                listMWComposeMon[i].OnClick();
            }
        }

        for (int i = 0; i < listChoiceMonCom.Count; i++)
        {
            if (listChoiceMonCom[i] != null &&
                listChoiceMonCom[i].gameObject.activeInHierarchy &&
                listChoiceMonCom[i].isClick)
            {
                listChoiceMonCom[i].OnUnClick();
            }
        }
    }

    /// <summary>
    /// Clears both scene types before advancing, so NextScene skips the sub-scene hold and the
    /// event branches and goes to the default flow.
    /// </summary>
    public void         StoreBuyEnd()
    {
        eNowSceneTypeMain       = SceneType.eNone;
        eNowSceneTypeSub        = SceneType.eNone;
        NextScene();
    }

    public void NextSceneForEquipmentChange()
    {
        // Asks for confirmation under the "NoneMonEquipChange" key instead of advancing directly.
        SetYesOrNo("NoneMonEquipChange", BData.GetStrings("ui_skip_mon_equip_change"), false);
    }

    /// <summary>
    /// Central scene router. Pending card selectors always take priority. Otherwise the listed
    /// sub-scenes keep the current screen, and the main scene type picks the event, start option,
    /// dealer or default flow. bShutPlay only affects the shutter fade at the end of the default
    /// flow.
    /// </summary>
    public void NextScene(bool bShutPlay = true)
    {
        // When GC.listCardSelector has any entry, the card selector screen is shown and nothing
        // else in this method runs.
        if(GC.listCardSelector.Count == 0)
        {
            switch (eNowSceneTypeSub)
            {
                case SceneType.eMonsterEquipmentSetting:
                case SceneType.eMawangCompose:
                case SceneType.eMonsterCompose:
                case SceneType.eMonsterSkillChange:
                case SceneType.eMonsterLevelUp:
                case SceneType.eRoomLevelUp:
                case SceneType.eMonsterEquipmentChange:
                    // These working sub-screens are left open; NextScene does nothing while one of
                    // them is active.
                    break;
                default:
                    switch (eNowSceneTypeMain)
                    {
                        case SceneType.eEvent:
                            if (listAfterEventCmd.Count > 0)
                            {
                                // Resolves the pending after-event commands into a branch index.
                                // Only the first non-negative index is stored in
                                // nTempEventSuccess, since -1 marks it as unset.
                                int nNextIndex = CalcActionEvent(listAfterEventCmd.ToArray());
                                if (nTempEventSuccess == -1 && nNextIndex > -1) nTempEventSuccess = nNextIndex;
                                // An index of -1 or 0 chooses aryNextEventKeys[0]; 1 or higher
                                // chooses aryNextEventKeys[1].
                                eNextEventKey = nNextIndex <= 0
                                    ? aryNextEventKeys[0]
                                    : aryNextEventKeys[1];
                                // Recursion re-enters the router to act on the chosen key, unless
                                // bAfterCmdIsNotAction holds it back.
                                if (!bAfterCmdIsNotAction) NextScene();
                            }
                            else
                            {
                                // Progress is saved before the next event is chosen. When no next
                                // event exists, clearing the main type and recursing sends control
                                // to the default flow.
                                SaveData();
                                if (eNextEventKey.Equals(EventKey.eNone))
                                {
                                    eNowSceneTypeMain = SceneType.eNone;
                                    NextScene();
                                }
                                else
                                {
                                    obj.bRefreshTopbar = true;

                                    if(!isInitEvent)
                                    {
                                        // The event is initialised only when isInitEvent is not
                                        // already set, so an event prepared earlier is kept.
                                        InitActionEvent(BData.GetEvent(eNextEventKey));
                                    }
                                    SettingUI(UIActionType.eActionEvent, true, string.Empty);
                                }
                            }
                            break;
                        case SceneType.eStartOption:
                            if (listAfterEventCmd.Count > 0)
                            {
                                int nNextIndex = CalcActionEvent(listAfterEventCmd.ToArray());
                                if (nTempEventSuccess == -1 && nNextIndex > -1) nTempEventSuccess = nNextIndex;
                                eNextEventKey = nNextIndex <= 0
                                    ? aryNextEventKeys[0]
                                    : aryNextEventKeys[1];
                                // Same branch resolution as the event case. It only advances when
                                // the dungeon UI is still in start option mode.
                                if (!bAfterCmdIsNotAction && GC.eDungeonUIType == UIActionType.eStartOption)
                                    NextScene();
                            }
                            else
                            {
                                SaveData();
                                // The end key switches the dungeon UI to the action card tree and
                                // reloads the "2_Defence" scene through a timed fade. Any other
                                // key shows that single start option.
                                if (eNextEventKey.Equals(EventKey.eStartOptionEnd))
                                {
                                    eNowSceneTypeMain = SceneType.eNone;
                                    GC.eDungeonUIType = UIActionType.eActionCardTree;
                                    StartCoroutine(WaitAndChangeScene(1.1f, "2_Defence", 1f, 2f, Color.black));
                                }
                                else
                                {
                                    obj.bRefreshTopbar = true;
                                    List<StartOptionData> listData = new List<StartOptionData>();
                                    listData.Add(BData.GetStartOption(eNextEventKey));
                                    InitStartOptionEvnet(listData);
                                    if (listBatchParticleArea.Count > 0) StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
                                    SettingUI(UIActionType.eStartOption, true, string.Empty);
                                }
                            }
                            break;
                        case SceneType.eDealers:
                            SettingUI(UIActionType.eActionDealer, true, string.Empty);
                            break;
                        default:
                            // Default flow priority: unclaimed battle rewards first, then the boss
                            // battle end when entering night, then monster setup, and otherwise a
                            // reset back to the action tree.
                            if(!bBattleRewardEnd && GC.listBattleReward.Count > 0)
                            {
                                SettingUI(UIActionType.eBattleResult, true, string.Empty);
                            }
                            else if (eBattleKind.Equals(TaskKey.eBossBattle) && bEnterNight)
                            {
                                SettingUI(UIActionType.eEndBossBattle, true, string.Empty);
                            }
                            else if (GC.bDungeonSetToMonSet)
                            {
                                SettingUI(UIActionType.eMonsterSet, true, string.Empty);
                            }
                            else
                            {
                                // Clears the last-action markers and the card command before
                                // saving. Prisoners are reset only when GC.nDungeonPrisoner is 0.
                                eCardSelectCmd = CardCmd.eNone;
                                GC.current.arrLastActionPoint = null;
                                GC.current.eLastActionStoreItem = ActionStoreKey.eNone;
                                GC.current.eLastActionEventKey = EventKey.eNone;
                                bDarkDealerEnd = true;
                                if (GC.nDungeonPrisoner == 0) GC.ResetPrisoner();
                                SaveData();
                                // bShutPlay true passes 1 for both fade values and false passes 0,
                                // which turns the shutter animation off.
                                Shutter.single.Fade("InitActionTree", 0, bShutPlay ? 1 : 0, bShutPlay ? 1 : 0);
                            }
                            break;
                    }
                    break;
            }
        }
        else
        {
                            SettingUI(UIActionType.eCardSelector, true, string.Empty);
        }
    }

    /// <summary>
    /// Grants a relic and plays the acquisition sequence. eNone, or a relic already held that is
    /// neither eLifePotion nor marked bLoop, skips straight to NextScene, so those relics are never
    /// stacked.
    /// </summary>
    public void GetRelic(RelicKey eKey)
    {
        if (eKey.Equals(RelicKey.eNone))
        {
            NextScene();
            return;
        }

        if(!eKey.Equals(RelicKey.eLifePotion) &&
            !BData.GetRelic(eKey).bLoop && GC.CheckRelic(eKey))
        {
            NextScene();
            return;
        }

        GC.AddRelic(eKey);
        global::GetRelic.single.ShowRelicAcquired(eKey);
        PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

        // The returned routine is kept in crGetRelicAni, and bGetRelicAni flags that the
        // acquisition animation is running.
        crGetRelicAni   = WaitAndSettingUIUnder(
            0f, 0.5f, 2f, 0.5f, true, UIActionType.eNone);

        bGetRelicAni    = true;
    }

    /// <summary>
    /// Composes the selected listComposeMon directly once GC.CheckComposeMaterial accepts it, then
    /// refreshes the placed monsters and returns to monster setup after the delayed UI switch.
    /// </summary>
    public void OnClickMonCompose()
    {
        if (!GC.CheckComposeMaterial(listComposeMon)) return;
        SetTopDesc(false, string.Empty);
        GC.UnitCompose(listComposeMon);
        RefreshBatchMonster();
        eNowSceneTypeSub = SceneType.eNone;
        WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
    }

    /// <summary>
    /// Previews both compose outcomes for a two-material choice. Each material in turn is tried as
    /// the base, and its before and after stats are shown on itemChoiceMonCom. listMaterial must
    /// have at least two entries.
    /// </summary>
    public void InitChoiceMonCompose(List<PlayerMonsterData> listMaterial)
    {
        SetTopDesc(true, BData.GetStrings("UI0264"));

        goUIChoiceMonCompose.SetActive(true);
        goUIMonsterComposeList.SetActive(false);
        btnChoiceConfirm.gameObject.SetActive(false);

        listChoiceMaterial = listMaterial;

        for (int i = 0; i < listChoiceMonCom.Count; i++)
        {
            listChoiceMonCom[i].gameObject.SetActive(false);
        }

        List<PlayerMonsterData>             listTempData    = new List<PlayerMonsterData>();
        foreach(PlayerMonsterData item in listMaterial)
        {
            // Work is done on the .copy of each material, so the preview is built from these
            // values rather than from the listed monsters.
            listTempData.Add(item.copy);
        }

        // Snapshot taken before UnitNewCompose receives the same entry, so the level and stat
        // deltas compare the state before and after composing.
        PlayerMonsterData   dataTempMon1            = listTempData[0].copy;
        PlayerMonsterData   dataNewMon1             = GC.UnitNewCompose(listTempData[0], listTempData);

        // Fills the experience bar: with nNewExp 30 and a need of 120 the fraction is 0.25. It is
        // 0 when either value is 0, which also avoids dividing by zero.
        float               fExp1                   = dataNewMon1.nNewExp > 0 
            && GC.CalcNeedExpMonster(dataNewMon1.nLevel, dataNewMon1.byGrade) > 0 ?
            (float)dataNewMon1.nNewExp / (float)GC.CalcNeedExpMonster(dataNewMon1.nLevel, dataNewMon1.byGrade)
            : 0.0f;

        BattleStat          basStatBefore1          = GC.CalcBaseStat(
            dataTempMon1.sID,
            dataTempMon1.bUpgrade,
            dataTempMon1.nUpgrade,
            false,
            false,
            dataTempMon1.nLevel,
            dataTempMon1.byGrade,
            dataTempMon1.listSkill,
            dataTempMon1.dictLevelUp,
            dataTempMon1.listNewEquipment,
            0);

        BattleStat          basStatAfter1           = GC.CalcBaseStat(
            dataNewMon1.sID,
            dataNewMon1.bUpgrade,
            dataNewMon1.nUpgrade,
            false,
            false,
            dataNewMon1.nLevel,
            dataNewMon1.byGrade,
            dataNewMon1.listSkill,
            dataNewMon1.dictLevelUp,
            dataNewMon1.listNewEquipment,
            0);

        PlayerMonsterData   dataTempMon2            = listTempData[1].copy;
        PlayerMonsterData   dataNewMon2             = GC.UnitNewCompose(listTempData[1], listTempData);

        float               fExp2                   = dataNewMon2.nNewExp > 0
            && GC.CalcNeedExpMonster(dataNewMon2.nLevel, dataNewMon2.byGrade) > 0 ?
            (float)dataNewMon2.nNewExp / (float)GC.CalcNeedExpMonster(dataNewMon2.nLevel, dataNewMon2.byGrade)
            : 0.0f;

        BattleStat          basStatBefore2          = GC.CalcBaseStat(
            dataTempMon2.sID,
            dataTempMon2.bUpgrade,
            dataTempMon2.nUpgrade,
            false,
            false,
            dataTempMon2.nLevel,
            dataTempMon2.byGrade,
            dataTempMon2.listSkill,
            dataTempMon2.dictLevelUp,
            dataTempMon2.listNewEquipment,
            0);

        BattleStat          basStatAfter2           = GC.CalcBaseStat(
            dataNewMon2.sID,
            dataNewMon2.bUpgrade,
            dataNewMon2.nUpgrade,
            false,
            false,
            dataNewMon2.nLevel,
            dataNewMon2.byGrade,
            dataNewMon2.listSkill,
            dataNewMon2.dictLevelUp,
            dataNewMon2.listNewEquipment,
            0);

        // Stat gains are truncated to int. An HP going from 140.2 to 152.7 shows as +12, and the
        // level gain is simply the level difference.
        itemChoiceMonCom.InitUnitCard(CardCmd.eMonComposeChoice,
                            dataTempMon1, null, true, 
                            dataNewMon1.nLevel - dataTempMon1.nLevel,
                            (int)(basStatAfter1.fCalcHP - basStatBefore1.fCalcHP),
                            (int)(basStatAfter1.fCalcAtk - basStatBefore1.fCalcAtk),
                            (int)(basStatAfter1.fCalcDef - basStatBefore1.fCalcDef),
                            fExp1, 1f, null,
                            dataNewMon1.listSkill);
        itemChoiceMonCom.InitUnitCard(CardCmd.eMonComposeChoice,
                            dataTempMon2, null, true,
                            dataNewMon2.nLevel - dataTempMon2.nLevel,
                            (int)(basStatAfter2.fCalcHP - basStatBefore2.fCalcHP),
                            (int)(basStatAfter2.fCalcAtk - basStatBefore2.fCalcAtk),
                            (int)(basStatAfter2.fCalcDef - basStatBefore2.fCalcDef),
                            fExp2, 1f, null,
                            dataNewMon2.listSkill);
        itemChoiceMonCom.InitMonComposeCard(CardCmd.eMonComposeChoice);
    }

    /// <summary>
    /// Stores the chosen base monster. The confirm button is visible only while the card reports
    /// itself as clicked.
    /// </summary>
    public void SelectMonComposeChoice(PlayerMonsterData data, bool bClick)
    {
        dataChoiceMon   = data;
        btnChoiceConfirm.gameObject.SetActive(bClick);
    }

    /// <summary>
    /// Without a chosen base, falls back to the plain compose of the material list after the
    /// material check. With one, it composes from copies of the materials around the chosen base,
    /// adds the result, shows the combination, and then removes every material by uID.
    /// </summary>
    public void OnChoiceMonCompose()
    {
        SetTopDesc(false, string.Empty);

        if(dataChoiceMon       == null)
        {
            if (!GC.CheckComposeMaterial(listChoiceMaterial)) return;
            GC.UnitCompose(listChoiceMaterial);

        } else
        {
            List<PlayerMonsterData>     listTempData    = new List<PlayerMonsterData>();
            foreach (PlayerMonsterData item in listChoiceMaterial)
            {
                listTempData.Add(item.copy);
            }

            PlayerMonsterData           newMonster          = GC.UnitNewCompose(dataChoiceMon, listTempData);
            GC.CreateNewPlayerMonster(newMonster, false);
            // Only the first two materials appear in the combine animation; the loop below removes
            // all of them.
            ShowCombineMonsters(new PlayerMonsterData[] { listChoiceMaterial[0], listChoiceMaterial[1] }, newMonster);
            for(int n = 0 ; n < listChoiceMaterial.Count ; n++)
            {
                GC.RemovePlayerMonster(listChoiceMaterial[n].uID, false);
            }
        }

        eNowSceneTypeSub = SceneType.eNone;
        RefreshBatchMonster();
        WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
    }

    /// <summary>
    /// Leaves the choice view, clears the selected materials and rebuilds the compose list, so the
    /// player picks again from scratch.
    /// </summary>
    public void CancleMonComposeChoice()
    {
        goUIChoiceMonCompose.SetActive(false);
        listComposeMon.Clear();
        SettingUI(UIActionType.eMonsterCompose, true, string.Empty);
        InitMonsterComposeList();
    }

    /// <summary>
    /// Turns a monster into equipment for a soul price. The price check comes first and shows a
    /// message without changing anything when it fails.
    /// </summary>
    public void OnConsciousness(PlayerMonsterData data)
    {
        if (GC.uRefSoul < GC.GetConsciousnessPrice(data.sID))
        {
            SetMsg("ui_scarce_soul", true);
            return;
        }

        // Copy kept so the converted monster can still be shown after it is removed from the
        // player.
        PlayerMonsterData targetMon = data.copy;

        // Derives the equipment id from the unit id. A eHeroFallen unit 20007 maps to 2007, and
        // any other unit such as 15 maps to 1015. The result is cast to short.
        if (BData.GetUnit(data.sID).eUnitType == UnitType.eHeroFallen)
        {
            GC.dataTempEquipment = GC.GetNewPlayerEquipmentData((short)(2000 + (data.sID - 20000)));
        }
        else
        {
            GC.dataTempEquipment = GC.GetNewPlayerEquipmentData((short)(1000 + data.sID));
        }

        GC.RemovePlayerMonster(data.uID, true);
        GC.uSoul -= GC.GetConsciousnessPrice(data.sID);
        // Adds grade plus one, so a grade 0 monster adds 1 to the total.
        GC.nTotalConsMonsterGrade += targetMon.byGrade + 1;
        ShowChangeMonsterToEquipment(targetMon, GC.dataTempEquipment, true);

        SettingUI(UIActionType.eCompareAndList, true, string.Empty);
        // Opens the compare list for the new equipment so it can be placed on a monster. The dark
        // dealer selection is then cleared so no stale pick carries over.
        InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet, true);
        SetTopDesc(true, BData.GetStrings("UI0157"));
        PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");

        itemSelectDarkDealerItem = null;
        listSelectDarkDealerItem.Clear();
    }

}
