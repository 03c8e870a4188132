/*
 * Exercises the building and placing screens on a run opened at the action tree. Room cards queued
 * in GC.listDungeonSetData are built on an empty area or spent on a built one, and skipping a card
 * goes through a message box. Monsters are then placed in areas, and each area takes only as many
 * as its room allows.
 */
using System.Linq;
using CC;
using UnityEngine;
using Xunit;

public class CardTests
{
	readonly pageDefence page;

	public CardTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
		page = Scenes.Defence(UIActionType.eActionCardTree);
	}

	/// <summary>A corridor card built on the first empty area, through the building screen.</summary>
	Area BuildCorridor()
	{
		// The queued card is the one the building screen offers. OnDungeonRoomSet then applies it
		// to the area clicked just before, which the caller's assert checks.
		GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(RoomKey.eCorridor));
		page.SettingUI(UIActionType.eDungeonSet);
		var empty = page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eNone);
		empty.OnClick();
		page.OnDungeonRoomSet();
		return empty;
	}

	[Fact]
	public void BuildingOnAnEmptyAndOnABuiltSlot()
	{
		var empty = BuildCorridor();
		Assert.Equal(RoomKey.eCorridor, GC.GetPlayerAreaData(empty.uAreaUID).eRoomID);

		GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(RoomKey.eBattle, 0, 500));
		page.SettingUI(UIActionType.eDungeonSet);
		var battle = page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eBattle);
		battle.OnClick();
		page.OnDungeonRoomUpg();
		Assert.True(GC.GetPlayerAreaData(battle.uAreaUID).nLevel > 0);
		// The upgrade uses up the queued card, so the queue is empty afterwards.
		Assert.Empty(GC.listDungeonSetData);

		// Skipping a room card asks first: No keeps it, Yes lets it go.
		GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(RoomKey.eCorridor));
		page.SettingUI(UIActionType.eDungeonSet);
		page.SkipBuild();
		((MsgBox)UIMgr.focused).OnClickNo();
		Assert.Single(GC.listDungeonSetData);
		page.SkipBuild();
		((MsgBox)UIMgr.focused).OnClickYes();
		Assert.Empty(GC.listDungeonSetData);
	}

	[Fact]
	public void PlacingMonstersWithinTheRoomsCapacity()
	{
		var corridor = BuildCorridor();
		for (int i = 0; i < 3; i++)
			GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(101));

		page.SettingUI(UIActionType.eMonsterSet);
		var battle = page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eBattle);
		int nUnplaced = page.listNonLocPlayerMon.Count;
		battle.OnClick();
		Assert.Equal(nUnplaced, page.listNonLocPlayerMon.Count);

		corridor.OnClick();
		// Clicking the corridor takes one monster off the unplaced list, whereas clicking the
		// battle room took none. AutoMonsterBatch then brings the corridor to 2 and the battle
		// room to 3.
		Assert.Equal(nUnplaced - 1, page.listNonLocPlayerMon.Count);
		page.AutoMonsterBatch();
		Assert.Equal(2, GC.GetBatchMonsterByArea(corridor.uAreaUID).Count);
		Assert.Equal(3, GC.GetBatchMonsterByArea(battle.uAreaUID).Count);
		// The room's own listMonster must agree with GC's placement count for the same area.
		Assert.Equal(2, corridor.scRoom.listMonster.Count);
	}
}
