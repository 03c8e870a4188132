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

	ScrollItemCard FirstOffered()
	{
		return page.listCardSelectItem.Select(go => go.GetComponent<ScrollItemCard>()).First(card => card.gameObject.activeSelf);
	}

	[Fact]
	public void TakingARelicARoomAndAnEggCard()
	{
		page.InitSelector(CardCmd.eRelic, 3);
		FirstOffered().OnClick();
		var eRelic = (RelicKey)page.objSeleItem;
		page.OnSelectCard();
		Assert.True(GC.CheckRelic(eRelic));

		page.InitSelector(CardCmd.eRoom, 3);
		FirstOffered().OnClick();
		var dataRoom = (PlayerAreaData)page.objSeleItem;
		page.OnSelectCard();
		Assert.Contains(dataRoom, GC.listDungeonSetData);
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);

		int nMonsters = GC.current.dictMonster.Count;
		page.InitSelector(CardCmd.eEgg, 3);
		FirstOffered().OnClick();
		page.OnSelectCard();
		FirstOffered().OnClick();
		page.OnSelectCard();
		Assert.Equal(nMonsters + 1, GC.current.dictMonster.Count);
	}

	/// <summary>A corridor card built on the first empty area, through the building screen.</summary>
	Area BuildCorridor()
	{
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
		Assert.Equal(nUnplaced - 1, page.listNonLocPlayerMon.Count);
		page.AutoMonsterBatch();
		Assert.Equal(2, GC.GetBatchMonsterByArea(corridor.uAreaUID).Count);
		Assert.Equal(3, GC.GetBatchMonsterByArea(battle.uAreaUID).Count);
		Assert.Equal(2, corridor.scRoom.listMonster.Count);
	}
}
