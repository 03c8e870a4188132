using System;
using System.Collections.Generic;
using System.Linq;
using CC;
using UnityEngine;

public partial class GC
{
	// The areas next to each area, the areas in an altar's range and how many of each room the
	// player has: the dungeon screen fills them.
	public static Dictionary<long, List<long>> dictAdjacentArea = new Dictionary<long, List<long>>();
	public static List<long> listAdjacentAlter = new List<long>();
	public static Dictionary<RoomKey, int> dictHaveRoom = new Dictionary<RoomKey, int>();

	/// <summary>
	/// A new area of the grid at x, y holding the room; returns its uID.
	/// </summary>
	public static long SetAreaBlueprint(int x, int y, RoomKey eRoom)
	{
		PlayerAreaData data = new PlayerAreaData();
		data.uID = AddLong(ValueKey.eBluePrintUID);
		data.nGridX = x;
		data.nGridY = y;
		data.eRoomID = eRoom;
		current.dictAreaBlueprint.Add(data.uID, data);
		return data.uID;
	}

	/// <summary>
	/// One more column of empty areas at the end of the grid; the dark road moves past it.
	/// </summary>
	public static void PlayerDungeonExpand()
	{
		int x = nNowMaxDungeonX + 1;
		for (int y = nNowMinDungeonY; y <= nNowMaxDungeonY; y++)
			SetAreaBlueprint(x, y, RoomKey.eNone);
		foreach (PlayerAreaData data in current.dictAreaBlueprint.Values)
			if (data.eRoomID == RoomKey.eDarkRoad)
				data.nGridX = x + 1;
	}

	// The last column of rooms; the dark road beyond it does not count.
	public static int nNowMaxDungeonX
	{
		get { return current.dictAreaBlueprint.Values.Where(data => data.eRoomID != RoomKey.eDarkRoad).Max(data => data.nGridX); }
	}

	public static int nNowMaxDungeonY
	{
		get { return current.dictAreaBlueprint.Values.Max(data => data.nGridY); }
	}

	public static int nNowMinDungeonY
	{
		get { return current.dictAreaBlueprint.Values.Min(data => data.nGridY); }
	}

	/// <summary>
	/// A room card not placed yet; a level below 0 is level 0, an exp below 0 is none.
	/// </summary>
	public static PlayerAreaData GetNewPlayerRoom(RoomKey eRoom, int nLevel = -1, int nExp = -1)
	{
		PlayerAreaData data = new PlayerAreaData();
		data.eRoomID = eRoom;
		data.nLevel = Math.Max(nLevel, 0);
		data.nNewExp = Math.Max(nExp, 0);
		return data;
	}

	/// <summary>
	/// Builds the room card into the area: the card takes the area's uID and place.
	/// </summary>
	public static PlayerAreaData CreateNewPlayerRoom(long uAreaID, PlayerAreaData data)
	{
		PlayerAreaData dataArea = current.dictAreaBlueprint[uAreaID];
		data.uID = uAreaID;
		data.nGridX = dataArea.nGridX;
		data.nGridY = dataArea.nGridY;
		current.dictAreaBlueprint[uAreaID] = data;
		AddItemLog(ItemType.eRoom, data.eRoomID);
		return data;
	}

	public static PlayerAreaData GetPlayerAreaData(long uID)
	{
		PlayerAreaData data;
		return current.dictAreaBlueprint.TryGetValue(uID, out data) ? data : null;
	}

	// Where an area stands on the dungeon screen: one cell a grid step, from the heroes' entrance on the right towards the dark road on the left.
	public static Vector3 GetPlayerAreaPosition(long uID)
	{
		PlayerAreaData data = GetPlayerAreaData(uID);
		return new Vector3(-data.nGridX * Area.vSize.x, data.nGridY * Area.vSize.y, 0f);
	}

	// The area is left empty.
	public static void RemovePlayerArea(long uID)
	{
		PlayerAreaData data = GetPlayerAreaData(uID);
		data.eRoomID = RoomKey.eNone;
		data.nLevel = 0;
		data.nNewExp = 0;
		data.bRoomUpgrade = false;
	}

	public static void UpgradePlayerAreaRoom(PlayerAreaData data)
	{
		data.bRoomUpgrade = true;
	}

	public static void AddExpPlayerRoom(PlayerAreaData data, long nExp)
	{
		data.nNewExp += nExp;
	}

	/// <summary>
	/// Spends the room's exp on levels while it has enough for the next; true when it went up.
	/// </summary>
	public static bool AutoLevelUpRoom(PlayerAreaData data)
	{
		bool bLevelUp = false;
		while (data.nNewExp >= CalcNeedExpRoom(data.eRoomID, data.nLevel))
		{
			data.nNewExp -= CalcNeedExpRoom(data.eRoomID, data.nLevel);
			data.nLevel++;
			bLevelUp = true;
		}
		return bLevelUp;
	}

	// The exp a room level takes grows with the level.
	public static long CalcNeedExpRoom(RoomKey eRoom, int nLevel)
	{
		return 100L * (nLevel + 1);
	}

	/// <summary>
	/// The two areas trade their rooms.
	/// </summary>
	public static void ExchangeRoom(List<PlayerAreaData> list)
	{
		PlayerAreaData dataA = list[0].copy;
		PlayerAreaData dataB = list[1].copy;
		long uA = dataA.uID;
		CreateNewPlayerRoom(dataB.uID, dataA);
		CreateNewPlayerRoom(uA, dataB);
	}

	public static void AddUserUnlockRoomForEvent(RoomKey eRoom)
	{
		if (!current.listUnlockRoomForEvent.Contains(eRoom))
			current.listUnlockRoomForEvent.Add(eRoom);
		BData.RefreshGameData();
	}

	public static List<PlayerAreaData> listSuccRoom
	{
		get { return current.listSuccRoom; }
	}

	public static bool bHaveAlter
	{
		get { return current.dictAreaBlueprint.Values.Any(data => BData.GetRoom(data.eRoomID).bAlter); }
	}

	public static bool bHavePrison
	{
		get { return current.dictAreaBlueprint.Values.Any(data => BData.GetRoom(data.eRoomID).bPrison); }
	}

	// Marks the areas in the altar's range.
	public static void RefreshBattleArea()
	{
		foreach (Area area in pageDefence.obj.dictArea.Values)
			area.isAdjacentAlter = listAdjacentAlter.Contains(area.uAreaUID);
	}
	// The dealer's level-up of a room: the exp of one level, spent at once.
	public static PlayerAreaData AddRoomExpFromStore(PlayerAreaData data)
	{
		AddExpPlayerRoom(data, CalcNeedExpRoom(data.eRoomID, data.nLevel));
		AutoLevelUpRoom(data);
		return data;
	}
	/// <summary>
	/// The material rooms make the special room, for the dealer's price: it stands where the first one stood,
	/// the others' areas are left empty, and the dealer's store comes back.
	/// </summary>
	public static void MakeSpecialModiRoom(RoomKey eRoom, List<PlayerAreaData> listMaterial)
	{
		for (int i = 1; i < listMaterial.Count; i++)
			RemovePlayerArea(listMaterial[i].uID);
		PlayerAreaData data = CreateNewPlayerRoom(listMaterial[0].uID, GetNewPlayerRoom(eRoom));
		nGold -= GetStorePrice(ActionStoreKey.eRoomModi);
		AddLog(LogKey.eSpecialModiRoomOneGame, 1);
		SetLog(LogKey.eNoSpecialModiRoomDays, 0);
		pageDefence.obj.RefreshDungeon(false);
		pageDefence.obj.ShowAcquireRoom(data);
		pageDefence.obj.SettingUI(UIActionType.eActionDealer);
	}
}
