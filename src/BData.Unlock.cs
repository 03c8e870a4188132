/*
 * Builds the run's pools from the tables and the save in GC.current. RefreshGameData replaces each
 * list with a new one, filtering rows by lock, event, recipe and grade fields and by the save's
 * unlock and ban lists. The recipe lists come first, since the plain monster and room lists take
 * in their unlocked part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CC;

/// <summary>
/// What the player can meet in a run: the tables' rows less what the save bans, rebuilt by RefreshGameData.
/// </summary>
public static partial class BData
{
	public static List<WorldData> listUnlockWorld = new List<WorldData>();
	/// <summary>
	/// The sum of nChance over listUnlockWorld; worlds of chance 10 and 30 give 40, and no world
	/// gives 0.
	/// </summary>
	public static int nWorldTotalChance;
	public static List<UnitData> listUnlockMonster = new List<UnitData>();
	public static List<RoomData> listUnlockRoom = new List<RoomData>();
	public static List<EquipmentData> listUnlockEquipment = new List<EquipmentData>();
	public static List<EquipmentData> listUnlockRareEquip = new List<EquipmentData>();
	// The rooms and monsters that a recipe makes, and those of them the player has unlocked or the run gained by an event.
	public static List<RoomData> listSpeialModiRoom = new List<RoomData>();
	public static List<UnitData> listSpecialModiMonster = new List<UnitData>();
	public static List<RoomData> listUnlockModiRoom = new List<RoomData>();
	public static List<UnitData> listUnlockModiMonster = new List<UnitData>();
	public static List<GoddessData> listRepeatGoddess = new List<GoddessData>();
	public static List<TortureToolKey> listBasicTortureTool = new List<TortureToolKey>();
	public static List<ValueKey> listRebirthStoreAbility = new List<ValueKey>();

	public static void RefreshGameData()
	{
		SaveData current = GC.current;
		// A locked world joins only once the save lists it as unlocked.
		listUnlockWorld = dictWorld.Values.Where(data => !data.bLock || current.listUnlockWorld.Contains(data.eKey)).ToList();
		nWorldTotalChance = listUnlockWorld.Sum(data => data.nChance);

		listSpecialModiMonster = dictUnit.Values.Where(data => data.listRecipe.Count > 0).ToList();
		listUnlockModiMonster = listSpecialModiMonster.Where(data => current.listUnlockUnit.Contains(data.sID) || current.listUnlockUnitForEvent.Contains(data.sID)).ToList();
		// Union keeps each monster once; a recipe monster enters only through
		// listUnlockModiMonster, so listBanUnlockMonster never removes it.
		listUnlockMonster = dictUnit.Values.Where(data => data.isMonster && data.eUnitType != UnitType.eHeroFallen && !data.bEvent && data.listRecipe.Count == 0
			&& !current.listBanUnlockMonster.Contains(data.sID)).Union(listUnlockModiMonster).ToList();

		listSpeialModiRoom = dictRoomKind.Values.Where(data => data.listRecipe.Count > 0).ToList();
		listUnlockModiRoom = listSpeialModiRoom.Where(data => current.listUnlockRoom.Contains(data.eRoomKey) || current.listUnlockRoomForEvent.Contains(data.eRoomKey)).ToList();
		// Rooms follow the monsters' rule: recipe rooms are added by Union from
		// listUnlockModiRoom, untouched by listBanUnlockRoom.
		listUnlockRoom = dictRoomKind.Values.Where(data => data.byGrade != 99 && data.eRoomType != RoomType.eShrine && !data.bEvent && data.listRecipe.Count == 0
			&& !current.listBanUnlockRoom.Contains(data.eRoomKey)).Union(listUnlockModiRoom).ToList();

		// Grade splits equipment at 3: grade 2 goes to the plain list, grade 3 and above to the
		// rare one.
		listUnlockEquipment = dictEquipment.Values.Where(data => data.byGrade < 3 && !current.listBanUnlockEquip.Contains(data.sID)).ToList();
		listUnlockRareEquip = dictEquipment.Values.Where(data => data.byGrade >= 3 && !current.listBanUnlockEquip.Contains(data.sID)).ToList();

		// These three lists take no filter from the save; only eNone is left out of the torture
		// tools.
		listRepeatGoddess = dictGoddess.Values.ToList();
		listBasicTortureTool = dictTortureTool.Keys.Where(e => e != TortureToolKey.eNone).ToList();
		listRebirthStoreAbility = dictRebirthStore.Keys.ToList();
	}

	// Empties what RefreshGameData builds.
	public static void ResetMWUnlockItem()
	{
		// Leaves listRepeatGoddess, listBasicTortureTool and listRebirthStoreAbility as they are.
		listUnlockWorld.Clear();
		listUnlockMonster.Clear();
		listUnlockRoom.Clear();
		listUnlockEquipment.Clear();
		listUnlockRareEquip.Clear();
		listSpeialModiRoom.Clear();
		listSpecialModiMonster.Clear();
		listUnlockModiRoom.Clear();
		listUnlockModiMonster.Clear();
		nWorldTotalChance = 0;
	}
}
