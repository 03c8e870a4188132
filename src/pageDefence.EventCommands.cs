/*
 * Applies a sequence of event commands to the running game, one at a time. Each command is a
 * comma-separated string. Its first field names a CC.EventCmd value, and its second field, where
 * the command uses one, holds a count, amount, rate or key. Most commands change state held by GC
 * directly: gold, soul, Mawang HP and stats, monsters, prisoners, relics and the blueprint areas.
 * They then refresh the parts of the defence screen they touched. Commands that open an
 * interactive screen set bAfterCmdIsNotAction, and from then on every later string is kept
 * unparsed in listAfterEventCmd instead of being run. The return value is -1 by default, 1 when an
 * eRandom roll fails, or 0/1 from the promote commands to say which card list was opened.
 */
using System.Collections.Generic;
using UnityEngine;
using CC;

public partial class pageDefence : UIMgr {
    /// <summary>
    /// Returns -1 when every command runs normally. An eRandom roll that fails returns 1 at once,
    /// and the commands after it are neither run nor kept. ePromoteMonster and ePromoteRoom
    /// overwrite the result with 0 (promote list opened) or 1 (destroy list opened).
    /// </summary>
    public int CalcActionEvent(string[] _aryCmd) {
        int nEvent = -1;

        // A null array returns before the clear below, so listAfterEventCmd and
        // bAfterCmdIsNotAction keep whatever an earlier call left in them.
        if (_aryCmd == null) {
            return nEvent;
        }
        else {
            // The deferred list and flag are reset once per call, so listAfterEventCmd only ever
            // holds commands from this array.
            listAfterEventCmd.Clear();
            bAfterCmdIsNotAction = false;
        }
        for (int i = 0; i < _aryCmd.Length; ++i) {
            // After an interactive command has set the flag, the remaining strings are copied as
            // they are. They are not split, parsed or logged, so even a string that would not
            // parse is kept without error.
            if (bAfterCmdIsNotAction == true) {
                listAfterEventCmd.Add(_aryCmd[i]);
                continue;
            }

            // For example, "eGainGold,100" splits into ["eGainGold", "100"]. Commands that read
            // subStrings[1] throw IndexOutOfRangeException when the string has no comma.
            string[] subStrings = _aryCmd[i].Split(',');
            // Enum.Parse throws ArgumentException for a name that is not a CC.EventCmd member,
            // which aborts the rest of the array.
            CC.EventCmd eCmd = (CC.EventCmd)System.Enum.Parse(typeof(CC.EventCmd), subStrings[0]);

            Debug.Log(_aryCmd[i]);

            // A command with no case below is parsed and logged but changes nothing.
            switch (eCmd) {
                case CC.EventCmd.eMWLevelUp: {
                        // Snapshot of the Mawang's data before any experience is added, so
                        // ShowChangeMonster can compare the before and after states.
                        PlayerMonsterData beforeData = GC.current.dataMW.copy;

                        // Adds the experience needed for each of the next nNum levels, reading
                        // dataMW.nLevel on every pass. For example, nNum 2 at level 5 adds need(5)
                        // + need(6), provided adding experience does not itself change nLevel. The
                        // levels are then applied by AutoLevelUpMonster below.
                        for (int j = 0, nNum = int.Parse(subStrings[1]); j < nNum; ++j) {
                            GC.AddExpPlayerMonster(GC.current.dataMW, GC.CalcNeedExpMonster(GC.current.dataMW.nLevel + j, GC.current.dataMW.byGrade));
                        }

                        GC.AutoLevelUpMonster(GC.current.dataMW, false);

                        ShowChangeMonster(beforeData, GC.current.dataMW);
                    }
                    break;
                case CC.EventCmd.eDungeonExpand: {
                        GC.PlayerDungeonExpand();
                    }
                    break;
                case CC.EventCmd.eLoseHP: {
                        // HP loss reuses the heal routine with a negated amount, so "eLoseHP,30"
                        // heals by -30.
                        GC.HealMawangByNumber(-int.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eLoseHPRate: {
                        // Same as eLoseHP, but with the negated value passed as a rate.
                        GC.HealMawangByRate(-float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eHealHP: {
                        GC.HealMawangByNumber(int.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eHealHPRate: {
                        GC.HealMawangByRate(float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eHealMaxHP: {
                        // Passes the rate 1.0 to the same rate-based heal that eHealHPRate uses.
                        GC.HealMawangByRate(1.0f);
                    }
                    break;
                case CC.EventCmd.eLoseGold: {
                        GC.nGold -= int.Parse(subStrings[1]);
                    }
                    break;
                case CC.EventCmd.eGainGold: {
                        GC.nGold += int.Parse(subStrings[1]);
                    }
                    break;
                case CC.EventCmd.eGainRelic: {
                        // Seeds the eEventGetRandomRelic stream with the eEventBuyRelic counter,
                        // which eBuyRelic increments. The relic drawn here therefore depends on
                        // how many relics were bought through events.
                        GC.SetRandomSeed(CC.RandomKey.eEventGetRandomRelic, GC.GetInt(CC.ValueKey.eEventBuyRelic));
                        GC.AddRandomRelic();
                    }
                    break;
                case CC.EventCmd.eGainSpecificRelic: {
                        // The argument is a CC.RelicKey member name, for example
                        // "eGainSpecificRelic,<RelicKey name>".
                        GetRelic((CC.RelicKey)System.Enum.Parse(typeof(CC.RelicKey), subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eGainMonster: {
                        List<short> listMonsterSID = new List<short>();

                        // The pool is re-read from GC.listRandomMonster on each pass. The loop
                        // exits only after a pass has found at least one candidate.
                        while (listMonsterSID.Count == 0) {
                            List<UnitData> monsterList = GC.listRandomMonster;
                            for (int j = 0; j < monsterList.Count; ++j) {
                                // Monsters that have a recipe are left out, and so are fallen
                                // heroes, so only plain monsters can be granted.
                                if (monsterList[j].listRecipe.Count > 0) {
                                    continue;
                                }
                                if (monsterList[j].eUnitType == UnitType.eHeroFallen) {
                                    continue;
                                }
                                listMonsterSID.Add(monsterList[j].sID);
                            }
                        }

                        // One candidate is drawn by index with GC.GetRandom and created with the
                        // true flag.
                        GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(listMonsterSID[GC.GetRandom(0, listMonsterSID.Count)]), true);
                        // Opens the monster placement screen. Setting the flag below makes every
                        // command after this one wait in listAfterEventCmd.
                        SettingUI(CC.UIActionType.eMonsterSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eGainMonsters: {
                        // The argument is the number of monsters to grant. Each one is built from
                        // GC.sRandomMonster, which is read again for every monster.
                        int nAddMonsterCount = int.Parse(subStrings[1]);

                        List<PlayerMonsterData> listAddMonster = new List<PlayerMonsterData>();

                        for (int j = 0; j < nAddMonsterCount; ++j) {
                            listAddMonster.Add(GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(GC.sRandomMonster), false));
                        }

                        // All new monsters are created with the false flag and shown together in
                        // one acquire popup, unlike the single-monster case.
                        ShowAcquireMonster(listAddMonster);

                        SettingUI(CC.UIActionType.eMonsterSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eGainSpecificMonster: {
                        GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(short.Parse(subStrings[1])), true);
                        SettingUI(CC.UIActionType.eMonsterSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eGainRareMonster: {
                        int nAddMonsterCount = int.Parse(subStrings[1]);

                        List<PlayerMonsterData> listAddMonster = new List<PlayerMonsterData>();
                        List<short> rareList = GC.listRandomRareMonster;
                        // Rare monsters are drawn from GC.listRandomRareMonster with replacement,
                        // so the same species can be granted more than once. A count of 0 or less
                        // adds none and still shows an empty popup.
                        while (listAddMonster.Count < nAddMonsterCount) {
                            listAddMonster.Add(GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(rareList[GC.GetRandom(0, rareList.Count)]), false));
                        }

                        ShowAcquireMonster(listAddMonster);

                        SettingUI(CC.UIActionType.eMonsterSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eGainRoom: {
                        List<RoomKey> listRoomKey = new List<RoomKey>();

                        // Same retry pattern as eGainMonster. The candidates are rooms from
                        // GC.listRandomRoom whose bAlter and bPrison are false and whose recipe
                        // list is empty.
                        while (listRoomKey.Count == 0) {
                            List<RoomKey> roomList = GC.listRandomRoom;

                            for (int j = 0; j < roomList.Count; ++j) {
                                RoomData roomData = BData.GetRoom(roomList[j]);

                                if (roomData.bAlter == true) {
                                    continue;
                                }
                                if (roomData.bPrison == true) {
                                    continue;
                                }
                                if (roomData.listRecipe.Count > 0) {
                                    continue;
                                }

                                listRoomKey.Add(roomList[j]);
                            }
                        }

                        PlayerAreaData addRoom = GC.GetNewPlayerRoom(listRoomKey[GC.GetRandom(0, listRoomKey.Count)]);

                        // The new room goes into GC.listDungeonSetData, not onto the blueprint.
                        // The dungeon set screen opened next is where it gets placed.
                        GC.listDungeonSetData.Add(addRoom);

                        SettingUI(CC.UIActionType.eDungeonSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eGainTrap: {
                        // Each trap is drawn on its own from the unlocked eTrap rooms, so
                        // duplicates are possible. All of them are queued in listDungeonSetData
                        // before the set screen opens.
                        for (int j = 0; j < int.Parse(subStrings[1]); ++j) {
                            List<RoomData> trapList = BData.GetUnlockRoomByType(CC.RoomType.eTrap);

                            PlayerAreaData addRoom = GC.GetNewPlayerRoom(trapList[GC.GetRandom(0, trapList.Count)].eRoomKey);

                            GC.listDungeonSetData.Add(addRoom);
                        }

                        SettingUI(CC.UIActionType.eDungeonSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eRandomGainTrap: {
                        // Works on a snapshot of the blueprint areas. Trap placement first fills
                        // empty (eNone) slots and only then overwrites occupied ones.
                        List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        List<long> listNoneRoomUID = new List<long>();
                        List<long> listGainTrapUID = new List<long>();

                        int nGainNum = int.Parse(subStrings[1]);

                        // Gathers the uIDs of every empty slot.
                        for (int j = 0; j < listAllArea.Count; ++j) {
                            if (listAllArea[j].eRoomID.Equals(RoomKey.eNone)) {
                                listNoneRoomUID.Add(listAllArea[j].uID);
                            }
                        }
                        // Picks up to nGainNum distinct empty slots at random. Each pick is
                        // removed from the pool so it cannot be picked twice, and the loop stops
                        // early when the pool runs dry.
                        for (int j = 0; j < nGainNum; ++j) {
                            if (listNoneRoomUID.Count == 0) {
                                break;
                            }
                            long nUID = listNoneRoomUID[GC.GetRandom(0, listNoneRoomUID.Count)];
                            listGainTrapUID.Add(nUID);
                            listNoneRoomUID.Remove(nUID);
                        }
                        // This fallback starts from the first slot on every pass and takes the
                        // first one that is not the dark road, not a shrine and not already
                        // chosen. That makes the overwritten slots follow blueprint order rather
                        // than chance. For example, 3 requested with 1 empty slot gives the empty
                        // slot plus the first 2 eligible occupied ones. A pass that finds no slot
                        // left ends it with fewer traps than requested.
                        while (listGainTrapUID.Count < nGainNum) {
                            int nFound = listGainTrapUID.Count;
                            for (int j = 0; j < listAllArea.Count; ++j) {
                                if (listAllArea[j].eRoomID.Equals(RoomKey.eDarkRoad) == true) {
                                    continue;
                                }
                                if (BData.GetRoom(listAllArea[j].eRoomID).eRoomType.Equals(RoomType.eShrine) == true) {
                                    continue;
                                }
                                if (listGainTrapUID.Contains(listAllArea[j].uID) == true) {
                                    continue;
                                }

                                listGainTrapUID.Add(listAllArea[j].uID);
                                break;
                            }
                            if (listGainTrapUID.Count == nFound) {
                                break;
                            }
                        }

                        // Every chosen uID is given its own trap, drawn from the unlocked eTrap
                        // rooms. CreateNewPlayerRoom writes it at that uID, replacing any room
                        // already there.
                        for (int j = 0; j < listGainTrapUID.Count; ++j) {
                            List<RoomData> trapList = BData.GetUnlockRoomByType(CC.RoomType.eTrap);

                            GC.CreateNewPlayerRoom(listGainTrapUID[j], GC.GetNewPlayerRoom(trapList[GC.GetRandom(0, trapList.Count)].eRoomKey));
                        }

                        // The dungeon view is refreshed once after all traps are written. No
                        // screen is opened, so the commands that follow keep running.
                        RefreshDungeon();
                    }
                    break;
                case CC.EventCmd.eRandomGainMonster: {
                        int nAddMonsterCount = int.Parse(subStrings[1]);

                        List<PlayerMonsterData> listAddMonster = new List<PlayerMonsterData>();
                        for (int j = 0; j < nAddMonsterCount; ++j) {
                            // Creates the monsters and shows the acquire popup like eGainMonsters,
                            // but opens no placement screen. The flag stays unset and later
                            // commands run immediately.
                            listAddMonster.Add(GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(GC.sRandomMonster), false));
                        }

                        ShowAcquireMonster(listAddMonster);
                    }
                    break;
                case CC.EventCmd.eGainSpecificRoom: {
                        // The argument is a CC.RoomKey member name. The room is queued in
                        // listDungeonSetData for the dungeon set screen, like eGainRoom.
                        PlayerAreaData addRoom = GC.GetNewPlayerRoom((CC.RoomKey)System.Enum.Parse(typeof(CC.RoomKey), subStrings[1]));

                        GC.listDungeonSetData.Add(addRoom);

                        SettingUI(CC.UIActionType.eDungeonSet, true, string.Empty);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eSealRoom: {
                        int nCount = int.Parse(subStrings[1]);

                        // Each pass rebuilds the candidates from the live blueprint, so a pass
                        // sees the areas as the previous pass left them. Passes stop early when
                        // nothing qualifies.
                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> listTargetUID = new List<long>();

                            for (int k = 0; k < listAllArea.Count; ++k) {
                                // Only occupied, usable areas that are not the dark road can be
                                // sealed.
                                if (listAllArea[k].eRoomID != RoomKey.eNone && listAllArea[k].eRoomID != RoomKey.eDarkRoad && listAllArea[k].isUsable == true) {
                                    listTargetUID.Add(listAllArea[k].uID);
                                }
                            }
                            if (listTargetUID.Count == 0) {
                                break;
                            }

                            PlayerAreaData targetArea = GC.GetPlayerAreaData(listTargetUID[GC.GetRandom(0, listTargetUID.Count)]);

                            // Marks the chosen area with nDisuseTimes = 1.
                            targetArea.nDisuseTimes = 1;

                            // Writes the area object back into dictAreaBlueprint under its uID, so
                            // the dictionary entry is the object just changed.
                            GC.current.dictAreaBlueprint[targetArea.uID] = targetArea;
                        }
                    }
                    break;
                case CC.EventCmd.eChangeRoom: {
                        // Opens the player's room card list in eRoomChangeItem mode. The player
                        // picks the room there, and later commands are deferred.
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);
                        InitPlayerCardList(CC.CardCmd.eRoomChangeItem);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eChangeRandRoom: {
                        int nCount = int.Parse(subStrings[1]);

                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> listTargetUID = new List<long>();

                            for (int k = 0; k < listAllArea.Count; ++k) {
                                // Any occupied area except the dark road can be replaced; isUsable
                                // is not checked here.
                                if (listAllArea[k].eRoomID != RoomKey.eNone && listAllArea[k].eRoomID != RoomKey.eDarkRoad) {
                                    listTargetUID.Add(listAllArea[k].uID);
                                }
                            }
                            if (listTargetUID.Count == 0) {
                                break;
                            }

                            PlayerAreaData targetArea = GC.GetPlayerAreaData(listTargetUID[GC.GetRandom(0, listTargetUID.Count)]);

                            List<RoomKey> listRoomKey = new List<RoomKey>();

                            // Uses the same filter as eGainRoom and also skips the target's own
                            // room key. When the loop exits, the replacement is therefore always a
                            // different room type.
                            while (listRoomKey.Count == 0) {
                                List<RoomKey> roomList = GC.listRandomRoom;

                                for (int k = 0; k < roomList.Count; ++k) {
                                    RoomData roomData = BData.GetRoom(roomList[k]);

                                    if (roomData.bAlter == true) {
                                        continue;
                                    }
                                    if (roomData.bPrison == true) {
                                        continue;
                                    }
                                    if (roomData.listRecipe.Count > 0) {
                                        continue;
                                    }

                                    if (targetArea.eRoomID == roomData.eRoomKey) {
                                        continue;
                                    }

                                    listRoomKey.Add(roomList[k]);
                                }
                            }

                            PlayerAreaData nextArea = GC.GetNewPlayerRoom(listRoomKey[GC.GetRandom(0, listRoomKey.Count)]);

                            // The target's accumulated room experience is added to the new room
                            // before AutoLevelUpRoom runs, so the levelling sees the carried-over
                            // experience. CreateNewPlayerRoom then puts the new room at the
                            // target's uID.
                            nextArea.nNewExp += GC.GetAccuRoomExp(targetArea);

                            GC.AutoLevelUpRoom(nextArea);
                            GC.CreateNewPlayerRoom(targetArea.uID, nextArea);
                        }

                        // The dungeon is refreshed once after all replacements, and then the
                        // ViewBatchRoomMonster coroutine is started.
                        RefreshDungeon();
                        StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
                    }
                    break;
                case CC.EventCmd.eDestroyRoom: {
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);
                        // Lets the player choose which room to destroy from a card list. Later
                        // commands are deferred.
                        InitPlayerCardList(CC.CardCmd.eRoomDestroy);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eDestroyRandRoom: {
                        int nCount = int.Parse(subStrings[1]);

                        // Each pass draws one occupied, non-dark-road area from the blueprint as
                        // the previous removal left it, and passes it to RemovePlayerArea. Passes
                        // stop when none remain.
                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> listTargetUID = new List<long>();

                            for (int k = 0; k < listAllArea.Count; ++k) {
                                if (listAllArea[k].eRoomID != RoomKey.eNone && listAllArea[k].eRoomID != RoomKey.eDarkRoad) {
                                    listTargetUID.Add(listAllArea[k].uID);
                                }
                            }
                            if (listTargetUID.Count == 0) {
                                break;
                            }

                            GC.RemovePlayerArea(listTargetUID[GC.GetRandom(0, listTargetUID.Count)]);
                        }

                        RefreshDungeon();
                    }
                    break;
                case CC.EventCmd.eUpgradeRoom: {
                        // Opens the room upgrade screen with the UI0100 text and hides
                        // goRoomUpgradeBack while it is shown.
                        SettingUI(UIActionType.eRoomUpgrade, true, BData.GetStrings("UI0100"));
                        goRoomUpgradeBack.SetActive(false);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eUpgradeRandRoom: {
                        int nCount = int.Parse(subStrings[1]);

                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                            List<long> listTargetUID = new List<long>();

                            for (int k = 0; k < listAllArea.Count; ++k) {
                                // Only occupied, non-dark-road areas whose isUpgradable is true
                                // can be drawn. The list is rebuilt after each upgrade, so an area
                                // can be picked again while it stays upgradable.
                                if (listAllArea[k].eRoomID != RoomKey.eNone && listAllArea[k].eRoomID != RoomKey.eDarkRoad && listAllArea[k].isUpgradable == true) {
                                    listTargetUID.Add(listAllArea[k].uID);
                                }
                            }

                            if (listTargetUID.Count == 0) {
                                break;
                            }

                            GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData(listTargetUID[GC.GetRandom(0, listTargetUID.Count)]));
                        }
                    }
                    break;
                case CC.EventCmd.eChangeMonster: {
                        // Opens the monster card list in eMonChange mode and defers the remaining
                        // commands.
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);
                        InitPlayerCardList(CC.CardCmd.eMonChange);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eChangeRandMonster: {
                        // Replacement species come from BData.listUnlockMonster, not from the
                        // random monster pool that eGainMonster uses.
                        List<UnitData> monsterList = BData.listUnlockMonster;

                        int nCount = int.Parse(subStrings[1]);

                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList();

                            // Stops early once the player has no monsters left to change.
                            if (playerMonsterList.Count == 0) {
                                break;
                            }

                            PlayerMonsterData targetData = GC.GetPlayerMonster(playerMonsterList[GC.GetRandom(0, playerMonsterList.Count)].uID);
                            UnitData nextData = monsterList[GC.GetRandom(0, monsterList.Count)];

                            // Rerolls until the new species differs from the target's and is not a
                            // fallen hero. A list with only one entry skips the reroll and uses
                            // that entry even if it matches.
                            while (monsterList.Count > 1 && (targetData.sID == nextData.sID || nextData.eUnitType == UnitType.eHeroFallen)) {
                                nextData = monsterList[GC.GetRandom(0, monsterList.Count)];
                            }

                            GC.ChangePlayerMonster(targetData, nextData.sID);
                        }

                        // The monster placement view is refreshed once after all changes.
                        RefreshBatchMonster();
                    }
                    break;
                case CC.EventCmd.eDestroyMonster: {
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);
                        // Opens the monster card list in eMonDestroy mode and defers the remaining
                        // commands.
                        InitPlayerCardList(CC.CardCmd.eMonDestroy);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eDestroyRandMonster: {
                        int nCount = int.Parse(subStrings[1]);
                        // Removes one randomly chosen player monster per pass, reading the current
                        // list each time, and stops early when none are left.
                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList();

                            if (playerMonsterList.Count == 0) {
                                break;
                            }

                            GC.RemovePlayerMonster(playerMonsterList[GC.GetRandom(0, playerMonsterList.Count)].uID);
                        }

                        RefreshBatchMonster();
                    }
                    break;
                case CC.EventCmd.eUpgradeMonster: {
                        // Opens the monster card list in eMonUpgrade mode and defers the remaining
                        // commands.
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);
                        InitPlayerCardList(CC.CardCmd.eMonUpgrade);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eUpgradeRandMonster: {
                        int nCount = int.Parse(subStrings[1]);
                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList();

                            // Only monsters whose isUpgradable is true can be chosen. The filter
                            // is redone each pass, so one monster can be upgraded several times
                            // while it stays upgradable.
                            List<PlayerMonsterData> upgradableMonsterList = new List<PlayerMonsterData>();
                            for (int k = 0; k < playerMonsterList.Count; ++k) {
                                if (playerMonsterList[k].isUpgradable == false) {
                                    continue;
                                }

                                upgradableMonsterList.Add(playerMonsterList[k]);
                            }

                            if (upgradableMonsterList.Count == 0) {
                                break;
                            }

                            PlayerMonsterData targetData = upgradableMonsterList[GC.GetRandom(0, upgradableMonsterList.Count)];
                            GC.UpgradePlayerMonster(targetData);

                            // A popup is shown for every single upgrade, so
                            // "eUpgradeRandMonster,3" can show up to three.
                            ShowUpgradeMonster(targetData);
                        }
                    }
                    break;
                case CC.EventCmd.eUpgradeTrapAll: {
                        List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);

                        for (int j = 0; j < listAllArea.Count; ++j) {
                            // Every area whose room type is eTrap is passed to
                            // UpgradePlayerAreaRoom. This command does not check isUpgradable.
                            if (BData.GetRoom(listAllArea[j].eRoomID).eRoomType == RoomType.eTrap) {
                                GC.UpgradePlayerAreaRoom(listAllArea[j]);
                            }
                        }
                    }
                    break;
                case CC.EventCmd.eUpgradeMonsterAll: {
                        List<PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList();

                        for (int j = 0; j < playerMonsterList.Count; ++j) {
                            // Each monster is looked up again by uID before both the check and the
                            // upgrade.
                            if (GC.GetPlayerMonster(playerMonsterList[j].uID).isUpgradable == false) {
                                continue;
                            }

                            GC.UpgradePlayerMonster(GC.GetPlayerMonster(playerMonsterList[j].uID));
                        }

                        // Checked once after the loop. The eSuccMonsterUpgrade flag is set when
                        // GC.listSuccMonster holds any entries.
                        if (GC.listSuccMonster.Count > 0) {
                            GC.SetBool(CC.ValueKey.eSuccMonsterUpgrade, true);
                        }
                    }
                    break;
                case CC.EventCmd.eLoseMaxHP: {
                        // Lowers the Mawang's HP stat through AddMWStat with a negated amount.
                        // Unlike eGainMaxHP, current HP is not rescaled here.
                        GC.AddMWStat(CC.BuffKey.eHP, -int.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eGainMaxHP: {
                        // Keeps the Mawang's HP at the same fraction of its maximum. For example,
                        // 50 of 100 gives 0.5, and if the maximum becomes 120 the HP is set to 60.
                        // When either value is 0, the ratio is 0 and HP ends at 0.
                        float nHpRate = (GC.current.fMWHP > 0.0f && GC.statMW.fCalcHP > 0.0f) ? GC.current.fMWHP / GC.statMW.fCalcHP : 0.0f;

                        GC.AddMWStat(CC.BuffKey.eHP, int.Parse(subStrings[1]));
                        // The bonus refresh and the Mawang unit's stat refresh run before fCalcHP
                        // is read again, so HP is rescaled against the value as it stands after
                        // these refreshes.
                        GC.RefreshGlobalBonus();

                        if (MWUnit != null) {
                            MWUnit.GetStat();
                            MWUnit.RefreshStat();
                        }

                        GC.current.fMWHP = GC.statMW.fCalcHP * nHpRate;

                        // Marks the top bar for redraw so the new HP is shown.
                        bRefreshTopbar = true;
                    }
                    break;
                case CC.EventCmd.eGainAtk: {
                        GC.AddMWStat(CC.BuffKey.eAttack, int.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eGainDef: {
                        GC.AddMWStat(CC.BuffKey.eDefence, int.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eRandom: {
                        // The argument is the chance to continue. With "eRandom,0.3", a roll of
                        // 0.25 lets the next commands run, while a roll of 0.6 returns 1. Commands
                        // already applied stay applied, and the rest are dropped without being
                        // deferred.
                        if (GC.GetRandom(0.0f, 1.0f) >= float.Parse(subStrings[1])) {
                            return 1;
                        }
                    }
                    break;
                case CC.EventCmd.eShrine: {
                        // Places the named shrine. The slot is drawn from the empty areas when
                        // there are any. Otherwise it is drawn from every area that is neither the
                        // dark road nor a shrine, and the room there is overwritten.
                        RoomKey shrineKey = (CC.RoomKey)System.Enum.Parse(typeof(CC.RoomKey), subStrings[1]);
                        List<PlayerAreaData> listAreaData = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        List<long> blankList = new List<long>();

                        for (int j = 0; j < listAreaData.Count; ++j) {
                            if (listAreaData[j].eRoomID.Equals(CC.RoomKey.eNone)) {
                                blankList.Add(listAreaData[j].uID);
                            }
                        }

                        if (blankList.Count == 0) {
                            for (int j = 0; j < listAreaData.Count; ++j) {
                                if (!listAreaData[j].eRoomID.Equals(CC.RoomKey.eDarkRoad) && !BData.GetRoom(listAreaData[j].eRoomID).eRoomType.Equals(CC.RoomType.eShrine)) {
                                    blankList.Add(listAreaData[j].uID);
                                }
                            }
                        }

                        // The room created at the chosen uID is shown in an acquire popup after
                        // the dungeon is refreshed.
                        PlayerAreaData addData = GC.CreateNewPlayerRoom(blankList[GC.GetRandom(0, blankList.Count)], GC.GetNewPlayerRoom(shrineKey));
                        RefreshDungeon();

                        ShowAcquireRoom(addData);
                    }
                    break;
                case CC.EventCmd.eRandomShrine: {
                        List<RoomData> listShrine = BData.GetUnlockRoomByType(CC.RoomType.eShrine);
                        RoomData shrineData = listShrine[GC.GetRandom(0, listShrine.Count)];

                        List<PlayerAreaData> listAreaData = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        List<long> blankList = new List<long>();

                        for (int j = 0; j < listAreaData.Count; ++j) {
                            if (listAreaData[j].eRoomID.Equals(CC.RoomKey.eNone)) {
                                blankList.Add(listAreaData[j].uID);
                            }
                        }

                        if (blankList.Count == 0) {
                            for (int j = 0; j < listAreaData.Count; ++j) {
                                if (!listAreaData[j].eRoomID.Equals(CC.RoomKey.eDarkRoad) && !BData.GetRoom(listAreaData[j].eRoomID).eRoomType.Equals(CC.RoomType.eShrine)) {
                                    blankList.Add(listAreaData[j].uID);
                                }
                            }
                        }

                        // Uses the same slot selection as eShrine. The shrine key is drawn from
                        // the unlocked shrine rooms.
                        PlayerAreaData addData = GC.CreateNewPlayerRoom(blankList[GC.GetRandom(0, blankList.Count)], GC.GetNewPlayerRoom(listShrine[GC.GetRandom(0, listShrine.Count)].eRoomKey));
                        RefreshDungeon();

                        ShowAcquireRoom(addData);
                    }
                    break;
                case CC.EventCmd.eGainAmber: {
                        float fRandomRate = UnityEngine.Random.Range(0.0f, 1.0f);

                        // A weighted pool built from the amber relics that are not banned. Perfect
                        // gets 3 entries, flawed 5 and cursed 2. With none banned that is 30%, 50%
                        // and 20%. With perfect banned it is 5/7 and 2/7.
                        List<RelicKey> listAmber = new List<RelicKey>();
                        if (GC.current.listBanRelic.Contains(RelicKey.ePerfectAmber) == false) { //P
                            for (int j = 0; j < 3; ++j) {
                                listAmber.Add(RelicKey.ePerfectAmber);
                            }
                        }
                        if (GC.current.listBanRelic.Contains(RelicKey.eFlawedAmber) == false) { //F
                            for (int j = 0; j < 5; ++j) {
                                listAmber.Add(RelicKey.eFlawedAmber);
                            }
                        }
                        if (GC.current.listBanRelic.Contains(RelicKey.eCursedAmber) == false) { //C
                            for (int j = 0; j < 2; ++j) {
                                listAmber.Add(RelicKey.eCursedAmber);
                            }
                        }

                        // If all three ambers are banned, the pool is empty and no relic is given.
                        // The draw uses UnityEngine.Random.Range, whose int form excludes the
                        // upper bound.
                        if (listAmber.Count > 0) {
                            GetRelic(listAmber[UnityEngine.Random.Range(0, listAmber.Count)]);
                        }
                    }
                    break;
                case CC.EventCmd.ePromoteMonster: {
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);

                        // Random.Range(0, 100) gives 0..99, so 70 of 100 values open the promote
                        // list and the other 30 open the destroy list. The returned nEvent tells
                        // the caller which one was opened.
                        nEvent = (UnityEngine.Random.Range(0, 100) < 70) ? 0 : 1;

                        if (nEvent == 0) {
                            InitPlayerCardList(CC.CardCmd.eMonPromote);
                        } else {
                            InitPlayerCardList(CC.CardCmd.eMonDestroy);
                        }

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eEquipAllMonster: {
                        List<PlayerMonsterData> monsterList = GC.GetPlayerMonsterList();

                        for (int j = 0; j < monsterList.Count; ++j) {
                            // Only monsters that have no equipment yet get one new piece.
                            if (monsterList[j].listNewEquipment.Count > 0) {
                                continue;
                            }

                            GC.AddMonsterEquipment(monsterList[j], GC.CreateNewPlayerEquipment(false));
                        }
                    }
                    break;
                case CC.EventCmd.eGainEquip: {
                        // Only queues an entry in GC.listCardSelector, in the same "name,count"
                        // form as the command strings. Nothing is shown or granted here.
                        GC.listCardSelector.Add("eEquipment,3"); //슬롯 3개.
                    }
                    break;
                case CC.EventCmd.eGainRareEquip: {
                        GC.listCardSelector.Add("eRareEquipment,3"); //슬롯 3개.
                    }
                    break;
                case CC.EventCmd.eMonsterLevel: {
                        int nLevel = int.Parse(subStrings[1]);
                        List<PlayerMonsterData> monsterList = GC.GetPlayerMonsterList();

                        // For each monster, this sums the experience needed for the next nLevel
                        // levels from that monster's own level. For example, level 3 with an
                        // argument of 2 adds need(3) + need(4). The sum goes into nNewExp before
                        // AutoLevelUpMonster applies it.
                        long nExp = 0;
                        for (int k = 0; k < monsterList.Count; ++k) {
                            // Reset for every monster, so one monster's sum never carries over to
                            // the next.
                            nExp = 0;
                            for (int j = 0; j < nLevel; ++j) {
                                nExp += GC.CalcNeedExpMonster(monsterList[k].nLevel + j, monsterList[k].byGrade);
                            }
                            monsterList[k].nNewExp += nExp;

                            GC.AutoLevelUpMonster(monsterList[k], true);
                        }
                    }
                    break;
                case CC.EventCmd.eMonsterHP: {
                        // Same HP-ratio preservation as eGainMaxHP, but the change applied is the
                        // eMonsterHP global value.
                        float nHpRate = (GC.current.fMWHP > 0.0f && GC.statMW.fCalcHP > 0.0f) ? GC.current.fMWHP / GC.statMW.fCalcHP : 0.0f;

                        GC.AddFloat(CC.ValueKey.eMonsterHP, float.Parse(subStrings[1]));
                        GC.RefreshGlobalBonus();

                        if (MWUnit != null) {
                            MWUnit.GetStat();
                            MWUnit.RefreshStat();
                        }

                        GC.current.fMWHP = GC.statMW.fCalcHP * nHpRate;

                        bRefreshTopbar = true;
                    }
                    break;
                case CC.EventCmd.eMonsterHPRate: {
                        // Same HP-ratio preservation, applied to the eMonsterHPRate global value.
                        float nHpRate = (GC.current.fMWHP > 0.0f && GC.statMW.fCalcHP > 0.0f) ? GC.current.fMWHP / GC.statMW.fCalcHP : 0.0f;

                        GC.AddFloat(CC.ValueKey.eMonsterHPRate, float.Parse(subStrings[1]));
                        GC.RefreshGlobalBonus();

                        if (MWUnit != null) {
                            MWUnit.GetStat();
                            MWUnit.RefreshStat();
                        }

                        GC.current.fMWHP = GC.statMW.fCalcHP * nHpRate;

                        bRefreshTopbar = true;
                    }
                    break;
                case CC.EventCmd.eMonsterATK: {
                        // This command and the other global monster and trap bonuses below only
                        // add to the stored float value. No bonus or stat refresh runs here.
                        GC.AddFloat(CC.ValueKey.eMonsterATK, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eMonsterATKRate: {
                        GC.AddFloat(CC.ValueKey.eMonsterATKRate, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eMonsterDEF: {
                        GC.AddFloat(CC.ValueKey.eMonsterDEF, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eMonsterDEFRate: {
                        GC.AddFloat(CC.ValueKey.eMonsterDEFRate, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eTrapDamage: {
                        GC.AddFloat(CC.ValueKey.eTrapDamage, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eTrapDamageRate: {
                        GC.AddFloat(CC.ValueKey.eTrapDamageRate, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eAllTrapAdditiveEffectRate: {
                        GC.AddFloat(CC.ValueKey.eTrapBuffRate, float.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eDestroyRelic: {
                        int nCount = int.Parse(subStrings[1]);
                        for (int j = 0; j < nCount; ++j) {
                            // Each pass rebuilds the list of held relic keys and takes
                            // eDragonHunterMark out of it, so that relic is never the one removed.
                            List<RelicKey> relicList = new List<RelicKey>(GC.current.dictRelic.Keys);

                            if (relicList.Contains(RelicKey.eDragonHunterMark)) {
                                relicList.Remove(RelicKey.eDragonHunterMark);
                            }

                            if (relicList.Count == 0) {
                                break;
                            }

                            GC.RemoveRelic(relicList[GC.GetRandom(0, relicList.Count)]);
                        }
                    }
                    break;
                case CC.EventCmd.eSlimeTicket: {
                        // The ticket costs the argument plus the current day. With
                        // "eSlimeTicket,50" on day 4, 54 gold is taken.
                        GC.nGold -= (int.Parse(subStrings[1]) + (int)GC.nRefDay);
                    }
                    break;
                case CC.EventCmd.eSlimeLow: {
                        // Pays twice the ticket value. With 50 on day 4, that is (50 + 4) * 2 =
                        // 108 gold.
                        GC.nGold += (int.Parse(subStrings[1]) + (int)GC.nRefDay) * 2;
                    }
                    break;
                case CC.EventCmd.eSlimeHigh: {
                        // Pays five times the ticket value. With 50 on day 4, that is (50 + 4) * 5
                        // = 270 gold.
                        GC.nGold += (int.Parse(subStrings[1]) + (int)GC.nRefDay) * 5;
                    }
                    break;
                case CC.EventCmd.eLoseSoul: {
                        GC.uSoul -= int.Parse(subStrings[1]);
                    }
                    break;
                case CC.EventCmd.eLoseSoulRate: {
                        // The new soul total is based on GC.uRefSoul, not the current uSoul. With
                        // uRefSoul 1000 and a rate of 0.3, uSoul becomes 700, computed in float
                        // and truncated toward zero.
                        GC.uSoul = (long)((long)GC.uRefSoul * (1 - float.Parse(subStrings[1])));
                    }
                    break;
                case CC.EventCmd.eGainSoul: {
                        AddSoul(int.Parse(subStrings[1]));
                    }
                    break;
                case CC.EventCmd.eGainSoulRate: {
                        // Grants a fraction of GC.nDungeonMaxSoul, truncated. With a maximum of
                        // 200 and a rate of 0.25, AddSoul(50) is called.
                        AddSoul((int)((float)GC.nDungeonMaxSoul * float.Parse(subStrings[1])));
                    }
                    break;
                case CC.EventCmd.eChooseFacility: {
                        // Opens the free selection for a room. Later commands are deferred.
                        OnFreeSelectItem(DicKinds.eRoom);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eChooseMonster: {
                        // Opens the free selection for a monster. Later commands are deferred.
                        OnFreeSelectItem(DicKinds.eMonster);
                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eGainSpecificEquip: {
                        // The new equipment is kept in GC.dataTempEquipment so the compare list
                        // can offer it for eMonEquipmentSet. This case does not set the flag, so
                        // later commands still run while the list is open.
                        GC.dataTempEquipment = GC.GetNewPlayerEquipmentData(short.Parse(subStrings[1]));

                        SettingUI(CC.UIActionType.eCompareAndList, true, string.Empty);
                        InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet);
                        SetTopDesc(true, BData.GetStrings("UI0157"));

                        UIMgr.PlaySoundOneShot("DropAmuletGemsRingsSounds07_getReward");
                    }
                    break;
                case CC.EventCmd.eBuyRelic: {
                        // The price grows with each event purchase: the argument times (purchases
                        // + 1), and then the counter goes up. With 100, that is 100, then 200,
                        // then 300. eGainRelic uses the same counter as its seed.
                        GC.nGold -= int.Parse(subStrings[1]) * (GC.GetInt(CC.ValueKey.eEventBuyRelic) + 1); GC.AddInt(CC.ValueKey.eEventBuyRelic, 1);
                    }
                    break;
                case CC.EventCmd.ePromoteRoom: {
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);

                        // Same 70/30 split as ePromoteMonster, between the room promote list and
                        // the eRoomDestroyPromoteFail list.
                        nEvent = (UnityEngine.Random.Range(0, 100) < 70) ? 0 : 1;

                        if (nEvent == 0) {
                            InitPlayerCardList(CC.CardCmd.eRoomPromote);
                        } else {
                            InitPlayerCardList(CC.CardCmd.eRoomDestroyPromoteFail);
                        }

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eRemoveSpecialRelic: {
                        RelicKey checkRelic = (CC.RelicKey)System.Enum.Parse(typeof(CC.RelicKey), subStrings[1]);
                        // The relic is removed only if it is held, and the top bar is marked for
                        // redraw either way.
                        if (GC.CheckRelic(checkRelic) == true) {
                            GC.RemoveRelic(checkRelic);
                        }
                        bRefreshTopbar = true;
                    }
                    break;
                case CC.EventCmd.eBuyPrisoner5: {
                        // Candidates are the heroes that BData.GetHeroByGrade returns for
                        // eGeneralBattle. Each is drawn with replacement.
                        List<UnitData> listPossible = BData.GetHeroByGrade(TaskKey.eGeneralBattle);

                        int nHasPrisoner = GC.GetPlayerPrisonerList(false).Count;

                        List<PlayerPrisonerData> addPrisonerList = new List<PlayerPrisonerData>();
                        for (int j = 0; j < 5; ++j) {
                            // Adding stops once the prisoner count reaches GC.nDungeonPrisoner, so
                            // fewer than 5 may be added.
                            if (nHasPrisoner >= GC.nDungeonPrisoner) {
                                break;
                            }

                            addPrisonerList.Add(GC.CreateNewPlayerPrisoner(listPossible[GC.GetRandom(0, listPossible.Count)].sID));
                            ++nHasPrisoner;
                        }
                        // The full price is charged no matter how many prisoners were added. It
                        // escalates with the eBuyPrisonerByEvent counter, which eBuyPrisoner10
                        // shares. With 50 and the counter at 1, the price is 100.
                        GC.nGold -= (GC.GetInt(CC.ValueKey.eBuyPrisonerByEvent) + 1) * int.Parse(subStrings[1]);

                        GC.AddInt(CC.ValueKey.eBuyPrisonerByEvent, 1);

                        if (addPrisonerList.Count > 0) {
                            ShowAcquirePrisoner(addPrisonerList);
                        }
                    }
                    break;
                case CC.EventCmd.eBuyPrisoner10: {
                        int nHasPrisoner = GC.GetPlayerPrisonerList(false).Count;

                        List<UnitData> listPossible = BData.GetHeroByGrade(TaskKey.eGeneralBattle);

                        List<PlayerPrisonerData> addPrisonerList = new List<PlayerPrisonerData>();
                        for (int j = 0; j < 10; ++j) {
                            // Same capacity check as eBuyPrisoner5, with up to 10 prisoners.
                            if (nHasPrisoner >= GC.nDungeonPrisoner) {
                                break;
                            }

                            addPrisonerList.Add(GC.CreateNewPlayerPrisoner(listPossible[GC.GetRandom(0, listPossible.Count)].sID));
                            ++nHasPrisoner;
                        }
                        // Shares the eBuyPrisonerByEvent counter with eBuyPrisoner5, so buying
                        // either one raises the next price of both.
                        GC.nGold -= (GC.GetInt(CC.ValueKey.eBuyPrisonerByEvent) + 1) * int.Parse(subStrings[1]);

                        GC.AddInt(CC.ValueKey.eBuyPrisonerByEvent, 1);

                        if (addPrisonerList.Count > 0) {
                            ShowAcquirePrisoner(addPrisonerList);
                        }
                    }
                    break;
                case CC.EventCmd.eGainMonsterRecipe: {
                        UnitData gainData = BData.GetUnit(short.Parse(subStrings[1]));

                        // The unit is unlocked only if it is not already in
                        // BData.listUnlockModiMonster.
                        if (BData.listUnlockModiMonster.Contains(gainData) == false) {
                            GC.AddUserUnlockUnitForEvent(gainData.sID);
                        }
                    }
                    break;
                case CC.EventCmd.eGainRoomRecipe: {
                        RoomData gainData = BData.GetRoom((CC.RoomKey)System.Enum.Parse(typeof(CC.RoomKey), subStrings[1]));

                        // The room is unlocked only if it is not already in
                        // BData.listUnlockModiRoom.
                        if (BData.listUnlockModiRoom.Contains(gainData) == false) {
                            GC.AddUserUnlockRoomForEvent(gainData.eRoomKey);
                        }
                    }
                    break;
                case CC.EventCmd.eGainSpecificBook: {
                        // The argument is a CC.BookKey member name, passed to AddBook together
                        // with 0.
                        GC.AddBook((BookKey)System.Enum.Parse(typeof(CC.BookKey), subStrings[1]), 0);
                    }
                    break;
                case CC.EventCmd.eRemoveSpecificMonster: {
                        List<PlayerMonsterData> playerMonsterList = GC.GetPlayerMonsterList();
                        short key = short.Parse(subStrings[1]);

                        List<PlayerMonsterData> removeMonsterList = new List<PlayerMonsterData>();
                        // Collects every player monster with the given sID, but only one of them,
                        // chosen at random, is removed.
                        for (int j = 0; j < playerMonsterList.Count; ++j) {
                            if (playerMonsterList[j].sID == key) {
                                removeMonsterList.Add(playerMonsterList[j]);
                            }
                        }

                        if (removeMonsterList.Count > 0) {
                            GC.RemovePlayerMonster(removeMonsterList[GC.GetRandom(0, removeMonsterList.Count)].uID);
                        }

                        // The placement view is refreshed even when no monster matched.
                        RefreshBatchMonster();
                    }
                    break;
                case CC.EventCmd.eGainMWEquipment: {
                        // The argument is the equipment sID. The equipment goes straight onto the
                        // Mawang's data.
                        GC.AddMonsterEquipment(GC.current.dataMW, GC.GetNewPlayerEquipmentData(short.Parse(subStrings[1])));
                    }
                    break;
                case CC.EventCmd.eAllRoomLevelDown: {
                        List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);

                        for (int j = 0; j < listAllArea.Count; ++j) {
                            PlayerAreaData data = listAllArea[j];

                            // The progress rate is read before the level changes, so the same
                            // fraction of the lower level's requirement can be restored.
                            float fBeforeRate = data.fNewExpRate;

                            // The level is lowered by the argument and floored at 0.
                            data.nLevel = Mathf.Max(data.nLevel - int.Parse(subStrings[1]), 0);
                            // For example, an area 40% toward its next level at level 5, lowered
                            // by 2, ends at level 3 holding 40% of the experience needed at level
                            // 3.
                            data.nNewExp = (long)((float)GC.CalcNeedExpRoom(data.eRoomID, data.nLevel) * fBeforeRate);
                        }
                    }
                    break;
                case CC.EventCmd.eRemovePrisoner: {
                        int nCount = int.Parse(subStrings[1]);

                        // Removes one random prisoner per pass, reading the current list each
                        // time, and stops early when none are left.
                        for (int j = 0; j < nCount; ++j) {
                            List<PlayerPrisonerData> prisonerList = GC.GetPlayerPrisonerList();

                            if (prisonerList.Count == 0) {
                                break;
                            }

                            GC.RemovePlayerPrisoner(prisonerList[GC.GetRandom(0, prisonerList.Count)].uID);
                        }
                    }
                    break;
                case CC.EventCmd.eRemoveSpecificPrisoner: {
                        List<PlayerPrisonerData> prisonerList = GC.GetPlayerPrisonerList();

                        short key = short.Parse(subStrings[1]);

                        List<PlayerPrisonerData> removePrisonerList = new List<PlayerPrisonerData>();
                        for (int j = 0; j < prisonerList.Count; ++j) {
                            // Among the prisoners with the given sID, only one, chosen at random,
                            // is removed.
                            if (prisonerList[j].sID == key) {
                                removePrisonerList.Add(prisonerList[j]);
                            }
                        }

                        if (removePrisonerList.Count > 0) {
                            GC.RemovePlayerPrisoner(removePrisonerList[GC.GetRandom(0, removePrisonerList.Count)].uID);
                        }
                    }
                    break;
                case CC.EventCmd.eBuyDream: {
                        // Paid in souls. The price escalates with the eBuyDreamByEvent counter:
                        // with 40 it is 40, then 80, then 120.
                        GC.uSoul -= (GC.GetInt(CC.ValueKey.eBuyDreamByEvent) + 1) * int.Parse(subStrings[1]); GC.AddInt(CC.ValueKey.eBuyDreamByEvent, 1);
                    }
                    break;
                case CC.EventCmd.eGainGoldBuyDream: {
                        // Gold gained is the current day plus the argument, with no multiplier.
                        GC.nGold += (int)GC.nRefDay + int.Parse(subStrings[1]);
                    }
                    break;
                case CC.EventCmd.eSelectPrisonerToFallenHero: {
                        SettingUI(CC.UIActionType.eViewCardList, true, string.Empty);
                        // Opens the prisoner card list in ePrisonerNowFallen mode and defers the
                        // remaining commands.
                        InitPlayerCardList(CC.CardCmd.ePrisonerNowFallen);

                        bAfterCmdIsNotAction = true;
                    }
                    break;
                case CC.EventCmd.eRemoveAllPrisoner: {
                        List<PlayerPrisonerData> prisonerList = GC.GetPlayerPrisonerList();

                        // Every prisoner in the list that was fetched is removed by uID.
                        for (int j = 0; j < prisonerList.Count; ++j) {
                            GC.RemovePlayerPrisoner(prisonerList[j].uID);
                        }
                    }
                    break;
                case CC.EventCmd.eRemoveSpecificRoom: {
                        List<PlayerAreaData> listAllArea = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
                        RoomKey key = (CC.RoomKey)System.Enum.Parse(typeof(CC.RoomKey), subStrings[1]);

                        List<PlayerAreaData> removeRoomList = new List<PlayerAreaData>();

                        for (int j = 0; j < listAllArea.Count; ++j) {
                            // Collects every area holding the given room key, but removes only one
                            // of them, chosen at random. The dungeon is refreshed even when none
                            // matched.
                            if (listAllArea[j].eRoomID == key) {
                                removeRoomList.Add(listAllArea[j]);
                            }
                        }

                        if (removeRoomList.Count > 0) {
                            GC.RemovePlayerArea(removeRoomList[GC.GetRandom(0, removeRoomList.Count)].uID);
                        }

                        RefreshDungeon();
                    }
                    break;
            }
        }

        // -1 unless a promote command set 0 or 1. A failed eRandom returns earlier.
        return nEvent;
    }
}
