/*
 * Applies the player's pick from a card-selection screen on the defence page and fills the monster
 * card lists that lead to those picks. OnSelectCard branches on eCardSelectCmd and the picked
 * value objSeleItem. Each branch changes game state through GC, builds result cards or animations,
 * and then either moves to the next scene or opens another UI. The compare, monster and compose
 * lists reuse pooled ScrollItemCard objects, and SortPlayersMonsters orders them using a sort type
 * stored in PlayerPrefs. These methods share eCardSelectCmd, eNowSceneTypeSub and listComposeMon,
 * so the command set when a list opens decides which branch a later pick reaches.
 */
using BehaviorDesigner.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public partial class pageDefence : UIMgr
{
    #region DefectList

    /// <summary>
    /// Runs once for a pick. It hides the save button, stops the card reveal, plays a particle
    /// burst on scaled cards and then applies the command. Afterwards it may save, but only if the
    /// branch did not return early.
    /// </summary>
    public void OnSelectCard()
    {
        // With no pending command nothing is hidden, applied or saved.
        if (eCardSelectCmd == CardCmd.eNone) return;
        goCardSelectSave.SetActive(false);    
        // Stops the reveal coroutine so it cannot keep changing cards after the choice is made.
        if (crShowCardSelect != null) StopCoroutine(crShowCardSelect);
        if (goUICardSelect.activeInHierarchy)
        {
            for (int n = 0; n < listCardSelectItem.Count; n++)
            {
                // Only cards whose x scale is not exactly 1.0 get the particle burst. Cards at
                // rest scale are skipped.
                if(listCardSelectItem[n].transform.localScale.x != 1.0f)
                    ParticleMgr.Play("UICardSelect", listCardSelectItem[n].transform.position);
            }
        }
        // objSeleItem is boxed, and each branch casts it to the type its command implies: a long
        // uID, a short sID, a key enum or a data object. Most branches return when it is null, and
        // that return also skips the save check at the end.
        switch (eCardSelectCmd)
        {
            case CardCmd.ePrisonerNowFallen:
                // The unboxing only works if the uID was boxed as a long; a value boxed as another
                // numeric type throws.
                PlayerPrisonerData dataPrisoner = GC.GetPlayerPrisoner((long)objSeleItem);
                OnDecadence(dataPrisoner, true, true);
                NextScene(true);
                break;

            case CardCmd.eRoomLvUpItem:
                if (objSeleItem == null) return;
                PlayerAreaData cardLvUpItemRoom = (PlayerAreaData)objSeleItem;
                // The copy is taken before GC.AddRoomExpFromStore, so the first card shows the
                // room before the change and the third card shows the returned result.
                PlayerAreaData cardLvUpItemRoomBefore = cardLvUpItemRoom.copy;
                PlayerAreaData resultRoomLvUpItem = GC.AddRoomExpFromStore(GC.GetPlayerAreaData(cardLvUpItemRoom.uID));
                eNowSceneTypeSub = SceneType.eNone;
                // The before card and the middle level-up card go into this list, and
                // CombineAnimation moves them together onto the after card, which it receives
                // separately.
                List<RectTransform> listRoomLvUpItem = new List<RectTransform>();

                ScrollItemCard itemRoomLvUpItemBefor = NextShowCard;
                itemRoomLvUpItemBefor.InitRoomCard(CardCmd.eRoomDetail, cardLvUpItemRoomBefore, false, 0, 0, 1.0f);
                listRoomLvUpItem.Add(itemRoomLvUpItemBefor.rtTransform);

                ScrollItemCard itemLvUpItemRoomMid = NextShowCard;
                itemLvUpItemRoomMid.InitSimpleCard(CardCmd.eRoomLvUp, BData.GetStrings("ui_room_levelup"), BData.GetAction(TaskKey.eRoomDealer).strName, BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp"), GC.vLevelUpCardSize);
                listRoomLvUpItem.Add(itemLvUpItemRoomMid.rtTransform);

                ScrollItemCard itemLvUpItemRoomAfter = NextShowCard;
                itemLvUpItemRoomAfter.InitRoomCard(CardCmd.eRoomDetail, resultRoomLvUpItem, false, 0, 0, 1.0f);

                StartCoroutine(CombineAnimation(listRoomLvUpItem, itemLvUpItemRoomAfter.rtTransform, true));
                NextScene(true);
                break;

            case CardCmd.eMonsterLvUpItem:
                if (objSeleItem == null) return;
                PlayerMonsterData cardLvUpItemMon = (PlayerMonsterData)objSeleItem;
                // Same before, middle and after layout as the room branch. The copy is taken
                // before experience from the store is added.
                PlayerMonsterData cardLvUpItemMonBefore = cardLvUpItemMon.copy;
                PlayerMonsterData resultMonLvUpItem = GC.AddMonsterExpFromStore(GC.GetPlayerMonster(cardLvUpItemMon.uID));
                eNowSceneTypeSub = SceneType.eNone;
                List<RectTransform> listMonLvUpItem = new List<RectTransform>();

                ScrollItemCard itemLvUpItemMonBefore = NextShowCard;
                itemLvUpItemMonBefore.InitUnitCard(CardCmd.eUnitDetail, cardLvUpItemMonBefore);
                listMonLvUpItem.Add(itemLvUpItemMonBefore.rtTransform);

                ScrollItemCard itemLvUpItemMonMid = NextShowCard;
                itemLvUpItemMonMid.InitSimpleCard(CardCmd.eMonsterLvUp, BData.GetStrings("ui_monster_levelup"), BData.GetAction(TaskKey.eMonsterDealer).strName, BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon"), GC.vLevelUpCardSize);
                listMonLvUpItem.Add(itemLvUpItemMonMid.rtTransform);

                ScrollItemCard itemLvUpItemMonAfter = NextShowCard;
                itemLvUpItemMonAfter.InitUnitCard(CardCmd.eUnitDetail, resultMonLvUpItem);

                StartCoroutine(CombineAnimation(listMonLvUpItem, itemLvUpItemMonAfter.rtTransform, true));
                NextScene(true);
                break;

            case CardCmd.ePrisoner:
                if (objSeleItem == null) return;
                // Here objSeleItem is a short sID rather than a uID.
                GC.CreateNewPlayerPrisoner((short)objSeleItem, 0.0f, true);
                // The eDragonHunterMark relic is removed only when it is held and the chosen sID
                // equals 10023. Any other prisoner leaves it in place.
                if (GC.CheckRelic(RelicKey.eDragonHunterMark) && (short)objSeleItem == 10023)
                {
                    GC.RemoveRelic(RelicKey.eDragonHunterMark);
                }
                NextScene(true);
                break;

            case CardCmd.eBook:
                if (objSeleItem == null) return;
                GC.AddBook((BookKey)objSeleItem);
                // The global:: prefix is required because, inside this class, GetRelic names the
                // method called in the eRelic branch.
                global::GetRelic.single.ShowBookAcquired((BookKey)objSeleItem);
                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                NextScene(true);
                break;

            case CardCmd.eSpAstrologerMon:
                if (objSeleItem == null) return;
                // This branch opens the skill-change UI instead of calling NextScene, so leaving
                // that screen is handled there.
                SettingUI(UIActionType.eUnitSkillChange, true, string.Empty);
                InitUnitSkillChangeUI((PlayerMonsterData)objSeleItem);
                break;
            
            case CardCmd.eMonEquipmentSet:
                if (objSeleItem == null) return;
                // This is the second step of equipping. The eEquipment branch stored
                // GC.dataTempEquipment and opened a compare list whose list command is
                // eMonEquipmentSet, so picking a monster there comes back here. dataEqui is read
                // before the equipment is attached so its sID is still available for the card.
                PlayerEquipmentData dataEqui = GC.dataTempEquipment;
                PlayerMonsterData resultMon = GC.AddMonsterEquipment((PlayerMonsterData)objSeleItem, GC.dataTempEquipment);
                eNowSceneTypeSub = SceneType.eNone;

                ScrollItemCard equipmentMonResultItem = NextShowCard;
                equipmentMonResultItem.InitUnitCard(CardCmd.ePlayerMonsterDetail, resultMon);

                ScrollItemCard equipmentItem = NextShowCard;
                equipmentItem.InitEquipmentCardForDic(BData.GetEquipment(dataEqui.sID));

                StartCoroutine(SetEquipmentAnimation(equipmentItem.rtTransform, equipmentMonResultItem.rtTransform, equipmentMonResultItem.imgMonEquipment));
                // The scene advance goes through WaitAndActionEnter with a zero delay and the name
                // "NextScene", rather than a direct call.
                WaitAndActionEnter(0.0f, "NextScene");
                break;

            case CardCmd.eEquipment:
            case CardCmd.eRareEquipment:
                if (objSeleItem == null) return;
                // The equipment is held in GC.dataTempEquipment until a monster is picked in the
                // compare list.
                GC.dataTempEquipment = (PlayerEquipmentData)objSeleItem;
                SettingUI(UIActionType.eCompareAndList, true, string.Empty);
                InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet, true);
				SetTopDesc(true, BData.GetStrings("UI0157"));
                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                break;

            case CardCmd.eMWComposeItem:
				SetTopDesc(false, string.Empty);
                // Composes the monsters collected in listComposeMon by the compare list that the
                // eMWCompose branch opened.
                GC.MWCompose(listComposeMon);
                RefreshBatchMonster();
                eNowSceneTypeSub = SceneType.eNone;
                WaitAndSettingUIUnder(0, 0.5f, 2.5f, 1.0f, false, UIActionType.eMonsterSet);
                break;

            case CardCmd.eMWCompose:
                // Clears any earlier picks and opens the compare list with eMWComposeItem as the
                // list command, so the next pick goes to the branch above. The top text fills [V1]
                // with the current count, which is 0 here, and [V2] with "2", because 2 + "" is
                // string concatenation.
                listComposeMon.Clear();
                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                SettingUI(UIActionType.eCompareAndList, true, string.Empty);
                InitCompareList(CardCmd.eUnitDetail, GC.current.dataMW, CardCmd.eMWComposeItem);
				SetTopDesc(true, BData.GetStrings("UI0155").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + ""));
                break;

            case CardCmd.eMonComposeItem:
                // Seeds the eMonComposeSkill random stream from the stored eMonsterCompose value
                // cast to int, before either compose path runs.
                GC.SetRandomSeed(RandomKey.eMonComposeSkill, (int)GC.GetLong(ValueKey.eMonsterCompose));
                // If eChoiceComposeMode has been bought, a choice screen opens instead of
                // composing directly. Both paths return with nothing changed when the materials
                // check fails, and that return also skips the save.
                if (GC.CheckBuyRebirthStoreItem(ValueKey.eChoiceComposeMode))
                {
                    if (!GC.CheckComposeMaterial(listComposeMon)) return;
                    InitChoiceMonCompose(listComposeMon);
                }
                else
                {
                    if (!GC.CheckComposeMaterial(listComposeMon)) return;
					SetTopDesc(false, string.Empty);
                    GC.UnitCompose(listComposeMon);
                    RefreshBatchMonster();
                    eNowSceneTypeSub = SceneType.eNone;
                    WaitAndSettingUIUnder(0.0f, 0.5f, 2.5f, 1.0f, false, UIActionType.eMonsterSet);
                }
                break;

            case CardCmd.eMonCompose:
                listComposeMon.Clear();
                // InitMonsterComposeList sets eCardSelectCmd to eMonComposeItem, so the next pick
                // reaches the branch above. The top text is then set again with the cleared count.
                InitMonsterComposeList();
                SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + ""));
                break;

            case CardCmd.eRoom:
                if (objSeleItem == null) return;
                // The picked room is appended to GC.listDungeonSetData before the dungeon-set UI
                // opens.
                GC.listDungeonSetData.Add((PlayerAreaData)objSeleItem);
                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                SettingUI(UIActionType.eDungeonSet, true, string.Empty);
                break;

            case CardCmd.eRelic:
                if (objSeleItem == null) return;
                GetRelic((RelicKey)objSeleItem);
                break;
            
            case CardCmd.eEgg:
                UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                // Puts "eCulture,3" at the front of GC.listCardSelector so the card selector
                // opened next shows it first. The eNoCultureSurvival quest is marked failed.
                GC.listCardSelector.Insert(0, "eCulture,3");
                SettingUI(UIActionType.eCardSelector, true, string.Empty);
                GC.SetQuestFail(QuestType.eNoCultureSurvival);
                break;

            case CardCmd.eCulture:
                if (objSeleItem == null) return;
                List<PlayerMonsterData> listNewMon = new List<PlayerMonsterData>();
                PlayerMonsterData oneMon = (PlayerMonsterData)objSeleItem;
                GC.CreateNewPlayerMonster(oneMon, false);
                listNewMon.Add(oneMon);
                // In the eTwinsEgg world a second monster is created from oneMon.copy and added to
                // the list shown as acquired.
                if (GC.CheckPlayerWorld(WorldKey.eTwinsEgg))
                {
                    GC.CreateNewPlayerMonster(oneMon.copy, false);
                    listNewMon.Add(oneMon.copy);
                }
                ShowAcquireMonster(listNewMon);
                UIMgr.PlaySoundOneShot("PowerUp04_culture");
                // The eBiography relic is made inactive rather than removed.
                if (GC.CheckRelic(RelicKey.eBiography))
                {
                    GC.InActiveRelic(RelicKey.eBiography);
                }
                SettingUI(UIActionType.eMonsterSet, true, string.Empty);
                break;

            case CardCmd.eRoomUpgradeItem:
               if (objSeleItem == null) return;
                // objSeleItem is a room uID. The area is fetched again after the upgrade for the
                // display.
                GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData((long)objSeleItem));
                ShowUpgradeRoom(GC.GetPlayerAreaData((long)objSeleItem));
                WaitAndSettingUIUnder(0.0f, 0.25f, 2.0f, 1.0f, true, UIActionType.eNone);
                break;

            case CardCmd.eMonUpgradeItem:
                if (objSeleItem == null) return;
                SetTopDesc(false, string.Empty);
                GC.UpgradePlayerMonster((PlayerMonsterData)objSeleItem);
                ShowUpgradeMonster((PlayerMonsterData)objSeleItem);
                WaitAndSettingUIUnder(0.0f, 0.25f, 2.0f, 1.0f, true, UIActionType.eNone);
                break;

                // 배치된 몬스터 바꾸기.
            case CardCmd.eMonChangeItem:
                if (objSeleItem == null) return;
                // Draws a random unlocked unit and redraws while it has the current monster's sID
                // or is eHeroFallen. With only one unlocked unit the loop never runs, so that unit
                // is used even if it matches.
                List<UnitData> defaultUnitList = BData.listUnlockMonster;

                PlayerMonsterData nowMon = GC.GetPlayerMonster((long)objSeleItem);
                UnitData newMon = defaultUnitList[GC.GetRandom(0, defaultUnitList.Count)];
                while (defaultUnitList.Count > 1 && (newMon.sID == nowMon.sID || newMon.eUnitType == UnitType.eHeroFallen))
                {
                    newMon = defaultUnitList[GC.GetRandom(0, defaultUnitList.Count)];
                }
                GC.ChangePlayerMonster(nowMon, newMon.sID);
                RefreshBatchMonster();
                NextScene(true);
                break;

            case CardCmd.eMonPromoteItem:
                if (objSeleItem == null) return;
                PlayerMonsterData monPromoteItem = GC.GetPlayerMonster((long)objSeleItem);
                PlayerMonsterData monPromoteItemBefore = monPromoteItem.copy;
                int nUpLevel = 0;
                // A monster below grade 5 is raised to grade 5 and given experience worth 10
                // levels; one already at grade 5 or higher gets 50 levels' worth.
                if (monPromoteItem.nGrade < 5)
                {
                    monPromoteItem.nGrade = 5;
                    nUpLevel = 10;
                }
                else
                {
                    nUpLevel = 50;
                }
                long nBonusExpPromoteItem = 0;
                // Adds up the experience needed for each level from the current one. For example,
                // level 3 with nUpLevel 10 sums the costs for levels 3 through 12 at the monster's
                // grade. AutoLevelUpMonster then turns that experience into levels.
                for (int n = 0; n < nUpLevel; n++)
                {
                    nBonusExpPromoteItem += GC.CalcNeedExpMonster(monPromoteItem.nLevel + n, monPromoteItem.byGrade);
                }
                monPromoteItem.nNewExp += nBonusExpPromoteItem;
                GC.AutoLevelUpMonster(monPromoteItem, true);
                ShowChangeMonster(monPromoteItemBefore, monPromoteItem);
                WaitAndSettingUIUnder(0, 0.25f, 2.0f, 1.0f, true, UIActionType.eNone);
                break;

            case CardCmd.eRoomPromoteItem:
                if (objSeleItem == null) return;
                PlayerAreaData roomPromoteItem = GC.GetPlayerAreaData((long)objSeleItem);

                // Bonus experience is 10000 × (1 + floor(nRefDay / 100)). For example, nRefDay 0
                // to 99 gives 10000 and 250 gives 30000.
                long nBonusExpRoomPromoteItem = 10000 * (1 + Mathf.FloorToInt(GC.nRefDay / 100.0f));
                // The room is upgraded first, then the bonus is added, and AutoLevelUpRoom
                // converts the experience into levels.
                GC.UpgradePlayerAreaRoom(roomPromoteItem);
                GC.AddExpPlayerRoom(roomPromoteItem, nBonusExpRoomPromoteItem);
                GC.AutoLevelUpRoom(roomPromoteItem);
                ShowUpgradeRoom(roomPromoteItem);
                WaitAndSettingUIUnder(0, 0.25f, 2.0f, 1.0f, true, UIActionType.eNone);
                break;

            case CardCmd.eRoomChangeItem:
                if (objSeleItem == null) return;
                PlayerAreaData roomChangeItemBefore = GC.GetPlayerAreaData((long)objSeleItem);
                List<RoomKey> listRoomKeys = new List<RoomKey>();
                // Keeps rebuilding the candidates from GC.listRandomRoom until at least one key
                // passes the filters. Altar rooms, prisons, rooms with recipes and the room's
                // current type are all excluded.
                while (listRoomKeys.Count == 0)
                {
                    List<RoomKey> listRandom = GC.listRandomRoom;
                    for (int n = 0; n < listRandom.Count; n++)
                    {
                        RoomData roomData = BData.GetRoom(listRandom[n]);
                        if (roomData.bAlter) continue;
                        // 감옥 제외
                        if (roomData.bPrison) continue;
                        if (roomData.listRecipe.Count > 0) continue;
                        if (roomChangeItemBefore.eRoomID == listRandom[n]) continue;
                        listRoomKeys.Add(listRandom[n]);
                    }
                }
                PlayerAreaData resultroomChangeItem = GC.GetNewPlayerRoom(listRoomKeys[GC.GetRandom(0, listRoomKeys.Count)]);
                // The new room is given the old room's accumulated experience and levelled up. It
                // is then stored under the old uID so it takes the old room's place.
                resultroomChangeItem.nNewExp += GC.GetAccuRoomExp(roomChangeItemBefore);
                GC.AutoLevelUpRoom(resultroomChangeItem);
                GC.CreateNewPlayerRoom(roomChangeItemBefore.uID, resultroomChangeItem);
                
                RefreshDungeon(false);
                NextScene(true);

                // Starts after NextScene, with true and 1.5f.
                StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
                break;

            case CardCmd.eRoomDestroyItem:
            // Both destroy commands remove the area by its uID and refresh the dungeon view.
            case CardCmd.eRoomDestroyPromoteFailItem:
                if (objSeleItem == null) return;
                GC.RemovePlayerArea((long)objSeleItem);
                RefreshDungeon(false);
                NextScene(true);
                break;

            case CardCmd.eRelicDestroyItem:
                if (objSeleItem == null) return;
                GC.RemoveRelic((RelicKey)objSeleItem);
                NextScene(true);
                break;

            case CardCmd.eMonDestroyItem:
                if (objSeleItem == null) return;
                GC.RemovePlayerMonster((long)objSeleItem);
                RefreshBatchMonster();
                NextScene(true);
                break;

        }
        // Saves only when a last action point exists, the task card at its [0,0] and [0,1]
        // coordinates is eEvent, and the last event was not eBattle. Branches that returned early
        // never get here.
        if(GC.current.arrLastActionPoint != null && 
            GC.GetTaskCard(GC.current.arrLastActionPoint[0, 0], GC.current.arrLastActionPoint[0, 1]) == TaskKey.eEvent
            && GC.current.eLastActionEventKey != EventKey.eBattle)
            SaveData();
    }

    /// <summary>
    /// Hides every pooled compare card, scrolls back to the start and refills the cards in sorted
    /// order. It reads eCardSelectCmd, so the caller must set it first.
    /// </summary>
    public void SortCompareMonster(bool isInit = true)
    {
		for (int n = 0; n < listMWComposeMon.Count; n++)
		{
			listMWComposeMon[n].gameObject.SetActive(false);
		}
		ScrollRectCompareItems.horizontalNormalizedPosition = 0;
		List<PlayerMonsterData> listMons = GC.GetPlayerMonsterList(true);
        List<MonsterDataAddBattleStat> monstersAddBattleStat;


        // For equipment setting, the dataMW card is placed ahead of the sorted monsters, and the
        // sort type is stored under its own key, separate from compose.
        if (eCardSelectCmd.Equals(CardCmd.eMonEquipmentSet))
        {
            GetMWComposeItem().InitUnitCard(eCardSelectCmd, GC.current.dataMW);
            monstersAddBattleStat = SortPlayersMonsters(BtCompareSortText, isInit, listMons,"monsterSortEquipment");

        }
        else
        {
            monstersAddBattleStat = SortPlayersMonsters(BtCompareSortText, isInit, listMons, "monsterSortCompose");
        }
    
		// Clears the current selection and hides the confirm button, so a fresh pick is needed
		// after every re-sort.
		SetSelectItem(ItemType.eUnit, null);
		goMWComposeConfirm.SetActive(false);
		for (int n = 0; n < monstersAddBattleStat.Count; n++)
		{
			GetMWComposeItem().InitUnitCard(eCardSelectCmd, monstersAddBattleStat[n].data);
		}
		UIMgr.PlaySoundOneShot("DropScroll02");
	}

	// 몬스터 장비
	public void InitCompareList(CardCmd _compareCardCmd, System.Object dataCompare, CardCmd _listCmd, bool bIncludeMW = false)
    {
        // Must be set before SortCompareMonster runs, and it is also what routes the later pick in
        // OnSelectCard.
        eCardSelectCmd = _listCmd;
        goMWComposeBack.SetActive(false);
        goMWComposeConfirm.SetActive(false);

        // The compare card shows a monster or a piece of equipment. Any other command leaves it as
        // it was.
        if (_compareCardCmd == CardCmd.eUnitDetail)
        {
           itemMWComposeCard.InitUnitCard(_compareCardCmd, (PlayerMonsterData)dataCompare);
        }else if(_compareCardCmd == CardCmd.eEquipmentDetail)
        {
            itemMWComposeCard.InitEquipmentCard(_compareCardCmd, (PlayerEquipmentData)dataCompare);
        }

        if (bIncludeMW)
        {
            GetMWComposeItem().InitUnitCard(eCardSelectCmd, GC.current.dataMW);
        }

        // Setting the sub-scene makes NextSceneForCompareList ask for confirmation before the
        // unfinished step is skipped.
        if (eCardSelectCmd.Equals(CardCmd.eMonEquipmentSet))
        {
            eNowSceneTypeSub = SceneType.eMonsterEquipmentSetting;
        }
        else if (eCardSelectCmd.Equals(CardCmd.eMWComposeItem))
        {
            eNowSceneTypeSub = SceneType.eMawangCompose;
        }

        SortCompareMonster(true);
    }

    /// <summary>
    /// Leaving an unfinished equipment or compose step asks for confirmation under its own yes/no
    /// key. Otherwise it moves straight to the next scene.
    /// </summary>
    public void NextSceneForCompareList()
    {
        if (eNowSceneTypeSub == SceneType.eMonsterEquipmentSetting)
        {
            UIMgr.SetYesOrNo("SkipMonEquipSet", BData.GetStrings("UI0170"));
            return;
        }

        if (eNowSceneTypeSub == SceneType.eMawangCompose)
        {
            UIMgr.SetYesOrNo("SkipMWCompose", BData.GetStrings("UI0171"));
            return;
        }

        NextScene(true);
    }

	// 몬스터 리스트
	public void InitMonsterList()
	{
        textMonsterTitle.text = BData.GetStrings("UI0112");
        // The title image width is (text preferred width + 70) × 1.3. For example, a width of 100
        // gives 221.
        imgMonsterTitle.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (textMonsterTitle.preferredWidth + 70) * 1.3f);

        RectTransform rt = (RectTransform)ScrollRectMonsterLists.transform;
        // Only the left edge is changed, fixed at 350; the bottom offset is kept.
        rt.offsetMin = new Vector2(350, rt.offsetMin.y);


        MWMonsterLists.InitUnitCard(CardCmd.ePlayerMonView, GC.current.dataMW);
        SortMonsterList(true);
        goPlayerMonsterListSort.gameObject.SetActive(true);
	}

	public void SortMonsterList(bool isInit = false)
	{
		for (int n = 0; n < listMonsterLists.Count; n++)
		{
			listMonsterLists[n].gameObject.SetActive(false);
		}

		ScrollRectMonsterLists.horizontalNormalizedPosition = 0;
		// Passes false here, while the compare, compose and astrologer lists pass true.
		List<PlayerMonsterData> listMons = GC.GetPlayerMonsterList(false);


        List<MonsterDataAddBattleStat> monstersAddBattleStat = SortPlayersMonsters(BtTextMonsterList, isInit, listMons, "monsterList");

        for (int n = 0; n < monstersAddBattleStat.Count; n++)
		{
			GetMonsterListItem().InitUnitCard(CardCmd.ePlayerMonView, monstersAddBattleStat[n].data);
		}
		UIMgr.PlaySoundOneShot("DropScroll02");
	}

    /// <summary>
    /// Reads the stored SortType under SortKey, defaulting to 1. On a call where isInit is false it
    /// advances one step, with eGrade wrapping to eHP and every other type moving to the next enum
    /// value. For example, a stored eHP with isInit false becomes eHP + 1 and is saved. With isInit
    /// true the stored type is shown and reused unchanged.
    /// </summary>
    private List<MonsterDataAddBattleStat> SortPlayersMonsters(Text BtSortText, bool isInit, List<PlayerMonsterData> listMon, string SortKey)
    {
        SortType monsterSort = (SortType)PlayerPrefs.GetInt(SortKey, 1);
        if (!isInit)
        {
            
            if (monsterSort == SortType.eGrade)
            {
                monsterSort = SortType.eHP;
            }
            else
            {
                monsterSort += 1;
            }
        }
        SettingSortText(BtSortText, monsterSort);
        List<MonsterDataAddBattleStat> listMonAddBattleStat = new List<MonsterDataAddBattleStat>();
        for (int n = 0; n < listMon.Count; n++)
        {
            listMonAddBattleStat.Add(new MonsterDataAddBattleStat(listMon[n]));
        }


        // Sorts with CompareTo for the chosen type and then reverses, so the final order is the
        // opposite of CompareTo's order.
        listMonAddBattleStat.Sort((MonsterDataAddBattleStat x, MonsterDataAddBattleStat y) => { return x.CompareTo(y, monsterSort); });
        listMonAddBattleStat.Reverse();

        // Saving the type makes the next call with isInit true reopen the list in the same order.
        PlayerPrefs.SetInt(SortKey, (int)monsterSort);
        return listMonAddBattleStat;
    }

	/// <summary>
	/// Adds the dataMW card first and then each monster, then resets the clicked state of all
	/// cards.
	/// </summary>
	public void InitTopbarPlayerCardList()
    {
		GetTopbarMonViewListItem().InitUnitCard(CardCmd.ePlayerMonView, GC.current.dataMW);
		List<PlayerMonsterData> listMons = GC.GetPlayerMonsterList(true);
		for (int n = 0; n < listMons.Count; n++)
		{
			GetTopbarMonViewListItem().InitUnitCard(CardCmd.ePlayerMonView, listMons[n]);
		}
		AllCardUnClick();
	}
    #endregion

    #region MonsterCompose
    /// <summary>
    /// Opens the compose screen and sets eCardSelectCmd to eMonComposeItem. It hides both material
    /// slots, fills the list, clears listComposeMon and shows Next instead of Select. It also marks
    /// the sub-scene so that skipping asks for confirmation, and shows the 0 of 2 prompt.
    /// </summary>
    public void InitMonsterComposeList()
    {
        SettingUI(UIActionType.eMonsterCompose, true, string.Empty);
        eCardSelectCmd = CardCmd.eMonComposeItem;
        monsterComposeFirst.gameObject.SetActive(false);
        monsterComposeSecond.gameObject.SetActive(false);
        SortMonsterComposeList(true);
        listComposeMon.Clear();
        goMonsterComposeSelect.SetActive(false);
        goMonsterComposeNext.SetActive(true);
        eNowSceneTypeSub = SceneType.eMonsterCompose;
        SetTopDesc(true, BData.GetStrings("UI0148").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", 2 + ""));
    }

    public void NextSceneFroMonsterCompose()
    {
        if(eNowSceneTypeSub == SceneType.eMonsterCompose)
        {
            UIMgr.SetYesOrNo("SkipMonCompose", BData.GetStrings("UI0172"));
            return;
        }
        NextScene(true);
    }

    /// <summary>
    /// The monster equal to listComposeMon[0] goes in the first slot. Any other monster in
    /// listComposeMon goes in the second slot, where the last one found wins. All remaining
    /// monsters are placed on pooled target cards.
    /// </summary>
    public void SortMonsterComposeList(bool isInit = false)
    {
        for (int n = 0; n < listMonsterComposeTargetLists.Count; n++)
        {
            listMonsterComposeTargetLists[n].gameObject.SetActive(false);
        }
        ScrollRectMonsterComposeLists.horizontalNormalizedPosition = 0;
        List<PlayerMonsterData> listMons = GC.GetPlayerMonsterList(true);

        List<MonsterDataAddBattleStat> monstersAddBattleStat = SortPlayersMonsters(txtMonsterComposeList, isInit, listMons, "monsterComposeList");
        for (int n = 0; n < monstersAddBattleStat.Count; n++)
        {
            if(listComposeMon.Count > 0 && listComposeMon[0] == monstersAddBattleStat[n].data)
            {
                monsterComposeFirst.InitUnitCard(CardCmd.eMonComposeItem, monstersAddBattleStat[n].data);
                monsterComposeFirst.isClick = true;
                continue;
            }
            if (listComposeMon.Contains(monstersAddBattleStat[n].data))
            {
                ScrollItemCard sic = GetMonsterListItem();
                monsterComposeSecond.InitUnitCard(CardCmd.eMonComposeItem, monstersAddBattleStat[n].data);
                monsterComposeSecond.isClick = true;
            }
            else
            {
                getMonsterComposeTarget().InitUnitCard(CardCmd.eMonComposeItem, monstersAddBattleStat[n].data);
            }
        }

        // Moves the list's left edge past the active slot. It uses the second slot's right edge ×
        // 1.05, otherwise the first slot's × 1.1, otherwise 0. For example, a second-slot
        // offsetMax.x of 400 gives 420. The pick area copies the same offset.
        if (monsterComposeSecond.gameObject.activeSelf)
        {
            rtMonsterComposeLists.offsetMin = new Vector2(monsterComposeSecond.rtTransform.offsetMax.x * 1.05f, rtMonsterComposeLists.offsetMin.y);
        }
        else if (monsterComposeFirst.gameObject.activeSelf)
        {
            rtMonsterComposeLists.offsetMin = new Vector2(monsterComposeFirst.rtTransform.offsetMax.x * 1.1f, rtMonsterComposeLists.offsetMin.y);
        }
        else
        {
            rtMonsterComposeLists.offsetMin = new Vector2(0, rtMonsterComposeLists.offsetMin.y);
        }

        rtMonsterComposeScrollPick.offsetMin = rtMonsterComposeLists.offsetMin;
        UIMgr.PlaySoundOneShot("DropScroll02");
    }

    /// <summary>
    /// Returns the first inactive pooled card. If every card is active it clones element 0 under
    /// the same parent at the same local position and adds the clone to the pool, so the pool must
    /// hold at least one card.
    /// </summary>
    ScrollItemCard getMonsterComposeTarget()
    {
        for(int n = 0; n < listMonsterComposeTargetLists.Count; n++)
        {
            if (!listMonsterComposeTargetLists[n].gameObject.activeSelf) return listMonsterComposeTargetLists[n];
        }

        ScrollItemCard cardNew = null;
        GameObject goItem = Instantiate(listMonsterComposeTargetLists[0].gameObject);
        goItem.transform.SetParent(listMonsterComposeTargetLists[0].transform.parent, false);
        goItem.transform.localScale = Vector2.one;
        goItem.transform.localPosition = listMonsterComposeTargetLists[0].transform.localPosition;
        cardNew = goItem.GetComponent<ScrollItemCard>();
        listMonsterComposeTargetLists.Add(cardNew);
        return cardNew;
    }
    #endregion



    public void RefreshMonsterAstrologerList()
    {
        for (int n = 0; n < listPlayerCardItem.Count; n++)
        {
            listPlayerCardItem[n].gameObject.SetActive(false);
        }
        // Copies into a new list, so sorting does not reorder the list returned by GC. dataMW is
        // inserted after the sort so it always stays first.
        List<PlayerMonsterData> listMons = new List<PlayerMonsterData>();
        listMons.AddRange(GC.GetPlayerMonsterList(true));
        mgrSortPlayerCardList.Sort(listMons);
        listMons.Insert(0, GC.current.dataMW);
        for (int n = 0; n < listMons.Count; n++)
        {
            // Each card uses eSpAstrologerMon, so a click leads to the skill-change branch in
            // OnSelectCard.
            GetListItem().InitUnitCard(CardCmd.eSpAstrologerMon, listMons[n]);
        }
        mgrSortPlayerCardList.gameObject.SetActive(true);
    }


    public void RefreshMonsterLevelUpList()
    {
        for (int n = 0; n < listPlayerCardItem.Count; n++)
        {
            listPlayerCardItem[n].gameObject.SetActive(false);
        }
        SetSelectItem(ItemType.eUnit, null);
        goPlayerCardListSelect.SetActive(false);
        List<PlayerMonsterData> listMons = GC.GetPlayerMonsterList(true);
        // Here the list returned by GC is sorted directly.
        mgrSortPlayerCardList.Sort(listMons);
        for (int n = 0; n < listMons.Count; n++)
        {
            ScrollItemCard item = GetListItem();
            item.InitUnitCard(CardCmd.eMonsterLvUpItem, listMons[n]);
            // The preview passes listMons[n].copy to AddMonsterExpFromStore. The eMonsterLvUpItem
            // branch later applies the experience to the stored monster it fetches by uID.
            item.SetUnitCompareDesc(listMons[n], GC.AddMonsterExpFromStore(listMons[n].copy));
        }
        mgrSortPlayerCardList.gameObject.SetActive(true);
    }
}
