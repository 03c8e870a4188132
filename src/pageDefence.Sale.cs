/*
 * Drives several screens of the defence page: tutorial paging, special monster modification,
 * succession, dungeon visit buffs, the auto attack toggle, room exchange and upgrade, hero upgrade
 * buffs, area damage and buffs, and monster and equipment sale. Most flows keep a selection in
 * page fields (sSpecialMonsterModiMain, dictSelectRoomExchange, listSaleMonsterUID,
 * listSaleEquipmentMon) and rebuild their UI with a matching Refresh or Init method after each
 * change. Room exchange runs Select, then Save, then Start. Sales recompute the price label on
 * every Add or Remove, and after a sale they rebuild the list, which empties the selection, before
 * saving.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;

public partial class pageDefence : UIMgr
{
    public void OnClickTutorialNextButton()
    {
        tutorialTextListPos = tutorialTextListPos + 1;
        // Stepping past the last text closes the tutorial before the list is indexed, so the
        // position is left equal to Count.
        if (tutorialTextListPos >= tutorialTextList.Count)
        {
            CloseTutorial();
            return;
        }
        TextTutorial.text = tutorialTextList[tutorialTextListPos];
        // The image list may be shorter than the text list. With 5 texts and 2 images, pages 0 and
        // 1 show an image with right-aligned text, and pages 2 to 4 hide the image and centre the
        // text at the top.
        if (tutorialImageList.Count > tutorialTextListPos)
        {
            imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
            imgTutorial.gameObject.SetActive(true);
            TextTutorial.alignment = TextAnchor.MiddleRight;
        }
        else
        {
            imgTutorial.gameObject.SetActive(false);
            TextTutorial.alignment = TextAnchor.UpperCenter;
        }


        if (tutorialTextListPos > 0)
        {
            goTutoBackButton.SetActive(true);
        }

        // On the last page the Next button hides. With 5 texts it hides once the position reaches
        // 4.
        if(tutorialTextListPos == tutorialTextList.Count - 1)
        {
            goTutoNextButton.SetActive(false);
        }
    }

    public void OnClickTutorialBackButton()
    {
        tutorialTextListPos = tutorialTextListPos - 1;
        // Stepping back from page 0 closes the tutorial instead of reading index -1.
        if (tutorialTextListPos < 0)
        {
            CloseTutorial();
            return;
        }
        TextTutorial.text = tutorialTextList[tutorialTextListPos];

        if (tutorialImageList.Count > tutorialTextListPos)
        {
            imgTutorial.sprite = tutorialImageList[tutorialTextListPos];
            imgTutorial.gameObject.SetActive(true);
            TextTutorial.alignment = TextAnchor.MiddleRight;
        }
        else
        {
            imgTutorial.gameObject.SetActive(false);
            TextTutorial.alignment = TextAnchor.UpperCenter;
        }

        // After a step back there is always a later page, so Next is shown again.
        goTutoNextButton.SetActive(true);
        if (tutorialTextListPos == 0)
        {
            goTutoBackButton.SetActive(false);
        }
    }


    #region MonsterSpecialModi
    /// <summary>
    /// Needs a selected item that is a PlayerMonsterData, because of the cast below. The gold check
    /// comes first, then the check on the monster's unit ID, and each failure shows its own message
    /// and leaves the UI unchanged.
    /// </summary>
    public void InitSpecialModiMonsterMake()
    {
        if (objSeleItem == null)
        {
            return;
        }

        // Gold is widened to long before the comparison with the eMonModi store price. Too little
        // gold shows UI0028.
        if ((long)GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eMonModi))
        {
            SetMsg(BData.GetStrings("UI0028"), true, false);
            return;
        }

        txtSpecialMonsterModiStart.text = BData.GetStrings("UI0223");
        textSpecialMonsterModiBack.text = BData.GetStrings("UI0203");

        // The unit ID stored here is read later by RefreshSpecialMonsterModiMaterial and
        // StartSpecialMonsterModi, so it must be set before either of them runs.
        sSpecialMonsterModiMain = ((PlayerMonsterData)objSeleItem).sID;
        if (GC.CheckSpecialModiMonster(sSpecialMonsterModiMain))
        {
            SetMsg(BData.GetStrings("UI0286"), true, false);
            return;
        }


        // Every material slot is hidden before the main item is drawn, so slots left over from an
        // earlier session do not show.
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            itemSpecialMonsterModi.listMaterialItem[i].gameObject.SetActive(false);
        }

        itemSpecialMonsterModi.InitItem(BData.GetUnit(sSpecialMonsterModiMain), rtTopBoard, null);

        SettingUI(UIActionType.eMonsterSpeicalModi, true);

        RefreshSpecialMonsterModiMaterial();

    }

    /// <summary>
    /// Hides every candidate card, collects the unit IDs of filled slots (uSelectID &gt; 0), then
    /// offers each owned monster whose sID is in the recipe and not already used. Exclusion is by
    /// unit ID, not by individual monster: once a slot holds a monster with sID 12, no other
    /// monster with sID 12 is offered.
    /// </summary>
    public void RefreshSpecialMonsterModiMaterial()
    {
        for (int i = 0; i < listSpecialMonsterModiMaterial.Count; i++)
        {
            listSpecialMonsterModiMaterial[i].gameObject.SetActive(false);
        }
        UnitData data = BData.GetUnit(sSpecialMonsterModiMain);
        List<PlayerMonsterData> listAll = GC.GetPlayerMonsterList(true);
        List<short> listUsedMaterial = new List<short>();
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            itemSpecialMonsterModi.listMaterialItem[i].uSelectID = itemSpecialMonsterModi.listMaterialItem[i].uSelectID;
            if (itemSpecialMonsterModi.listMaterialItem[i].uSelectID > 0)
            {
                listUsedMaterial.Add(itemSpecialMonsterModi.listMaterialItem[i].sUnitID);
            }
        }
        for (int i = 0; i < listAll.Count; i++)
        {
            if (!data.listRecipe.Contains(listAll[i].sID))
            {
                continue;
            }
            if (listUsedMaterial.Contains(listAll[i].sID))
            {
                continue;
            }
            itemSpecialMonsterModiMaterial.InitUnitCard(CardCmd.eMonModiMaterial, listAll[i]);
        }
    }

    /// <summary>
    /// Walks the slots in order and stops at the first slot that is empty or whose monster can no
    /// longer be found. Slots whose unit is not in the recipe are skipped. Example: with a recipe
    /// of 3, slot 0 valid, slot 1 empty and slot 2 valid, the loop ends at slot 1 and collects one
    /// material, so the shortage message appears.
    /// </summary>
    public void StartSpecialMonsterModi()
    {
        List<short> listRecipe = BData.GetUnit(sSpecialMonsterModiMain).listRecipe;
        List<PlayerMonsterData> listMaterial = new List<PlayerMonsterData>();
        for (int i = 0; i < itemSpecialMonsterModi.listMaterialItem.Count; i++)
        {
            long uKey = itemSpecialMonsterModi.listMaterialItem[i].uSelectID;
            if (uKey == 0 || GC.GetPlayerMonster(uKey) == null)
            {
                break;
            }
            if(!listRecipe.Contains(itemSpecialMonsterModi.listMaterialItem[i].sUnitID))
            {
                continue;
            }
            listMaterial.Add(GC.GetPlayerMonster(uKey));
        }
        // Only the counts are compared. The material list is then handed over as collected.
        if(listRecipe.Count>listMaterial.Count)
        {
            SetMsg(BData.GetStrings("ui_lack_specialmonster_material"), true, false);
            return;
        }

        GC.MakeSpecialModiMonster(sSpecialMonsterModiMain, listMaterial);

    #endregion
    }
    #region Succession
    /// <summary>
    /// Handles the two succession lists in turn. Monsters come first. The room branch then opens
    /// dungeon setup and, through bDungeonSetToMonSet, records whether monster setup must follow.
    /// With no rooms but with monsters it opens monster setup directly, and with neither the UI is
    /// left unchanged.
    /// </summary>
    public void Succession()
    {
        bool isMonsterSucc = GC.listSuccMonster.Count > 0;
        if (isMonsterSucc)
        {
            PlayerMonsterData data;
            int nValue = (int)GC.GetRebirthStoreFactor(ValueKey.eSuccessionMonsterLv);
            List<PlayerMonsterData> listSucc = new List<PlayerMonsterData>();
            // The loop works on its own copy of the succession list.
            listSucc.AddRange(GC.listSuccMonster);
            long nAddExp = 0;
            bool bUpgradeSucc = GC.GetBool(ValueKey.eSuccMonsterUpgrade);

            for (int i = 0; i < listSucc.Count; i++)
            {
                nAddExp = 0;
                data = listSucc[i];

                // The monster is taken out of the save dictionary before its uID changes. Later it
                // is added to dictMonster under the new uID.
                GC.current.dictSaveMonster.Remove(data);
                // The new uID comes from the eMonsterUID counter, raised by 1 for each monster.
                data.uID = GC.AddLong(ValueKey.eMonsterUID, 1);

                data.uBattleArea = 0;
                data.nNewExp = 0;
                data.nLevel = 0;
                data.bUpgrade = false;
                // Level-up history and equipment are cleared, so each succeeded monster restarts
                // from level 0.
                data.dictLevelUp.Clear();
                data.listNewEquipment.Clear();
                
                if(nValue > 0)
                {
                    nAddExp = 0;
                    // The loop bound is inclusive, so nValue 2 adds the experience needed for
                    // levels 0, 1 and 2 (three terms). nLevel was reset to 0 just above.
                    for(int j=0;j<=nValue;j++)
                    {
                        nAddExp += GC.CalcNeedExpMonster(data.nLevel + j, data.byGrade);
                    }
                    data.nNewExp += nAddExp;
                    // The accumulated experience is converted into levels before the monster is
                    // registered and optionally upgraded.
                    GC.AutoLevelUpMonster(data, true);
                }
                
                GC.current.dictMonster.Add(data.uID, data);
                if (bUpgradeSucc)
                {
                    GC.UpgradePlayerMonster(data);
                }
            }
        }
        
        // The upgrade flag is cleared on every call, whether or not monsters were processed, so it
        // applies to one succession only.
        GC.SetBool(ValueKey.eSuccMonsterUpgrade, false);
        if (GC.listSuccRoom.Count > 0)
        {

            List<PlayerAreaData> listSucc = new List<PlayerAreaData>();
            listSucc.AddRange(GC.listSuccRoom);
            // Rooms get a flat experience amount, not a per-level sum like monsters. With a factor
            // of 50, each room gains 50 experience and then auto-levels.
            if (GC.GetRebirthStoreFactor(ValueKey.eSuccessionRoomExp) > 0)
            {
                int nValue = (int)GC.GetRebirthStoreFactor(ValueKey.eSuccessionRoomExp);
                for (int i = 0; i < listSucc.Count; i++)
                {
                    PlayerAreaData data = listSucc[i];
                    data.nNewExp += nValue;
                    GC.AutoLevelUpRoom(data);
                }
            }
            GC.listDungeonSetData.AddRange(listSucc);
            SettingUI(UIActionType.eDungeonSet, true);
            GC.bDungeonSetToMonSet = isMonsterSucc;
        }
        else if (isMonsterSucc)
        {
            SettingUI(UIActionType.eMonsterSet, true);
        }
    }
    #endregion


	/// <summary>
	/// Rebuilds the totals from scratch on each call. For every living monster and each of its
	/// eDungeonVisit skills, every buff key adds its base value plus ceil(atkFac × fFixAtk) when
	/// atkFac &gt; 0. Example: base 10, factor 0.15 and attack 101 give 10 + ceil(15.15) = 26. The
	/// value and factor arrays are read by the same index as arrBuffKey, so they must be at least
	/// as long.
	/// </summary>
	public void RefreshDungeonVisitBuff()
    {
        dictDungeonVisitBuff.Clear();
        CC.SkillData temp;
        List<Unit> list = listAllMonster;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isDead)
            {
                continue;
            }

            for (int j = 0; j < list[i].listSkill.Count; j++)
            {
                temp = BData.GetSkill(list[i].listSkill[j]);
                if (temp.eType != CC.SkillType.eDungeonVisit)
                {
                    continue;
                }

                for (int k = 0; k < temp.arrBuffKey.Length; k++)
                {
                    AddDungeonVisitBuff(temp.arrBuffKey[k], temp.arrBuffValue[k] + (temp.arrBuffAtkFac[k] > 0 ? (long)System.Math.Ceiling((double)temp.arrBuffAtkFac[k] * (double)list[i].fFixAtk) : 0));
                }
            }
        }
    }

    /// <summary>
    /// Sums values per key, starting a missing key at 0. Two monsters giving 5 and 7 for the same
    /// key store 12.
    /// </summary>
    public void AddDungeonVisitBuff(BuffKey eID, long nValue)
    {
        if (!dictDungeonVisitBuff.ContainsKey(eID))
        {
            dictDungeonVisitBuff.Add(eID, 0);
        }
        dictDungeonVisitBuff[eID] += nValue;
    }

    /// <summary>
    /// Hides the control and stops when eAutoPower is not bought. Otherwise it copies the saved
    /// option into bMWAutoAtk and sets the knob colour and position. Off uses black and x -40 and
    /// clears auto power. On sets only r, g and b, so alpha keeps its previous value.
    /// </summary>
    void toggleAutoAtkStateChange()
    {
        bool isBought = GC.CheckBuyRebirthStoreItem(ValueKey.eAutoPower);
        goAutoAtkElt.SetActive(isBought);
        if (!isBought)
        {
            return;
        }
        bMWAutoAtk = GC.option.isAutoMWAtk;
        if (!bMWAutoAtk)
        {
            clAutoAtk = Color.black;
            v3AutoAtk.x = -40;
            RefreshPowerAuto(PowerKey.eNone);
        }
        else
        {
            clAutoAtk.r = 0.3411f;
            clAutoAtk.g = 0.2235f;
            clAutoAtk.b = 0.6431f;
            v3AutoAtk.x = 0;
            // The last used power wins, and eSelectedPower is the fallback when none was recorded.
            RefreshPowerAuto(GC.eLastPower != PowerKey.eNone ? GC.eLastPower : eSelectedPower);
        }
        imgToggleAutoAtk.color = clAutoAtk;
        trToggleAutoAtk.localPosition = v3AutoAtk;

    }

    /// <summary>
    /// The flipped option is saved before the visuals are refreshed from it.
    /// </summary>
    public void toggledAutoAtk()
    {
        GC.option.isAutoMWAtk = GC.option.isAutoMWAtk ? false : true;
        SaveManager.OptionDataSave();
        toggleAutoAtkStateChange();
    }

    #region RoomExchange
    /// <summary>
    /// Redraws the exchange state from dictSelectRoomExchange. Areas without a room, with eNone or
    /// holding a shrine get no marker. A selected area is marked green. An unselected one is red
    /// and visible only while fewer than two rooms are chosen. The exchange button appears once at
    /// least two are chosen.
    /// </summary>
    public void RefreshRoomExchange()
    {
        goSaveExchangeRoom.SetActive(false);
        for (int i = 0; i < listSelectedRoomExchangeItem.Count; i++)
        {
            listSelectedRoomExchangeItem[i].gameObject.SetActive(false);
        }
        List<PlayerAreaData> listRoomSet = new List<PlayerAreaData>(dictSelectRoomExchange.Values);

        // There are two fixed slots. A slot gets room data only when a selection exists at that
        // index, so with one room chosen the second pass calls ItemActive but not InitItem.
        for (int i = 0; i < 2; i++)
        {
            ScrollItemPlayerRoom item = nextSelectRoomExchange;
            item.ItemActive();
            if (i < listRoomSet.Count)
            {
                item.InitItem(listRoomSet[i]);
            }


        }

        List<Area> listArea = new List<Area>(dictArea.Values);
        for (int j = 0; j < listArea.Count; j++)
        {
            if (listArea[j].scRoom == null)
            {
                continue;
            }
            if (listArea[j].scRoom.eRoom == RoomKey.eNone)
            {
                continue;
            }
            if (BData.GetRoom(listArea[j].scRoom.eRoom).eRoomType == RoomType.eShrine)
            {
                continue;
            }
            if (dictSelectRoomExchange.ContainsKey(listArea[j].uAreaUID))
            {
                listArea[j].goBuildChk.SetActive(true);
                listArea[j].srBuildChk.color = new Color(0, 0.3f, 0.13f);
            }
            else
            {
                listArea[j].srBuildChk.color = new Color(0.44f, 0, 0);
                if (dictSelectRoomExchange.Count < 2)
                {
                    listArea[j].goBuildChk.SetActive(true);
                }
                else
                {
                    listArea[j].goBuildChk.SetActive(false);
                }
            }
        }

        goExchangeRoom.SetActive(dictSelectRoomExchange.Count >= 2);
    }



    /// <summary>
    /// Refuses a third room with UI0303. Otherwise the room only waits in dataTempSelectExchnRoom
    /// and the left card until SaveExchangeRoom commits it.
    /// </summary>
    public void SelectExchangeRoom(long uID)
    {
        if (dictSelectRoomExchange.Count >= 2)
        {
            SetMsg(BData.GetStrings("UI0303"), true, false);
            return;
        }

        dataTempSelectExchnRoom = GC.GetPlayerAreaData(uID);

        SettingLeftCard(ItemType.eRoom, dataTempSelectExchnRoom);

        goSaveExchangeRoom.SetActive(true);
    }

    public void SaveExchangeRoom()
    {
        goSaveExchangeRoom.SetActive(false);

        // Dictionary.Add throws if the same uID is already stored, and the call needs a pending
        // room from SelectExchangeRoom. The value stored is the room's copy property.
        dictSelectRoomExchange.Add(dataTempSelectExchnRoom.uID, dataTempSelectExchnRoom.copy);
        dataTempSelectExchnRoom = null;
        itemLeftCard.gameObject.SetActive(false);

        RefreshRoomExchange();
    }

    public void RemoveExchangeRoom(ScrollItemPlayerRoom item)
    {
        // A missing key is ignored. The view is refreshed either way.
        if (dictSelectRoomExchange.ContainsKey(item.data.uID))
        {
            dictSelectRoomExchange.Remove(item.data.uID);
        }

        RefreshRoomExchange();
    }

    /// <summary>
    /// Passes a separate list to ExchangeRoom, so whatever that call does to its argument leaves
    /// listExchange intact. listExchange is then used to queue particle effects for each exchanged
    /// area. Both the batch coroutine and the scene change wait 1.5 seconds.
    /// </summary>
    public void StartExchangeRoom()
    {
        goExchangeRoom.SetActive(false);
        List<PlayerAreaData> listExchange = new List<PlayerAreaData>(dictSelectRoomExchange.Values);
        List<PlayerAreaData> listTemp = new List<PlayerAreaData>();
        listTemp.AddRange(listExchange);

        GC.ExchangeRoom(listTemp);
        for (int i = 0; i < listExchange.Count; i++)
        {
            listBatchParticleArea.Add(listExchange[i].uID);
        }

        RefreshDungeon(false);
        
        GC.bDungeonSetToMonSet = true;
        StartCoroutine(ViewBatchRoomMonster(false, 1.5f));
        WaitAndActionEnter(1.5f, "NextScene");
    }
    #endregion


    #region HeroUpgrade
    /// <summary>
    /// Heroes receive five kinds of upgrade card effects and monsters two. Other units get nothing.
    /// Flat values truncate fValue, so 2.9 becomes 2. HP scaling rounds, so max HP 1234 × 0.05 =
    /// 61.7 gives 62. Day scaling uses Mathf.RoundToInt, which sends halves to even, so day 7 × 1.5
    /// = 10.5 gives 10.
    /// </summary>
    public void SetHeroUpgradeCard(Unit unit)
    {
        List<HeroUpgradeKey> listKey;
        if (unit.isHero)
        {
            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroImmune);
            for (int i = 0; i < listKey.Count; i++)
            {
                // Immunities are added before any buff, in the order of the card list.
                unit.AddImmune(BData.GetHeroUpgradeData(listKey[i]).eBuffkey);
            }

            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroGiveBuff);
            for (int i = 0; i < listKey.Count; i++)
            {
                unit.AddBuff(BData.GetHeroUpgradeData(listKey[i]).eBuffkey, (long)(int)BData.GetHeroUpgradeData(listKey[i]).fValue);
            }

            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroBuffByHP);
            for (int i = 0; i < listKey.Count; i++)
            {
                unit.AddBuff(BData.GetHeroUpgradeData(listKey[i]).eBuffkey, (long)Mathf.RoundToInt(unit.fFixMaxHP * BData.GetHeroUpgradeData(listKey[i]).fValue));
            }

            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroBuffByDay);
            for (int i = 0; i < listKey.Count; i++)
            {
                unit.AddBuff(BData.GetHeroUpgradeData(listKey[i]).eBuffkey, (long)Mathf.RoundToInt((int)GC.nRefDay * BData.GetHeroUpgradeData(listKey[i]).fValue));
            }


            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgHeroStatus);
            for (int i = 0; i < listKey.Count; i++)
            {
                unit.AddBuff(BData.GetHeroUpgradeData(listKey[i]).eBuffkey, (long)(int)BData.GetHeroUpgradeData(listKey[i]).fValue);
            }


        }
        else if (unit.isMonster)
        {
            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgMonGiveBuff);
            for (int i = 0; i < listKey.Count; i++)
            {
                unit.AddBuff(BData.GetHeroUpgradeData(listKey[i]).eBuffkey, (long)(int)BData.GetHeroUpgradeData(listKey[i]).fValue);
            }
            listKey = GC.GetPlayerHeroUpgradeCardByCmd(HeroUpgradeCmd.eUpgMonBuffByHP);
            for (int i = 0; i < listKey.Count; i++)
            {
                unit.AddBuff(BData.GetHeroUpgradeData(listKey[i]).eBuffkey, (long)Mathf.RoundToInt(unit.fFixMaxHP * BData.GetHeroUpgradeData(listKey[i]).fValue));
            }
        }
    }
    #endregion
    /// <summary>
    /// Nothing happens without MWUnit. The first listMWBuff.Count buffs fill the slots, with the
    /// selected key highlighted. Later buffs go through itemMWBuff without a highlight. With 3
    /// slots and 5 buffs, buffs 3 and 4 use itemMWBuff.
    /// </summary>
    public void RefreshMWBuff()
    {
        if (MWUnit == null)
        {
            return;
        }
        for (int i = 0; i < listMWBuff.Count; i++)
        {
            listMWBuff[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < MWUnit.listUnitBuff.Count; i++)
        {
            if (i < listMWBuff.Count)
            {
                listMWBuff[i].Refresh(MWUnit.listUnitBuff[i], MWUnit.GetBuffStack(MWUnit.listUnitBuff[i]), itemSelectBuff != null && itemSelectBuff.eKey == MWUnit.listUnitBuff[i]);
            }
            else
            {
                itemMWBuff.Refresh(MWUnit.listUnitBuff[i], MWUnit.GetBuffStack(MWUnit.listUnitBuff[i]), false);
            }
        }
    }

    public void SelectMWBuff(ScrollItemPlayerBuff item)
    {
        item.imgPick.gameObject.SetActive(true);
        itemBuffDesc.InitTooltipItem(BData.GetBuff(item.eKey).strName, GC.GetBuffDesc(item.eKey));
        // Remembered so the next RefreshMWBuff highlights the slot whose key matches.
        itemSelectBuff = item;
    }

    
    public void ShowBuffText(BuffKey eKey, int nCnt, int nTotal, Unit unit)
    {
        if(!GC.option.bShowBuffText)
        {
            return;
        }
        // eHardSkin never shows text, even with the option on.
        if(eKey == BuffKey.eHardSkin)
        {
            return;
        }
        // A positive nCnt is passed as true. Zero or negative is passed as false.
        nextBuffText.SetBuffText(eKey, nCnt > 0, nTotal, unit.transform.position);
    }
    

    /// <summary>
    /// Iterates its own list rather than the returned collection and skips null or dead units.
    /// Damage goes through CalcTakeDamage with no skill key. The eDeadManCity book effect is added
    /// to heroes after the damage, with no fresh check on isDead.
    /// </summary>
    public void DealDamageToArea(bool isHero, long uAreaID, float fDmg, bool bBookDeadManCity = false)
    {
        List<Unit> listUnit = new List<Unit>();
        listUnit.AddRange(GetUnitInArea(uAreaID, isHero));
        for (int i = 0; i < listUnit.Count; i++)
        {
            if (listUnit[i] == null)
            {
                continue;
            }
            if (listUnit[i].isDead)
            {
                continue;
            }
            listUnit[i].SetDamage(listUnit[i].CalcTakeDamage(fDmg, SkillKey.eNone));
            if(listUnit[i].isHero && bBookDeadManCity)
            {
                listUnit[i].AddBuff(BookKey.eDeadManCity);
            }
        }
    }

    /// <summary>
    /// Uses the same filtering as DealDamageToArea, so only living, non-null units of the chosen
    /// side get the buff.
    /// </summary>
    public void GiveBuffToArea(bool isHero, long uAreaID, BuffKey eID, long nBuff)
    {
        List<Unit> listUnit = new List<Unit>();
        listUnit.AddRange(GetUnitInArea(uAreaID, isHero));
        for (int i = 0; i < listUnit.Count; i++)
        {
            if (listUnit[i] == null)
            {
                continue;
            }
            if (listUnit[i].isDead)
            {
                continue;
            }
            listUnit[i].AddBuff(eID, nBuff);
        }
    }

    #region RoomUpgrade
    /// <summary>
    /// Resets every area marker to red first. GetPlayerAreaData must return a room, because its
    /// result is dereferenced. A room with eNone, a shrine or a room that cannot be upgraded clears
    /// both cards, still records the selection and hides the confirm button.
    /// </summary>
    public void SelectRoomUpgrade(long uID)
    {
        PlayerAreaData data = GC.GetPlayerAreaData(uID);
        List<Area> listArea = new List<Area>(dictArea.Values);
        for (int i = 0; i < listArea.Count; i++)
        {
            listArea[i].srBuildChk.color = new Color(0.44f, 0, 0);
        }

        if (data.eRoomID == RoomKey.eNone || data.eRoomID == RoomKey.eNone || BData.GetRoom(data.eRoomID).eRoomType == RoomType.eShrine || !data.isUpgradable)
        {
            SettingLeftCard(ItemType.eRoom, null);
            SettingRightCard(ItemType.eRoom, null);
            SetSelectItem(ItemType.eUID, data.uID);
            goRoomUpgradeConfirm.SetActive(false);
            return;
        }

        if (dictArea.ContainsKey(uID))
        {
            dictArea[uID].srBuildChk.color = new Color(0, 0.3f, 0.13f);
        }

        SetSelectItem(ItemType.eUID, data.uID, false);
        SettingLeftCard(ItemType.eRoom, data);
        // The upgrade is applied to data.copy for the right-hand preview, while the left card
        // shows data as it is.
        PlayerAreaData copy = data.copy;
        GC.UpgradePlayerAreaRoom(copy);
        SettingRightCard(ItemType.eRoom, copy);

        goRoomUpgradeConfirm.SetActive(true);
    }



    /// <summary>
    /// objSeleItem must hold a boxed long here. Unboxing any other type throws, and a null value
    /// hides the confirm button and returns. The upgrade is applied to the stored room data, which
    /// is then shown.
    /// </summary>
    public void StartRoomUpgrade()
    {
        SettingLeftCard(ItemType.eRoom, null);
        SettingRightCard(ItemType.eRoom, null);

        if (objSeleItem == null)
        {
            goRoomUpgradeConfirm.SetActive(false);
            return;
        }

        GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData((long)objSeleItem));
        ShowUpgradeRoom(GC.GetPlayerAreaData((long)objSeleItem));

        WaitAndSettingUIUnder(0, 0.25f, 2f, 1f, true);



    }


    #endregion

    #region Monster Sale
    /// <summary>
    /// Clears the selection before the price refresh, so the button shows the UI0329 text. Every
    /// owned monster is then sorted and listed.
    /// </summary>
    public void InitMonsterSale()
    {
        listSaleMonsterUID.Clear();
        RefreshSaleMosnterPrice();

        for (int i = 0; i < listMonsterSaleItem.Count; i++)
        {
            listMonsterSaleItem[i].gameObject.SetActive(false);
        }

        List<PlayerMonsterData> listAll = GC.GetPlayerMonsterList(true);
        mgrSortMonsterSale.Sort(listAll);

        for (int i = 0; i < listAll.Count; i++)
        {
            nextMonsterSaleItem.InitMonsterSale(listAll[i]);
        }
    }
    #endregion
    #region Equipment Sale
    public void InitEquipmentSale()
    {
        listSaleEquipmentMon.Clear();
        RefreshSaleEquipmentPrice();

        for (int i = 0; i < listEquipmentSaleItem.Count; i++)
        {
            listEquipmentSaleItem[i].gameObject.SetActive(false);
        }

        // Only monsters with equipment are offered. dataMW is added first when it has equipment,
        // and the sort decides its final place.
        List<PlayerMonsterData> listAll = GC.GetPlayerMonsterList(true);
        List<PlayerMonsterData> listTemp = new List<PlayerMonsterData>();

        if (GC.current.dataMW.listNewEquipment.Count > 0)
        {
            listTemp.Add(GC.current.dataMW);
        }

        for (int i = 0; i < listAll.Count; i++)
        {
            if (listAll[i].listNewEquipment.Count == 0)
            {
                continue;
            }
            listTemp.Add(listAll[i]);
        }

        mgrSortEquipmentSale.Sort(listTemp);

        for (int i = 0; i < listTemp.Count; i++)
        {
            nextEquipmentSaleItem.InitEquipmentSale(listTemp[i]);
        }


    }

    public void BackEquipmentSale()
    {
        eNowSceneTypeSub = SceneType.eNone;
        NextScene(true);

    }

    /// <summary>
    /// Sells only the first equipment piece of each selected entry. The pieces are captured before
    /// the sale call for the removal animation. A reference comparison spots dataMW, whose stats
    /// and HP display are then refreshed. The popup appears only for a positive price.
    /// InitEquipmentSale then empties the selection before saving.
    /// </summary>
    public void OnEquipmentSale()
    {
        if (listSaleEquipmentMon.Count == 0)
        {
            return;
        }

        bool bRefreshMW = false;
        List<PlayerEquipmentData> list = new List<PlayerEquipmentData>();
        for (int i = 0; i < listSaleEquipmentMon.Count; i++)
        {
            list.Add(listSaleEquipmentMon[i].listNewEquipment[0]);
            if (!bRefreshMW)
            {
                bRefreshMW = (object)listSaleEquipmentMon[i] == (object)GC.current.dataMW;
            }
        }

        int nPrice = GC.EquipmentSale(listSaleEquipmentMon);
        if (nPrice > 0)
        {
            PopupCardAnimation p = (PopupCardAnimation)AddPage("PopupCardAnimation");

            p.StartRemoveEquipmentCardAni(list);

            p.StartGetGoodsAni(ItemType.eGold, nPrice, 2);

            p.ExitPopup(4);
        }


        if (bRefreshMW && MWUnit != null)
        {
            obj.MWUnit.GetStat();
            obj.RefreshTopMWHP();
        }
        InitEquipmentSale();

        SaveData();
    }

    /// <summary>
    /// Adds up the sale price of each selected monster. A total of 0 shows the UI0329 text, and
    /// otherwise the total is grouped with N0, so 12345 shows as "12,345G" (the separator follows
    /// the current culture).
    /// </summary>
    public void RefreshSaleMosnterPrice()
    {
        int nPrice = 0;
        for (int i = 0; i < listSaleMonsterUID.Count; i++)
        {
            nPrice += GC.GetMonsterSalePrice(GC.GetPlayerMonster(listSaleMonsterUID[i]));
        }
        if (nPrice == 0)
        {
            textMonsterSaleBtn.text = BData.GetStrings("UI0329");
        }
        else
        {
            textMonsterSaleBtn.text = nPrice.ToString("N0") + "G";
        }
    }


    public void RefreshSaleEquipmentPrice()
    {
        int nPrice = 0;
        // Entries without equipment add nothing. Only the first piece is priced, which matches
        // what OnEquipmentSale sells.
        for (int i = 0; i < listSaleEquipmentMon.Count; i++)
        {
            List<PlayerEquipmentData> list = listSaleEquipmentMon[i].listNewEquipment;
            if (list.Count == 0)
            {
                continue;
            }
            nPrice += GC.GetEquipmentSalePrice(list[0]);
        }
        if (nPrice == 0)
        {
            textEquipmentSaleBtn.text = BData.GetStrings("UI0329");
        }
        else
        {
            textEquipmentSaleBtn.text = nPrice.ToString("N0") + "G";
        }
    }

    public void AddSaleEquipment(PlayerMonsterData data)
    {
        // Adding is a no-op for an entry already present, and the price label is recomputed either
        // way.
        if (!listSaleEquipmentMon.Contains(data))
        {
            listSaleEquipmentMon.Add(data);
        }

        RefreshSaleEquipmentPrice();
    }

    public void RemoveSaleEquipment(PlayerMonsterData data)
    {
        if (listSaleEquipmentMon.Contains(data))
        {
            listSaleEquipmentMon.Remove(data);
        }

        RefreshSaleEquipmentPrice();
    }

    public void AddSaleMonster(long UID)
    {
        // Adding a UID already in the list does nothing, and the price label is recomputed either
        // way.
        if (!listSaleMonsterUID.Contains(UID))
        {
            listSaleMonsterUID.Add(UID);
        }

        RefreshSaleMosnterPrice();
    }

    public void RemoveSaleMonster(long UID)
    {
        if (listSaleMonsterUID.Contains(UID))
        {
            listSaleMonsterUID.Remove(UID);
        }

        RefreshSaleMosnterPrice();
    }

    /// <summary>
    /// Copies of the selected monsters are taken before the sale call for the removal animation.
    /// The popup appears only when the returned price is positive. The batch view refreshes, and
    /// InitMonsterSale clears listSaleMonsterUID before the data is saved.
    /// </summary>
    public void MonsterSale()
    {
        if (listSaleMonsterUID.Count == 0)
        {
            return;
        }

        List<PlayerMonsterData> list = new List<PlayerMonsterData>();
        for (int i = 0; i < listSaleMonsterUID.Count; i++)
        {
            list.Add(GC.GetPlayerMonster(listSaleMonsterUID[i]).copy);
        }

        int nPrice = GC.MonsterSale(listSaleMonsterUID);
        if (nPrice > 0)
        {
            PopupCardAnimation p = (PopupCardAnimation)AddPage("PopupCardAnimation");
            p.StartRemoveCardAni(list);
            p.StartGetGoodsAni(ItemType.eGold, nPrice, 2);
            p.ExitPopup(4);
        }
        RefreshBatchMonster();
        InitMonsterSale();

        SaveData();
    }
    #endregion

    /// <summary>
    /// Clears the previous pick and stores the kind. Monsters sort by HP, and rooms and equipment
    /// by grade. Any other kind keeps the previous sort type and top description.
    /// </summary>
    public void OnFreeSelectItem(DicKinds eType)
    {

        SettingUI(UIActionType.eFreeSelectItem, true);
        itemSelectFreeItem = null;
        eFreeSelectKind = eType;

        switch (eType)
        {
            case DicKinds.eMonster:
                eFreeSelectSortType = SortType.eHP;
                SetTopDesc(true, BData.GetStrings("UI0257"));
                break;
            case DicKinds.eRoom:
                eFreeSelectSortType = SortType.eGrade;
                SetTopDesc(true, BData.GetStrings("UI0258"));
                break;
            case DicKinds.eEquipment:
                eFreeSelectSortType = SortType.eGrade;
                SetTopDesc(true, BData.GetStrings("UI0334"));
                break;
        }

        RefreshFreeSelectItemList(eType);
    }
}
