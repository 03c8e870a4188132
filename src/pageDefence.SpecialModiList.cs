/*
 * Applies goddess, skill, relic and rebirth effects to battle units, fills the two detail cards,
 * rebuilds the special-modification lists for rooms and monsters, and hides or schedules
 * defence-page UI. AddGoddessToHero and OnMWRoomEnter read ownership checks and values from GC and
 * turn them into buffs or damage on heroes, room monsters and MWUnit. The two Refresh methods
 * start coroutines that filter BData candidates by what GC says the player holds, then show the
 * matching pre-built list items ten per frame. The CheckSpecialModiAble overloads consume entries
 * from a dictionary the caller owns. WaitAndSettingUI and WaitAndAction run their work after a
 * WaitForSeconds delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CC;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Each active goddess effect adds one buff, with that effect's value as an integer, to the
    /// given unit. The checks are independent, so a unit can receive any number of these buffs in
    /// one call, added in the order listed here.
    /// </summary>
    public void AddGoddessToHero(Unit unit)
    {
        if (GC.CheckGoddess(GoddessType.eGoddessRage))
        {
            unit.AddBuff(BuffKey.eRage, GC.GetGoddessValue01ToInt(GoddessType.eGoddessRage));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessBlock))
        {
            unit.AddBuff(BuffKey.eBlock, GC.GetGoddessValue01ToInt(GoddessType.eGoddessBlock));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroMirror))
        {
            unit.AddBuff(BuffKey.eMirror, GC.GetGoddessValue01ToInt(GoddessType.eGoddessHeroMirror));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroSwift))
        {
            unit.AddBuff(BuffKey.eSwift, GC.GetGoddessValue01ToInt(GoddessType.eGoddessHeroSwift));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroElastic))
        {
            unit.AddBuff(BuffKey.eElastic, GC.GetGoddessValue01ToInt(GoddessType.eGoddessHeroElastic));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroHaste))
        {
            unit.AddBuff(BuffKey.eHaste, GC.GetGoddessValue01ToInt(GoddessType.eGoddessHeroHaste));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroFocus))
        {
            unit.AddBuff(BuffKey.eFocus, GC.GetGoddessValue01ToInt(GoddessType.eGoddessHeroFocus));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroHide))
        {
            unit.AddBuff(BuffKey.eHide, GC.GetGoddessValue01ToInt(GoddessType.eGoddessHeroHide));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessTrap))
        {
            unit.AddBuff(BuffKey.eTrapevade, GC.GetGoddessValue01ToInt(GoddessType.eGoddessTrap));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessEvade))
        {
            unit.AddBuff(BuffKey.eEvade, GC.GetGoddessValue01ToInt(GoddessType.eGoddessEvade));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessImmune))
        {
            unit.AddBuff(BuffKey.eImmune, GC.GetGoddessValue01ToInt(GoddessType.eGoddessImmune));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessShield))
        {
            unit.AddBuff(BuffKey.eShield, GC.GetGoddessValue01ToInt(GoddessType.eGoddessShield));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessRegen))
        {
            unit.AddBuff(BuffKey.eRegen, GC.GetGoddessValue01ToInt(GoddessType.eGoddessRegen));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessAbsorb))
        {
            unit.AddBuff(BuffKey.eAbsorb, GC.GetGoddessValue01ToInt(GoddessType.eGoddessAbsorb));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessUndead))
        {
            unit.AddBuff(BuffKey.eUndead, GC.GetGoddessValue01ToInt(GoddessType.eGoddessUndead));
        }
    }

    /// <summary>
    /// Runs when a unit enters the MW room and does nothing for non-heroes. Some effects target the
    /// entering hero and others target MWUnit or all room monsters; each is gated by its own skill,
    /// goddess, relic or rebirth check.
    /// </summary>
    public void OnMWRoomEnter(Unit unit, Room room)
    {
        if (!unit.isHero)
            return;

        // The flag is only ever set to true here, and only while MWUnit is alive; nothing in this
        // method clears it.
        if (!MWUnit.isDead)
            bMWRoomEnter = true;

        // 광명의 검 - 용사가 마왕 방 입장 시 방 몬스터의 버프를 제거하고 현재 체력 비례 피해를 준다.
        if (unit.CheckSkill(SkillKey.eLightBringer))
        {
            var fValue = unit.GetSkillValue01(SkillKey.eLightBringer);
            for (int i = 0; i < room.listMonster.Count; ++i)
            {
                if (room.listMonster[i] == null || room.listMonster[i].isDead)
                    continue;

                // Buffs are removed before the damage is dealt, so a shield or similar buff on the
                // monster cannot soak this hit. With fValue 0.3 and 200 current HP, the monster
                // takes 60 damage.
                room.listMonster[i].RemoveBuffAll();
                room.listMonster[i].SetDamage(room.listMonster[i].fCurrentHP * fValue);
            }
        }

        // 섯룩 - 마왕방 진입 시 헌터를 광념의 무기 상태로 만든다.
        if (unit.CheckSkill(SkillKey.eHolyWeapon))
        {
            unit.AddBuff(SkillKey.eHolyWeapon, unit);
        }

        // 혼돈의 종말 : 마왕방 입장 시 마왕 현재 체력 비례 피해
        if (GC.CheckGoddess(GoddessType.eGoddessBomb))
        {
            // The damage scales with MWUnit's current HP, not its maximum, so repeated entries hit
            // for less each time: at 0.2, 1000 HP takes 200 and the next entry 800 HP takes 160.
            MWUnit.SetDamage(MWUnit.fCurrentHP * GC.GetGoddessValue01(GoddessType.eGoddessBomb), false);
        }

        // 매혹의 장신구 : 마왕에게 입장 시 용사에게 매혹 걸기
        if (GC.CheckRelic(RelicKey.eCharmMawangRoom))
        {
            // Charm takes the relic's value as it is, as the whip's charm takes its power's.
            unit.AddBuff(BuffKey.eCharm, GC.GetRelicValue01(RelicKey.eCharmMawangRoom));
        }

        // 방어의 장신구 : 마왕에게 입장 시 마왕에게 방어 걸기
        if (GC.CheckRelic(RelicKey.eShieldMWRoom))
        {
            MWUnit.AddBuff(BuffKey.eShield, GC.GetRelicValue01ToInt(RelicKey.eShieldMWRoom));
        }

        // 가디스:뇌정의 빛무리 - 마왕 입장 시 반사
        if (GC.CheckMWRebirth(MWRebirthKey.eLilithMWRoomCharm))
        {
            MWUnit.AddBuff(BuffKey.eMirror, GC.GetMWRebirthValueToInt(MWRebirthKey.eLilithMWRoomCharm));
        }

        // 가디스:블러드문라이트 - 마왕 입장 시 흡혈
        if (GC.CheckMWRebirth(MWRebirthKey.eElizabethMWRoomVamp))
        {
            MWUnit.AddBuff(BuffKey.eVamp, GC.GetMWRebirthValueToInt(MWRebirthKey.eElizabethMWRoomVamp));
        }
        
        // 가디스:공포의 실루엣 - 마왕 입장 시 공포
        if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaMWRoomFear))
        {
            unit.AddBuff(BuffKey.eFear, GC.GetMWRebirthValueToInt(MWRebirthKey.eRebeccaMWRoomFear));
        }

        // 가디스:피구왕엠마 - 마왕 입장 시 기절
        if (GC.CheckMWRebirth(MWRebirthKey.eEmmaMWRoomStun))
        {
            unit.AddBuff(BuffKey.eStun, GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaMWRoomStun));
        }

        // 가디스:잊혀진 왕녀 타니아 - 마왕 입장 시 신속
        if (GC.CheckMWRebirth(MWRebirthKey.eTaniaMWRoomHaste))
        {
            MWUnit.AddBuff(BuffKey.eHaste, GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaMWRoomHaste));
        }

        // 가디스:아가토의 플로리엘 - 마왕 입장 시 시드
        if (GC.CheckMWRebirth(MWRebirthKey.eFlorialMWRoomSeed))
        {
            MWUnit.AddBuff(BuffKey.eSeed, GC.GetMWRebirthValueToInt(MWRebirthKey.eFlorialMWRoomSeed));
        }

        // 가디스:사치이도마리아벨 - 마왕 입장 시 회피
        if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleMWRoomEvade))
        {
            MWUnit.AddBuff(BuffKey.eEvade, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleMWRoomEvade));
        }

        // 가디스:비샤길리악스페셜 - 마왕 입장 시 경직
        if (GC.CheckMWRebirth(MWRebirthKey.eViperMWRoomStiff))
        {
            unit.AddBuff(BuffKey.eStiff, GC.GetMWRebirthValueToInt(MWRebirthKey.eViperMWRoomStiff));
        }

        // 유물 : 몰락한 혈부의 의지
        if (GC.CheckRelic(RelicKey.eUnknowRelic16))
        {
            // Unlike the proportional effects above, this value goes straight to SetDamage as a
            // flat amount on each living hero.
            var fValue = GC.GetRelicValue01(RelicKey.eUnknowRelic16);
            var listUnit = listAllHero;
            for (int i = 0; i < listUnit.Count; ++i)
            {
                if (listUnit[i].isDead)
                    continue;
                
                listUnit[i].SetDamage(fValue, false);
            }

            // 경직 올 던전 
            if ( GC.nStiffAllOnMWRoomEnter > 0 )
            {
                // This block is nested inside the relic check, so the stiff-all effect fires only
                // when that relic is held and the count is positive. It buffs every entry of
                // listAllMonster with no dead check.
                for( int i = 0; i < listAllMonster.Count; ++i )
                {
                    listAllMonster[i].AddBuff(BuffKey.eStiff, GC.nStiffAllOnMWRoomEnter);
                }
            }
        }
    }

    public void SettingLeftCard(CC.ItemType _eItemType, object _objItem)
    {
        // A null item hides the card, and the method returns before the switch.
        if (_objItem == null)
        {
            itemLeftCard.gameObject.SetActive(false);
            return;
        }

        itemLeftCard.gameObject.SetActive(true);
        // The cast must match the item type, or it throws InvalidCastException. An item type
        // outside these cases leaves the card visible with whatever it showed before.
        switch (_eItemType)
        {
            case ItemType.eRoom:
            {
                itemLeftCard.InitRoomCard(CardCmd.eRoomDetail, (PlayerAreaData)_objItem);
            }
            break;
            case ItemType.eUnit:
            {
                itemLeftCard.InitUnitCard(CardCmd.eUnitDetail, (PlayerMonsterData)_objItem);
            }
            break;
            case ItemType.eRelic:
            {
                itemLeftCard.InitRelicCard(CardCmd.eRelicDetail, (RelicKey)_objItem);
            }
            break;
            case ItemType.ePlayerMonster:
            {
                PlayerMonsterData dataMonster = (PlayerMonsterData)_objItem;
                long uid = dataMonster.uID;
                PlayerMonsterData pmd;
                // A uID of zero stands for the current MW's own data rather than a stored player
                // monster, so it is resolved from GC.current instead of being looked up.
                if (uid == 0)
                    pmd = GC.current.dataMW;
                else
                    pmd = GC.GetPlayerMonster(uid);

                itemLeftCard.InitUnitCard(CardCmd.ePlayerMonsterDetail, pmd);
            }
            break;
        }
    }

    /// <summary>
    /// Mirrors SettingLeftCard for the right-hand card, with the same casts, the same zero-uID rule
    /// and the same visible-but-unchanged result for other item types.
    /// </summary>
    public void SettingRightCard(CC.ItemType _eItemType, object _objItem)
    {
        if (_objItem == null)
        {
            itemRightCard.gameObject.SetActive(false);
            return;
        }

        itemRightCard.gameObject.SetActive(true);
        switch (_eItemType)
        {
            case ItemType.eRoom:
            {
                itemRightCard.InitRoomCard(CardCmd.eRoomDetail, (PlayerAreaData)_objItem);
            }
            break;
            case ItemType.eUnit:
            {
                itemRightCard.InitUnitCard(CardCmd.eUnitDetail, (PlayerMonsterData)_objItem);
            }
            break;
            case ItemType.eRelic:
            {
                itemRightCard.InitRelicCard(CardCmd.eRelicDetail, (RelicKey)_objItem);
            }
            break;
            case ItemType.ePlayerMonster:
            {
                PlayerMonsterData dataMonster = (PlayerMonsterData)_objItem;
                long uid = dataMonster.uID;
                PlayerMonsterData pmd;
                if (uid == 0)
                    pmd = GC.current.dataMW;
                else
                    pmd = GC.GetPlayerMonster(uid);
                   
                itemRightCard.InitUnitCard(CardCmd.ePlayerMonsterDetail, pmd);
            }
            break;
        }
    }

    public void RefreshRoomSpecialModiList()
    {
        // Any earlier load is stopped first, so two loaders never run at once and toggle the
        // loading indicator or list items against each other.
        if (crLoadingRoomSpeList != null)
            StopCoroutine(crLoadingRoomSpeList);

        crLoadingRoomSpeList = StartCoroutine(LoadingRoomSpecialModiList());
    }
    /// <summary>
    /// Builds the set of buildable special rooms, then shows only the pre-built list items whose
    /// room key is in that set, spreading the work across frames.
    /// </summary>
    IEnumerator LoadingRoomSpecialModiList()
    {
        goRoomSpecialLoading.SetActive(true);
        List<RoomData> listRoom = BData.listSpeialModiRoom;
        List<string> listRoomPoss = new List<string>();

        for (int i = 0; i < listRoom.Count; ++i)
        {
            RoomData dataRoom = listRoom[i];
            if (!BData.listUnlockModiRoom.Contains(dataRoom))
                continue;

            // A room qualifies only if every recipe entry is held in at least the required count.
            // With a recipe needing 2 of one room and 1 held, the room is dropped. A room with an
            // empty recipe always qualifies once unlocked.
            bool bNeed = true;
            for (int j = 0; j < dataRoom.listRecipe.Count; ++j)
            {
                if (!GC.dictHaveRoom.ContainsKey(dataRoom.listRecipe[j]) ||
                    GC.dictHaveRoom[dataRoom.listRecipe[j]] < dataRoom.dictRecipe[dataRoom.listRecipe[j]])
                {
                    bNeed = false;
                    break;
                }
            }

            if (bNeed)
                listRoomPoss.Add(listRoom[i].eRoomKey.ToString());
        }

        for (int i = 0; i < listSpecialModiList.Count; ++i)
        {
            // Every item is hidden first, so rooms that stopped qualifying since the last refresh
            // do not stay visible.
            listSpecialModiList[i].gameObject.SetActive(false);
        }

        if (listRoomPoss.Count > 0)
        {
            textRoomSpecialModiListAlert.gameObject.SetActive(false);

            int nIdx = 0;
            while (nIdx < listSpecialModiList.Count)
            {
                // Items are processed in batches of ten with one frame yield per batch. For
                // example, 25 items take three frames: 0 to 9, 10 to 19, then 20 to 24.
                for (int i = nIdx; i < nIdx + 10; i++)
                {
                    if (i >= listSpecialModiList.Count)
                        break;

                    if (!listRoomPoss.Contains(listSpecialModiList[i].itemMain.strRoomKey))
                        continue;

                    listSpecialModiList[i].InitItem(rtTopBoard);
                }

                nIdx += 10;
                // If this coroutine is stopped at one of these yields, the loading indicator stays
                // on until the next run hides it at its end.
                yield return null;
            }
        }
        else
        {
            textRoomSpecialModiListAlert.gameObject.SetActive(true);
            // The alert shows only when nothing qualifies; the hidden items then stay hidden, and
            // no frame is yielded.
            textRoomSpecialModiListAlert.text = BData.GetStrings("ui_none_have_special_room");
        }

        goRoomSpecialLoading.SetActive(false);
    }

    public void RefreshMonsterSpecialModiList()
    {
        if (crLoadingMonsterSpeList != null)
            StopCoroutine(crLoadingMonsterSpeList);

        crLoadingMonsterSpeList = StartCoroutine(LoadingMonsterSpecialModiList());
    }
    /// <summary>
    /// Same flow as the room version, with unit IDs and GC.dictHaveUnitNoTorturing as the inventory
    /// being checked.
    /// </summary>
    IEnumerator LoadingMonsterSpecialModiList()
    {
        goMonsterSpecialLoading.SetActive(true);
        List<UnitData> listUnit = BData.listSpecialModiMonster;
        List<short> listUnitPoss = new List<short>();
        for (int i = 0; i < listUnit.Count; ++i)
        {
            UnitData dataUnit = listUnit[i];
            if (!BData.listUnlockModiMonster.Contains(dataUnit))
                continue;

            bool bNeed = true;
            for (int j = 0; j < dataUnit.listRecipe.Count; ++j)
            {
                // The count check uses the holdings without tortured units, so units under torture
                // do not count toward a recipe.
                if (!GC.dictHaveUnitNoTorturing.ContainsKey(dataUnit.listRecipe[j]) ||
                    GC.dictHaveUnitNoTorturing[dataUnit.listRecipe[j]] < dataUnit.dictRecipe[dataUnit.listRecipe[j]])
                {
                    bNeed = false;
                    break;
                }
            }

            if (bNeed)
                listUnitPoss.Add(listUnit[i].sID);
        }

        for (int i = 0; i < listSpecialMonsterModiList.Count; ++i)
        {
            listSpecialMonsterModiList[i].gameObject.SetActive(false);
        }

        if (listUnitPoss.Count > 0)
        {
            textMonsterSepcialModiListAlert.gameObject.SetActive(false);

            int nIdx = 0;
            while (nIdx < listSpecialMonsterModiList.Count)
            {
                for (int i = nIdx; i < nIdx + 10; i++)
                {
                    if (i >= listSpecialMonsterModiList.Count)
                        break;

                    if (!listUnitPoss.Contains(listSpecialMonsterModiList[i].itemMain.sUnitID))
                        continue;

                    listSpecialMonsterModiList[i].InitItem(rtTopBoard);
                }

                nIdx += 10;
                yield return null;
            }
        }
        else
        {
            textMonsterSepcialModiListAlert.gameObject.SetActive(true);
            textMonsterSepcialModiListAlert.text = BData.GetStrings("ui_none_have_special_monster");
        }

        goMonsterSpecialLoading.SetActive(false);
    }
    /// <summary>
    /// Consumes one owned instance of the room key from the caller's dictionary and reports whether
    /// the key was present. For example, [5, 9] becomes [9] and returns true; the next call removes
    /// the key and returns true; a third call returns false.
    /// </summary>
    public bool CheckSpecialModiAble(RoomKey eKey, Dictionary<RoomKey, List<long>> dicHaveRoom)
    {
        if (dicHaveRoom.ContainsKey(eKey))
        {
            var tRoomList = dicHaveRoom[eKey];
            if (tRoomList.Count > 0)
            {
                tRoomList.RemoveAt(0);
                // The list is changed in place, so this write-back stores the same list reference
                // again.
                dicHaveRoom[eKey] = tRoomList;
            }

            // A key left with an empty list is removed, so a later call for it returns false. A
            // key that was already mapped to an empty list still returns true once.
            if (tRoomList.Count == 0)
                dicHaveRoom.Remove(eKey);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Unit-ID counterpart of the room overload, with the same consume-one and remove-when-empty
    /// behaviour on the caller's dictionary.
    /// </summary>
    public bool CheckSpecialModiAble(short sID, Dictionary<short, List<long>> dictHaveUnit)
    {
        if (dictHaveUnit.ContainsKey(sID))
        {
            var tUnitList = dictHaveUnit[sID];
            if (tUnitList.Count > 0)
            {
                tUnitList.RemoveAt(0);
                dictHaveUnit[sID] = tUnitList;
            }

            if (tUnitList.Count == 0)
                dictHaveUnit.Remove(sID);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides every registered defence-page panel and resets the action tree's position and the
    /// selected action card.
    /// </summary>
    public void AllUIViewOff()
    {
        // The registry is built lazily on the first call, or again whenever it is empty. Add
        // throws if any of these fields share a GameObject or if one of them is null at build
        // time. The bool values are not read here.
        if(dictUIActive == null || dictUIActive.Count == 0)
        {
            dictUIActive = new Dictionary<GameObject, bool>();
            dictUIActive.Add(goUIBattle, false);
            dictUIActive.Add(actionTreeCanvas.gameObject, false);
            dictUIActive.Add(goUICardSelect, false);
            dictUIActive.Add(goUIPlayerCardList, false);
            dictUIActive.Add(goUIDealerStore, false);
            dictUIActive.Add(goUIActionEvent, false);
            dictUIActive.Add(goUIMonsterSet, false);
            dictUIActive.Add(goUIDungeonSet, false);
            dictUIActive.Add(itemLeftCard.gameObject, false);
            dictUIActive.Add(itemRightCard.gameObject, false);
            dictUIActive.Add(goUIBattleResult, false);
            dictUIActive.Add(goUIQuest, false);
            dictUIActive.Add(goMenuTitle, false);
            dictUIActive.Add(goTopDesc, false);
            dictUIActive.Add(goMiddleDesc, false);
            dictUIActive.Add(goUITopbarMonView, false);
            dictUIActive.Add(goUIMWCompose, false);
            dictUIActive.Add(goUIMonsterList, false);
            dictUIActive.Add(goUIRoomSpecialModiList, false);
            dictUIActive.Add(goUIRoomSpecialModi, false);
            dictUIActive.Add(goUIMonsterComposeList, false);
            dictUIActive.Add(goUIMonsterSpecialModiList, false);
            dictUIActive.Add(goUIMonsterSpecialModi, false);

            dictUIActive.Add(goTutorial, false);
            dictUIActive.Add(goTutorialButton, false);
            dictUIActive.Add(goUIChoiceMonCompose, false);
            dictUIActive.Add(goUIUnitSkillChange, false);
            dictUIActive.Add(goUIRoomExchange, false);
            dictUIActive.Add(goUIHeroUpgrade, false);
            dictUIActive.Add(goUIRoomUpgrade, false);
            dictUIActive.Add(goUIMonsterSale, false);
            dictUIActive.Add(goUIFreeSelectItem, false);
            dictUIActive.Add(goFreeSelectDetail, false);
            dictUIActive.Add(goUIMiniMap, false);
            dictUIActive.Add(goUITorture, false);
            dictUIActive.Add(goUIDarkDealer, false);
            dictUIActive.Add(goUIDarkDealerMain, false);
            dictUIActive.Add(goAttend, false);
            dictUIActive.Add(goUIEquipmentChange, false);
            dictUIActive.Add(goUIEquipmentSale, false);

            dictUIActive.Add(goTopWorldDesc, false);
            dictUIActive.Add(goEventSelectForDEV, false);
        }

        // The keys are copied into a list first, and the loop works on that copy rather than the
        // dictionary.
        List<GameObject> listGo = new List<GameObject>(dictUIActive.Keys);
        for (int i = 0; i < listGo.Count; ++i)
        {
            // Unity's overloaded equality makes destroyed GameObjects compare equal to null, so
            // panels destroyed after registration are skipped instead of throwing.
            if(listGo[i] != null)
                listGo[i].SetActive(false);
        }

        actionTreeCanvas.actionTreertTransform.localPosition = Vector3.zero;
        selectActionCard.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits fWait seconds of scaled time before switching the UI. If a room is given, it is
    /// appended to GC.listDungeonSetData before SettingUI runs, so the new screen sees it.
    /// </summary>
    public IEnumerator WaitAndSettingUI(float fWait, UIActionType eType, PlayerAreaData _dataRoom = null, bool bSound = true)
    {
        yield return new WaitForSeconds(fWait);
        if (_dataRoom != null)
        {
            GC.listDungeonSetData.Add(_dataRoom);
        }

        SettingUI(eType, bSound, string.Empty);
    }

    public void WaitAndActionEnter(float fWait, string strCmd, PlayerAreaData dataArea = null, bool bShutPlay = true)
    {
        // The coroutine runs on this component, so disabling or destroying the page cancels the
        // pending action.
        StartCoroutine(WaitAndAction(fWait, strCmd, dataArea, bShutPlay));
    }

    //애니메이션 후 실행을 위한 코루틴 
    public IEnumerator WaitAndAction(float fWait, string strCmd, PlayerAreaData dataArea = null, bool bShutPlay = true)
    {
        // After the delay the command string picks the action. A string that matches no case does
        // nothing.
        yield return new WaitForSeconds(fWait);

        switch (strCmd)
        {
            case "NextScene":
                {
                    NextScene(bShutPlay);
                }
                break;
            case "RemoveRoom":
                {
                    // RemoveRoom without area data ends the coroutine quietly instead of calling
                    // ShowDisappearRoom.
                    if (dataArea == null)
                        yield break;
                    ShowDisappearRoom(dataArea);
                }
                break;
        }
    }
}
