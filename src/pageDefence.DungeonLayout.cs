/*
 * Builds and refreshes the defence page's dungeon view. It rolls the battle's goddess modifiers
 * and their text, lays out area tiles from the grid blueprint with their neighbour lists, places
 * rooms, and derives altar reach and trap counts. SetDay is the entry point: it clears UI and unit
 * state, calls RefreshGoddess for battles, then calls RefreshDungeon. RefreshDungeon either
 * rebuilds tiles through RefreshArea, which ends in RefreshRoom, or refreshes only rooms. bSetArea
 * records whether tiles exist. GC.dictAdjacentArea, filled in RefreshArea, feeds the adjacency
 * lookups. dictStartPos holds one start point per marker transform (trYM, trYT, trYB), and
 * AddAreaInout updates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr {

/// <summary>
/// Fills dictGoddess with each active goddess type and its scaled value, appends their descriptions
/// to txtGoddess, then rebuilds the monster and hero buff replacement maps from GC.CheckGoddess.
/// The text is appended, not replaced, so txtGoddess must be cleared first; SetDay clears it before
/// calling this.
/// </summary>
public void RefreshGoddess() {
		CC.BossBattleData oBossData=null;

		bool isBossBattle = eBattleKind == CC.TaskKey.eBossBattle;
		if(isBossBattle) {
			oBossData = BData.GetBossBattleData(GC.nBossBattle);
		}

		dictGoddess.Clear();
		// The integer division runs before the float conversion, so the multiplier steps once
		// every five boss battles: nBossBattle 7 gives 7 / 5 = 1, and 14 gives 2. The special and
		// general picks below are scaled by this same boss-based multiplier.
		float fMulti = GC.nBossBattle / 5;

		// Only boss battles in the battle UI use the boss's fixed goddess list. oBossData is
		// loaded above only when isBossBattle is true, which this condition also requires. Each
		// value is base plus grow times the multiplier, e.g. base 0.1, grow 0.05 and fMulti 2 give
		// 0.2.
		if(eBattleKind == CC.TaskKey.eBossBattle && GC.eDungeonUIType.Equals(CC.UIActionType.eBattle)) {
			CC.GoddessData tempGoddess=null;
			for(int i =0; i < oBossData.listGoddess.Count; i++) {
				tempGoddess = BData.GetGoddessData(oBossData.listGoddess[i]);
				dictGoddess.Add(tempGoddess.eType,tempGoddess.fBaseValue + (tempGoddess.fGrowValue * fMulti));
			}
		}

		// This is a separate list, so removing picks below leaves BData.listRepeatGoddess
		// untouched. The special and general branches share this copy.
		List<CC.GoddessData> repeatGoddesses = new List<CC.GoddessData>();
		repeatGoddesses.AddRange(BData.listRepeatGoddess);
		if(GC.CheckDifficult(CC.DifficultType.eGoddessNormalSpecial) &&
		   eBattleKind == CC.TaskKey.eSpecialBattle && 
		   GC.eDungeonUIType.Equals(CC.UIActionType.eBattle)) {
			// The generator is seeded with the special battle counter before rolling, so the count
			// roll and the picks that follow all come after that seed.
			GC.SetRandomSeed(CC.RandomKey.eSpecialBattleGoddess, GC.nSpecialBattle);
			int rand = GC.GetRandom(0,100);
			int cnt = 1;
			// The roll decides the pick count: below 10 gives three goddesses, 10 to 49 gives two,
			// and anything else gives one. A roll of 30 yields two picks.
			if(rand < 10) { cnt = 3; }
			else if(rand < 50) { cnt = 2; }
			for(int k = 0; k < cnt; k++) {
				CC.GoddessData pickGoddess = repeatGoddesses[GC.GetRandom(0, repeatGoddesses.Count)];
				dictGoddess.Add(pickGoddess.eType, pickGoddess.fBaseValue + (pickGoddess.fGrowValue * fMulti));
				// Removing the pick keeps it out of later draws, so Dictionary.Add, which throws
				// on a duplicate key, is not handed the same pool entry twice.
				repeatGoddesses.Remove(pickGoddess);
			}
		}

		if(GC.CheckDifficult(CC.DifficultType.eGoddessNormalGeneral) &&
		   eBattleKind == CC.TaskKey.eGeneralBattle && 
		   GC.eDungeonUIType.Equals(CC.UIActionType.eBattle)) {
			// Same seeding pattern as the special branch, keyed by the general battle counter.
			// Only a roll under 5 adds a single random goddess.
			GC.SetRandomSeed(CC.RandomKey.eGeneralBattleGoddess, GC.nGeneralBattle);
			int rand = GC.GetRandom(0,100);
			if(rand < 5) {
				CC.GoddessData pickGoddess = repeatGoddesses[GC.GetRandom(0, repeatGoddesses.Count)];
				dictGoddess.Add(pickGoddess.eType, pickGoddess.fBaseValue + (pickGoddess.fGrowValue * fMulti));
				repeatGoddesses.Remove(pickGoddess);
			}
		}

		// valueList only supplies the entry count used to decide where the newlines go.
		List<float> valueList = new List<float>(dictGoddess.Values);
		List<CC.BuffData> buffList = new List<CC.BuffData>(BData.dictBuff.Values);
		CC.GoddessData goddess;
		string strDesc;
		int i2 = 0;

		foreach(KeyValuePair<CC.GoddessType,float> pair in dictGoddess) {
			goddess = BData.GetGoddessData(pair.Key);
			strDesc = goddess.strDesc;
			for(int i =0; i < buffList.Count; i++) {
				// Each buff's replace token becomes its localized name in orange. [V1] becomes the
				// raw value and [V1P] a whole percent (0.25 formats as 25 % under P0, with spacing
				// per culture). Replacing [V1] first does not touch [V1P], since that token has no
				// closing bracket right after V1. With an empty buff list the body never runs and
				// no placeholder is replaced.
				strDesc = strDesc.Replace(buffList[i].strReplace, "<color='orange'>" + BData.GetStrings(buffList[i].strName) + "</color>").Replace("[V1]",pair.Value.ToString()).Replace("[V1P]",pair.Value.ToString("P0"));
			}
			txtGoddess.text += strDesc;
			// A newline separates entries and is skipped after the last one, so three goddesses
			// produce two line breaks.
			if(i2 != valueList.Count-1) { txtGoddess.text += "\n"; }
			i2++;
		}
		// The text box is shown only when at least one goddess was added.
		txtGoddess.gameObject.SetActive(valueList.Count>0);

		//Normal모드 특별 버프 체크
		dictReplaceHeroBuff.Clear();
		dictReplaceMonsterBuff.Clear();

		// Each active goddess type adds one buff-to-buff mapping for monsters. Several types map
		// to eCorrupt, so different source buffs can share one target. The source keys all differ
		// and the maps were cleared just above, so Add never meets a repeated key here.
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonUndeadToCorrupt)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eUndead, CC.BuffKey.eCorrupt);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonShieldToCorrupt)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eShield, CC.BuffKey.eCorrupt);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonHasteToSlow)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eHaste, CC.BuffKey.eSlow);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonFocusToWeak)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eFocus, CC.BuffKey.eWeak);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonBlockToVulnerable)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eBlock, CC.BuffKey.eVulnerable);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonArmorToShock)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eArmor, CC.BuffKey.eShock);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonRegenToPoison)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eRegen, CC.BuffKey.ePoison);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonEvadeToCorrupt)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eEvade, CC.BuffKey.eCorrupt);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonImmuneToCurse)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eImmune, CC.BuffKey.eCurse);			
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonThornsToCorpsebomb)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eThorns, CC.BuffKey.eCorpsebomb);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonAbsorbToCorrupt)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eAbsorb, CC.BuffKey.eCorrupt);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonMirrorToBetray)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eMirror, CC.BuffKey.eBetray);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessMonHateToCorrupt)) {
			dictReplaceMonsterBuff.Add(CC.BuffKey.eHate, CC.BuffKey.eCorrupt);
		}

		// Hero mappings follow the same pattern. eGoddessStiffToSwift, whose name lacks the Hero
		// part, still goes into the hero map.
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroBurnToRegen)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eBurn, CC.BuffKey.eRegen);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroStunToHate)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eStun, CC.BuffKey.eHate);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroPoisonToRegen)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.ePoison, CC.BuffKey.eRegen); 
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroShockToArmor)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eShock, CC.BuffKey.eArmor); 
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroWeakToFocus)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eWeak, CC.BuffKey.eFocus); 
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroConfuseToFocus)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eConfuse, CC.BuffKey.eFocus);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroVulnerableToblock)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eVulnerable, CC.BuffKey.eBlock);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroFearToImmune)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eFear, CC.BuffKey.eImmune);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroCorpsebombToRegen)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eCorpsebomb, CC.BuffKey.eRegen);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroCharmToHaste)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eCharm, CC.BuffKey.eHaste);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroBlindToFocus)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eBlind, CC.BuffKey.eFocus);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroCurseToImmune)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eCurse, CC.BuffKey.eImmune);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroBetrayToHate)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eBetray, CC.BuffKey.eHate);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroFrostbiteToHate)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eFrostbite, CC.BuffKey.eHate);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessHeroCorruptToHate)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eCorrupt, CC.BuffKey.eHate);
		}
		if(GC.CheckGoddess(CC.GoddessType.eGoddessStiffToSwift)) {
			dictReplaceHeroBuff.Add(CC.BuffKey.eStiff, CC.BuffKey.eSwift);
		}
}

/// <summary>
/// Destroys and re-creates every area tile from GC.current.dictAreaBlueprint, picking a prefab by
/// the cell's place on the grid's bounding box. It also rebuilds GC.dictAdjacentArea, then places
/// rooms and sets bSetArea so later RefreshDungeon calls can refresh rooms only.
/// </summary>
public void RefreshArea() {
        int nRightX = 0;
		int nLeftX = 0;

		int nStartY = 0;
		int nEndY = 0;

		foreach(KeyValuePair<long, Area> pair in dictArea) {
			Destroy(pair.Value.gameObject);
		}

        GC.dictAdjacentArea.Clear();
            
        dictArea.Clear();
        dictAreaByInout.Clear();
        dictAreaByCenter.Clear();

        dictStartPos.Clear();
        // The middle start point always exists. The top and bottom ones are added only under the
        // listed difficulties, and their presence in dictStartPos later decides the corner prefabs
        // and whether AddAreaInout tracks them.
        dictStartPos.Add(trYM, Vector2.zero);
        
        if(GC.CheckDifficult(CC.DifficultType.eGoddessHighWorld) || GC.CheckDifficult(CC.DifficultType.eAllGoddess)) {
            dictStartPos.Add(trYT, Vector2.zero);
            dictStartPos.Add(trYB, Vector2.zero);
            trYT.gameObject.SetActive(true);
            trYB.gameObject.SetActive(true);
        }
        else {
            trYT.gameObject.SetActive(false);
            trYB.gameObject.SetActive(false);
        }
        
        // Bounds start at 0, so the origin is always inside them. eDarkRoad cells are left out of
        // the bounds but still get a tile and neighbours below. For cells spanning x -2..3 and y
        // -1..2, nLeftX is -2, nRightX 3, nStartY -1 and nEndY 2.
        List<CC.PlayerAreaData> blueList = new List<CC.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
        for(int i2 = 0; i2 < blueList.Count; i2++) {
            if(blueList[i2].eRoomID.Equals(CC.RoomKey.eDarkRoad)) { continue; }
            
            int x = blueList[i2].nGridX;
            int y = blueList[i2].nGridY;

            if(x < nLeftX) {
                nLeftX = x;
            }
            else if(x > nRightX) {
                nRightX = x;
            }

            if(y < nStartY) {
                nStartY = y;
            }
            else if(y > nEndY) {
                nEndY = y;
            }
        }

        for(int i = 0; i < blueList.Count; i++) {
            Area area = null;
            string strPrefab = string.Empty;

			// Left-column top and bottom corners use C01/C03 and move the trYT/trYB markers to
			// that row when those markers are active, otherwise R01/R03. Other left and right
			// column cells use the 02 variants. Remaining top and bottom rows use C01/C03, and the
			// rest use C02. A non-corner left-column cell at row 0 falls through to C02, because
			// the 02 branches exclude row 0.
			if(blueList[i].nGridX == nLeftX && blueList[i].nGridY == nEndY) {
                if(dictStartPos.ContainsKey(trYT)) {
                    strPrefab = "C01";
                    // Only the y coordinate follows the area; the marker keeps its own x.
                    trYT.position = new Vector2(trYT.position.x,GC.GetPlayerAreaPosition(blueList[i].uID).y);
                }
                else {
                    strPrefab = "R01";
                }
			}
			else if(blueList[i].nGridX == nLeftX && blueList[i].nGridY == nStartY) {
                if(dictStartPos.ContainsKey(trYB)) {
                    strPrefab = "C03";
                    trYB.position = new Vector2(trYB.position.x,GC.GetPlayerAreaPosition(blueList[i].uID).y);
                }
                else {
                    strPrefab = "R03";
                }
			}
			else if(blueList[i].nGridX == nLeftX && blueList[i].nGridY < nEndY && blueList[i].nGridY != 0) {
				 strPrefab = "R02";
			}
			else if(blueList[i].nGridX == nRightX && blueList[i].nGridY == nEndY) {
				strPrefab = "L01";
			}
			else if(blueList[i].nGridX == nRightX && blueList[i].nGridY == nStartY) {
				strPrefab = "L03";
			}
			else if(blueList[i].nGridX == nRightX && blueList[i].nGridY < nEndY && blueList[i].nGridY != 0) {
				strPrefab = "L02";
			}
			else if(blueList[i].nGridY  == nStartY) {
				strPrefab = "C03";
			}
			else if(blueList[i].nGridY == nEndY) {
				strPrefab = "C01";
			}
            else {
                strPrefab = "C02";
            }

			// The tile is parented under trAreaGrp and placed locally from its blueprint uid
			// before InitArea runs.
			GameObject goArea = Instantiate(ResourceMgr.GetMapPrefab(strPrefab));
			goArea.transform.SetParent(trAreaGrp);
			goArea.transform.localPosition = GC.GetPlayerAreaPosition(blueList[i].uID);
			area = goArea.GetComponent<Area>();
			area.InitArea(blueList[i].uID);

			dictArea.Add(blueList[i].uID, area);
            // Neighbours are cells within one step on both axes, diagonals included, with
            // same-coordinate cells skipped. An area at (1,1) lists areas at x 0..2 and y 0..2,
            // except itself. Dark road cells count as neighbours here.
            GC.dictAdjacentArea.Add(blueList[i].uID, new List<long>());
            for(int i2 = 0; i2 < blueList.Count; i2++) {
                if(blueList[i].nGridX == blueList[i2].nGridX && blueList[i].nGridY == blueList[i2].nGridY) { continue; }
				if(blueList[i2].nGridX < blueList[i].nGridX - 1) { continue; }
				if(blueList[i2].nGridX > blueList[i].nGridX + 1) { continue; }
				if(blueList[i2].nGridY < blueList[i].nGridY - 1) { continue; }
				if(blueList[i2].nGridY > blueList[i].nGridY + 1) { continue; }
                GC.dictAdjacentArea[blueList[i].uID].Add(blueList[i2].uID);
            }
        }
            
        // RefreshRoom reads dictArea, so it runs only after every tile is registered. bSetArea is
        // set last.
        RefreshRoom();
        bSetArea = true;
    }

/// <summary>
/// Rebuilds room state from the blueprint. For each cell with a tile it resets the area; where the
/// cell also has a room key, it initialises the area's scTempRoom, registers it in dictRoom, counts
/// keys, collects traps and notes an altar. It then derives altar reach, updates the trap log and
/// quests, and refreshes adjacency counts, monster placement and global bonuses.
/// </summary>
public void RefreshRoom() {
		//방 초기화
		dictRoom.Clear();
		GC.listAdjacentAlter.Clear();
		GC.dictHaveRoom.Clear();
		listTrap.Clear();
		
		bool visitState = false;
		Room room =null;
		long uID=0;
		CC.RoomData oData = null;
		List<CC.PlayerAreaData> blueList = new List<CC.PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
		long uAltarUID = -1;
        int nTrapCnt = 0;
        bHaveWorldSeedling = false;
		for(int i = 0; i < blueList.Count; i++) {
			// Blueprint entries without a tile in dictArea are skipped entirely and get no room.
			if(!dictArea.ContainsKey(blueList[i].uID)) {continue; }
			dictArea[blueList[i].uID].scRoom = null;
			dictArea[blueList[i].uID].srAreaFrame.enabled = true;
            dictArea[blueList[i].uID].scTempRoom.gameObject.SetActive(false);
            dictArea[blueList[i].uID].RefreshBuilChk(false);
            
			if(blueList[i].eRoomID == CC.RoomKey.eNone) { continue; }
			oData = BData.GetRoom(blueList[i].eRoomID);
			
			uID = blueList[i].uID;
			room = dictArea[uID].scTempRoom;
			// A room is visitable when its blueprint marks it usable, or when it is a shrine while
			// the eAllShrineSeal world is active.
			visitState = blueList[i].isUsable	|| (oData.eRoomType == CC.RoomType.eShrine && GC.CheckPlayerWorld(CC.WorldKey.eAllShrineSeal));
			room.InitRoom(dictArea[uID] , oData.eRoomKey, visitState);
			dictRoom.Add(uID,room);
            
            
			if(oData.bAlter) {
				// Only one altar uid is kept; with several altar rooms, the last one in blueprint
				// order wins.
				uAltarUID = uID;
			}

			// Dark road rooms are not counted in dictHaveRoom. Instead the room becomes MWRoom,
			// which SetDay later empties of monsters.
			if(!oData.eRoomKey.Equals(CC.RoomKey.eDarkRoad)) {
				if(GC.dictHaveRoom.ContainsKey(oData.eRoomKey)) {
					GC.dictHaveRoom[oData.eRoomKey] ++;
				}
				else {
					GC.dictHaveRoom.Add(oData.eRoomKey,1);
				}
			}
			else {
				MWRoom = room;
			}

			//함정 체크
			if(oData.eRoomType == CC.RoomType.eTrap) {
				nTrapCnt++;
				listTrap.Add(room);
			}

			if(blueList[i].eRoomID == CC.RoomKey.eWorldSeedling) {
				bHaveWorldSeedling = true;
			}
		}

		//제단 체크
		if(uAltarUID > -1) {
			GC.listAdjacentAlter.Add(uAltarUID);
			// Reach is 1 plus each listed relic's integer value. Rooms within that many cells on
			// both axes join listAdjacentAlter, forming a square around the altar: range 2 around
			// (3,0) covers x 1..5 and y -2..2.
			int range = 1 
						+ GC.GetRelicValue01ToInt(CC.RelicKey.eAltarRangeInc)
						+ GC.GetRelicValue01ToInt(CC.RelicKey.eBrokenHolyGrail)
						+ GC.GetRelicValue01ToInt(CC.RelicKey.eRestoreHolyGrail)
						+ GC.GetRelicValue01ToInt(CC.RelicKey.eBlackHolyGrail);
			List<long> roomUIDList = new List<long>(dictRoom.Keys);
			CC.PlayerAreaData aData;
			int x = GC.GetPlayerAreaData(uAltarUID).nGridX;
			int y = GC.GetPlayerAreaData(uAltarUID).nGridY;
			int absX = 0;
			int absY = 0;

			for(int i2 = 0; i2 < roomUIDList.Count; i2++) {
				// The altar itself was added first, so this skip keeps it from being listed twice.
				if(GC.listAdjacentAlter.Contains(roomUIDList[i2])) { continue; }
				aData = GC.GetPlayerAreaData(roomUIDList[i2]);
				absX = Mathf.Abs(x-aData.nGridX);
				absY = Mathf.Abs(y-aData.nGridY);
				if(absX <= range && absY <= range) {
					GC.listAdjacentAlter.Add(roomUIDList[i2]);
				}
			}
		}
		

		//업적 체크
		if(GC.GetLog(CC.LogKey.eBuildTrapCnt) < nTrapCnt) {
			// The trap log keeps the highest trap count seen, so it only rises.
			GC.SetLog(CC.LogKey.eBuildTrapCnt, nTrapCnt);
		}

		if(nTrapCnt > 0) {
			// Having any trap marks the no-trap survival quest as failed.
			GC.SetQuestFail(CC.QuestType.eSurvivalNoTrap);
		}

		GC.CompleteQuest(CC.QuestType.eBuildTrap);

		//전역 버프 
		GC.RefreshBattleArea();
		listPortal.Clear();

		foreach(KeyValuePair<long,Room> pair in dictRoom) {
			// Adjacent counts are computed only after dictRoom holds every room from this refresh.
			pair.Value.CalcAdjacentRoomCount();
		}

		RefreshBatchMonster();
		GC.RefreshGlobalBonus();
		GC.uSoul = GC.uSoul;
	}

/// <summary>
/// Passing true forces a full tile rebuild. Otherwise tiles are built only when none have been set
/// up yet, and only rooms are refreshed when they have.
/// </summary>
public void RefreshDungeon(bool bRefreshArea=false) {

        bSetArea = (bRefreshArea) ? false : bSetArea;
		// bHaveWorldSeedling is reset here and set again inside RefreshRoom, which both branches
		// reach.
		bHaveWorldSeedling = false;
        if(!bSetArea) {
            RefreshArea();
        }
        else {
            RefreshRoom();
        }
    }

/// <summary>
/// Returns the rooms on the areas next to uID, skipping neighbours without a room. An unknown uid
/// gives an empty list.
/// </summary>
public List<Room> GetAdjacentRoom(long uID) {
		List<Room> listRoom = new List<Room>();

		if(!GC.dictAdjacentArea.ContainsKey(uID)) { return listRoom; }
		Room room = null;
		for(int i =0; i < GC.dictAdjacentArea[uID].Count; i++) {
			if(!dictRoom.ContainsKey(GC.dictAdjacentArea[uID][i])) { continue; }
			room = GetRoom(GC.dictAdjacentArea[uID][i]);
			if(room == null) { continue; }
			listRoom.Add(room);
		}
		return listRoom;
	}

/// <summary>
/// Unlike GetAdjacentRoom, every neighbour is included, so empty areas contribute their eNone key.
/// </summary>
public List<CC.RoomKey> GetAdjacentRoomKey(long uID) {
		List<CC.RoomKey> listKeys = new List<CC.RoomKey>();

		if(!GC.dictAdjacentArea.ContainsKey(uID)) { return listKeys; }
		for(int i =0; i < GC.dictAdjacentArea[uID].Count; i++) {
			listKeys.Add(GC.GetPlayerAreaData(GC.dictAdjacentArea[uID][i]).eRoomID);
		}
		return listKeys;
	}

public void AddAreaCenter(Vector2 vCenter, Area scArea) {
    // The first area registered for a centre point is kept; later ones for the same point are
    // ignored.
    if(dictAreaByCenter.ContainsKey(vCenter)) {return; }
    obj.dictAreaByCenter.Add(vCenter,scArea);
}

public void AddAreaInout(long AreaUID, Vector2 vInout) {
    List<long> listUID;
    // Several areas can share one in/out point, so each point maps to a list of area uids.
    if(dictAreaByInout.ContainsKey(vInout)) {
        listUID = dictAreaByInout[vInout];
        listUID.Add(AreaUID);
        dictAreaByInout[vInout] = listUID;
    }
    else {
        listUID = new List<long>();
        listUID.Add(AreaUID);
        dictAreaByInout.Add(vInout, listUID);
    }

    CC.PlayerAreaData dataArea = GC.GetPlayerAreaData(AreaUID);
    // Only column-0 areas update start points: row 0 feeds trYM, and the top and bottom rows feed
    // trYT and trYB when those are active. Each marker keeps the point with the largest x, and
    // Vector2.zero counts as not set yet. Points (2,1) then (4,3) leave (4,3).
    if(dataArea.nGridX == 0) {
        if(dataArea.nGridY == 0) {
            if(dictStartPos[trYM] == Vector2.zero || dictStartPos[trYM].x < vInout.x){
                dictStartPos[trYM] = vInout;
            }
        }
        else if(dictStartPos.ContainsKey(trYT) && dataArea.nGridY == GC.nNowMaxDungeonY){
            if(dictStartPos[trYT] == Vector2.zero || dictStartPos[trYT].x < vInout.x){
                dictStartPos[trYT] = vInout;
            }
        }
        else if(dictStartPos.ContainsKey(trYB) && dataArea.nGridY == GC.nNowMinDungeonY){
            if(dictStartPos[trYB] == Vector2.zero || dictStartPos[trYB].x < vInout.x){
                dictStartPos[trYB] = vInout;
            }
        }
    }
}

public void AddGold(long _nGold) {
    // Income is raised by the eWetPurse relic value and truncated by the cast: 150 gold with 0.25
    // adds (long)187.5 = 187.
    GC.nGold += (long)(_nGold * (1+GC.GetRelicValue01(CC.RelicKey.eWetPurse)));
    textGoldText.text = GC.ConvertNumber(GC.nRefGold);

	// Stopping the running animation first means only one scale-up plays on the label at a time.
	if(crAddGoldAni != null) { StopCoroutine(crAddGoldAni); }
	crAddGoldAni = ToBigAnimation(textGoldText.rectTransform, 1.0f, 1.1f);
}

public void AddSoul(int _uSoul) {
    GC.uSoul += _uSoul;
    RefreshTopSoul();
	
	if(crAddSoulAni != null) { StopCoroutine(crAddSoulAni); }
	crAddSoulAni = ToBigAnimation(textSoulText.rectTransform, 1.0f, 1.1f);
}

public void SaveData() {
	SaveManager.PlayerDataSave();
}

/// <summary>
/// Resets the page for a new day. With bBattle set, it also rolls goddesses and starts mana
/// regeneration. It then applies battle-start heals, start mana and goddess buffs on monsters.
/// </summary>
private void SetDay(bool bBattle=false) {

// 너무 많은 팝업이 발생할 경우 이와 같이 메인화면 복귀하는 처리
while(!isFocusedMain) {
    // Popups are removed from the top until the main page has focus.
    UIMgr.RemoveTop();
}

//1.UI Setting
goGameSpeed.SetActive(true);
goUIStartGame.SetActive(false);
goTopbarMWTitle.SetActive(true);
AttachTxt.gameObject.SetActive(true);


this.AlertBox.gameObject.SetActive(false);
BossAlertBox.gameObject.SetActive(false);
itemGetRelic.gameObject.SetActive(false);
itemBuffDesc.gameObject.SetActive(false);
goMonsterSpecialLoading.SetActive(false);
goRoomSpecialLoading.SetActive(false);
goShowCardBG.SetActive(false);
for(int i =0; i < listMWBuff.Count; i++) {
	listMWBuff[i].gameObject.SetActive(false);
}
fBattleSpeed = 1.0f;
bEnterNight=false;

//2.All Unit Off
if(MWUnit != null) {
    MWUnit.gameObject.SetActive(false);
    // MWRoom comes from the dark road room in RefreshRoom; its monster list is emptied before the
    // dungeon refresh below.
    MWRoom.listMonster.Clear();
}

for(int i =0; i < listAllUnit.Count; i++) {
	if(!listAllUnit[i].isMW) {
		listAllUnit[i].gameObject.SetActive(false);
	}
}

listTempPrisoner.Clear();
listAllUnit.Clear();
listAllMonster.Clear();
listAllHero.Clear();
// The prison is full when capacity minus current prisoners is zero or less, e.g. capacity 5 with 5
// prisoners.
bFullPrison = (GC.nDungeonPrisoner - GC.GetPlayerPrisonerList(false).Count <= 0);
MWUnit = null;
uHitMW = 0;

//Day Setting
GC.nDay = GC.nDay;
textDay.text = "D+" + GC.nDay.ToString("N0");

//Wave progress Setting
nTempNotoriety = GC.nNotoriety;
nMaxHeroCreate = 100;
nTempNotoriety = Mathf.CeilToInt(nTempNotoriety * GC.fBonusNotoriety);
// Both values are scaled and rounded up. With fBonusNotoriety 1, eManyBattleHero 0.5 and
// eLittleBattleHero 0, the hero cap is ceil(100 * 1 * 1.5 * 1) = 150.
nMaxHeroCreate = Mathf.CeilToInt(100 * GC.fBonusNotoriety * (1+GC.GetWorldValue(CC.WorldKey.eManyBattleHero))*(1-GC.GetWorldValue(CC.WorldKey.eLittleBattleHero)));
nCreateHeroListIdx = 0;
nBattleGold = 0;
uBattleSoul = 0;
listKill.Clear();
listDeadMonster.Clear();
bClearHero = false;
fBuffTimer = 0;
// The goddess text is cleared here because RefreshGoddess appends to it.
txtGoddess.text = string.Empty;
bMWRoomEnter=false;
bManaChanged =false;

bAutoAtk = false;
if(bBattle) {
	// Goddesses are rolled before RefreshDungeon, so dictGoddess and the buff replacement maps are
	// in place when rooms and monsters are rebuilt.
	RefreshGoddess();
}
RefreshDungeon();

//Battle End

if(crRechargeMana != null) {StopCoroutine(crRechargeMana);}

if(bBattle) {
    SetBattle();

	RefreshDungeonVisitBuff();

	bMWAutoAtk = GC.option.isAutoMWAtk;

	//Start Battle
	crRechargeMana = StartCoroutine(RechargeMana());
	if(eBattleKind == CC.TaskKey.eBossBattle) {
		GC.current.bBossKill = true;
	}

	// A stored speed of 0 falls back to 1. IndexOf returns -1 when the stored speed is not in
	// listAttackSpd.
	fBattleSpeed = PlayerPrefs.GetFloat("BattleSpeed", 1.0f);
	if(fBattleSpeed == 0) { fBattleSpeed = 1.0f; }
	nAttackSpdIdx = listAttackSpd.IndexOf(fBattleSpeed);

	//그라인딩 램프 테스트
	if(GC.CheckRelic(CC.RelicKey.eGrindingLamp)) {
		GC.HealMawangByRate(GC.GetRelicValue01(CC.RelicKey.eGrindingLamp));
	}

	if(eBattleKind.Equals(CC.TaskKey.eBossBattle) && GC.CheckRelic(CC.RelicKey.eUnknowRelic15)) {
		GC.HealMawangByRate(GC.GetRelicValue01(CC.RelicKey.eUnknowRelic15));
	}

	OnReadyPower(BData.GetMawang(GC.current.eMawang).listPower[0]);

	//배틀 테이블 패널
	StartCoroutine(ShowBattlePanel(true));
	RefreshPower();
	RefreshPowerAuto(GC.eLastPower);
	
	// The start bonus is truncated to an integer before it is added.
	GC.fMana += (int)GC.nStartManaInc;
	RefreshMana();

	//여신 몬스터 처리
	List<Unit> listMonster = listAllMonster;
	int confuse = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessConfuse);
	int overweight = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessMonOverweight);
	int betray = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessMonBetray);
	int curse = GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessMonCurse);

	// The sum check skips the loop when no goddess value is positive; inside the loop, each buff
	// is added only when its own value is positive.
	if(confuse+overweight+betray+curse > 0) {
		for(int i =0; i < listMonster.Count;i++) {

			if(confuse > 0) {
				listMonster[i].AddBuff(CC.BuffKey.eConfuse,confuse);
			}
			if(overweight > 0) {
				listMonster[i].AddBuff(CC.BuffKey.eOverweight,overweight);
			}
			if(betray > 0) {
				listMonster[i].AddBuff(CC.BuffKey.eBetray,betray);
			}
			if(curse > 0) {
				listMonster[i].AddBuff(CC.BuffKey.eCurse,curse);
			}
		}	
	}	

	//여신 독 확률
	if(GC.CheckGoddess(CC.GoddessType.eGoddessPoison)) {
		for(int i =0; i < listMonster.Count;i++) {
			listMonster[i].AddBuff(CC.BuffKey.ePoison,GC.GetGoddessValue01ToInt(CC.GoddessType.eGoddessPoison));
		}	
	}
}

// Runs on both the day and battle paths, after units and the dungeon are reset.
toggleAutoAtkStateChange();
bGameOver = false;
}

 /// <summary>
 /// Adds fRegenMana for each whole unit of scaled time while the main page has focus; time does not
 /// advance while another page is on top. fRegenMana is read once when the coroutine starts, so
 /// later changes to fManaRegenBonus apply only after a restart.
 /// </summary>
 private IEnumerator RechargeMana() {
    float fTime = 0;
    float fRegenMana = 1.0f * GC.fManaRegenBonus;
    while(true) {
        if(!isFocusedMain) { yield return null; continue; } 
        fTime += Time.deltaTime * GC.fRechargeManaSpd;
        if(fTime >= 1) {
            GC.fMana += fRegenMana;
            // Subtracting one keeps the remainder, so at most one tick lands per frame and any
            // excess carries over. With fRechargeManaSpd 2 and a 0.6 s frame, fTime reaches 1.2,
            // adds mana once and leaves 0.2.
            fTime --;
        }
        yield return null;
    }
}
}
