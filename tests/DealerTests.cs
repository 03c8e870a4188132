/*
 * Exercises the trader screens of pageDefence on a run opened at the action tree. Each test loads
 * a card or store screen, clicks active list items, calls the page's confirm method and then
 * asserts the change in GC's gold, soul, monsters, prisoners or areas. Two helpers locate the
 * areas: one by their built room, and the other builds a corridor straight through GC, without the
 * building screen.
 */
using System.Linq;
using CC;
using UnityEngine;
using Xunit;

public class DealerTests
{
	readonly pageDefence page;

	public DealerTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
		page = Scenes.Defence(UIActionType.eActionCardTree);
		GC.SetTaskTreePoint(5, 0);
	}

	Area RoomArea(RoomKey eRoom)
	{
		// Areas with no scRoom are passed over. First throws if no built room has the key.
		return page.dictArea.Values.First(area => area.scRoom != null && area.scRoom.eRoom == eRoom);
	}

	// A corridor built on an empty area, beside the run's battle room.
	long BuildCorridor()
	{
		// The room is made directly with GC.CreateNewPlayerRoom, and RefreshDungeon(false) then
		// updates the page's areas. The area's id is returned, so callers can reach it again
		// through dictArea.
		long uID = page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eNone).uAreaUID;
		GC.CreateNewPlayerRoom(uID, GC.GetNewPlayerRoom(RoomKey.eCorridor));
		page.RefreshDungeon(false);
		return uID;
	}

	ScrollItemActionStore StoreItem(ActionStoreKey eKey)
	{
		// Only items on show count, and First throws if the key is not among them.
		return page.listStoreCard.First(item => item.gameObject.activeSelf && item.data.eKey == eKey);
	}

	[Fact]
	public void TheStoreSellsWhatTheGoldHeldAtTheClickPays()
	{
		page.LoadActionCard(TaskKey.eMonsterDealer);
		Engine.Run(2f);
		StoreItem(ActionStoreKey.eEgg).OnClick();
		// The egg was clicked while the run still had its starting gold, and the select button
		// stayed hidden. The test name ties this to the gold held at the moment of the click.
		Assert.False(page.btnActionStoreSelect.gameObject.activeSelf);

		// A sale through the store raises the gold, and back at the store the egg is bought.
		StoreItem(ActionStoreKey.eMonSale).OnClick();
		page.BuyStoreItem();
		page.listMonsterSaleItem.First(item => item.gameObject.activeSelf).OnClick();
		page.MonsterSale();
		// NextScene leaves the sale screen and returns to the dealer, where the egg is clicked
		// again with the gold the sale brought in.
		page.NextScene();
		Assert.Equal(UIActionType.eActionDealer, GC.eDungeonUIType);
		Assert.True(StoreItem(ActionStoreKey.eEgg).itemCard.btnCard.interactable);
		long nGold = GC.nGold;
		StoreItem(ActionStoreKey.eEgg).OnClick();
		Assert.True(page.btnActionStoreSelect.gameObject.activeSelf);
		page.BuyStoreItem();
		// The gold is read after the sale, so the only drop measured is the egg's GetStorePrice.
		Assert.Equal(nGold - GC.GetStorePrice(ActionStoreKey.eEgg), GC.nGold);
	}

	[Fact]
	public void SellingMonstersAndEquipmentPaysGold()
	{
		var data = GC.GetPlayerMonsterList(false)[0];
		// An equipment piece is attached first, so that the removal screen has at least one item
		// to sell.
		GC.AddMonsterEquipment(data, GC.CreateNewPlayerEquipment(false));
		page.LoadActionCardStore(ActionStoreKey.eEquipRemove);
		long nGold = GC.nGold;
		page.listEquipmentSaleItem.First(item => item.gameObject.activeSelf).OnClick();
		page.OnEquipmentSale();
		Assert.Empty(data.listNewEquipment);
		Assert.True(GC.nGold > nGold);

		page.LoadActionCardStore(ActionStoreKey.eMonSale);
		int nMonsters = GC.current.dictMonster.Count;
		nGold = GC.nGold;
		page.listMonsterSaleItem.First(item => item.gameObject.activeSelf).OnClick();
		page.MonsterSale();
		Assert.Equal(nMonsters - 1, GC.current.dictMonster.Count);
		Assert.True(GC.nGold > nGold);
	}

	[Fact]
	public void TheDarkDealerTurnsAPrisonerForSoulAndNotWithout()
	{
		GC.CreateNewPlayerPrisoner(10001, 0.5f);
		page.SettingUI(UIActionType.eDarkDealer);
		page.SetDarkDealerAction();
		page.listDarkDealerActionCard.Where(card => card.gameObject.activeSelf).ElementAt(1).OnClick();

		GC.uSoul = 0;
		// With zero soul, clicking the prisoner leaves the select button non-interactable.
		page.listDarkStoreCard.First(item => item.gameObject.activeSelf).OnClick();
		Assert.False(page.btnDarkDealerSelect.interactable);

		GC.uSoul = 100;
		page.listDarkStoreCard.First(item => item.gameObject.activeSelf).OnClick();
		// The item is clicked twice after the soul is raised, and the test relies on that pair of
		// clicks leaving it chosen before the confirm.
		page.listDarkStoreCard.First(item => item.gameObject.activeSelf).OnClick();
		int nMonsters = GC.current.dictMonster.Count;
		page.OnConfirmDarkDealerItem();
		Assert.Empty(GC.current.dictPrisoner);
		Assert.Equal(nMonsters + 1, GC.current.dictMonster.Count);
		// For example, soul goes from 100 down to 100 minus GetDecadencePrice(10001).
		Assert.Equal(100 - GC.GetDecadencePrice(10001), GC.uSoul);
	}

	[Fact]
	public void AFreePickGivesTheMonsterChosen()
	{
		page.OnFreeSelectItem(DicKinds.eMonster);
		var item = page.listFreeSelectItem.First(dic => dic.gameObject.activeSelf);
		item.OnClick();
		page.GetFreeSelectItem();
		Assert.Contains(GC.GetPlayerMonsterList(false), data => data.sID == item.unitData.sID);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}

	[Fact]
	public void SpecialModificationMakesARoomAndAMonsterFromTheirMaterials()
	{
		// Both command lists of the eOldRecipes event run first. Afterwards each special
		// modification list holds exactly one active entry, which the later Single calls require.
		page.CalcActionEvent(BData.GetEvent(EventKey.eOldRecipes).arrCmd01);
		page.CalcActionEvent(BData.GetEvent(EventKey.eOldRecipes).arrCmd02);
		GC.nGold = 500;
		long uCorridor = BuildCorridor();

		page.LoadActionCardStore(ActionStoreKey.eRoomModi);
		Engine.Run(0.5f);
		page.listSpecialModiList.Single(item => item.gameObject.activeSelf).OnClick();
		Assert.True(page.btnSpecialModiSelect.interactable);
		page.InitSpecialModiRoomMake();
		RoomArea(RoomKey.eBattle).OnClick();
		page.dictArea[uCorridor].OnClick();
		page.StartSpecialModi();
		// The battle room and the corridor are the materials. The blueprints' non-empty room ids,
		// sorted by enum value, must be exactly eDarkRoad then eDarkVeil.
		Assert.Equal(new[] { RoomKey.eDarkRoad, RoomKey.eDarkVeil }, GC.current.dictAreaBlueprint.Values.Select(data => data.eRoomID).Where(e => e != RoomKey.eNone).OrderBy(e => e));

		page.LoadActionCardStore(ActionStoreKey.eMonModi);
		Engine.Run(0.5f);
		page.listSpecialMonsterModiList.Single(item => item.gameObject.activeSelf).OnClick();
		page.InitSpecialModiMonsterMake();
		page.listSpecialMonsterModiMaterial.First(card => card.gameObject.activeSelf).OnClick();
		page.listSpecialMonsterModiMaterial.First(card => card.gameObject.activeSelf).OnClick();
		page.StartSpecialMonsterModi();
		Assert.Contains(GC.GetPlayerMonsterList(false), data => data.sID == 121);
		// Both modifications are paid out of the 500 set earlier: 500, less the eRoomModi price,
		// less the eMonModi price.
		Assert.Equal(500 - GC.GetStorePrice(ActionStoreKey.eRoomModi) - GC.GetStorePrice(ActionStoreKey.eMonModi), GC.nGold);
	}

	[Fact]
	public void RoomsAreUpgradedAndExchanged()
	{
		Area area = RoomArea(RoomKey.eBattle);
		page.SettingUI(UIActionType.eRoomUpgrade);
		area.OnClick();
		page.StartRoomUpgrade();
		Assert.True(GC.GetPlayerAreaData(area.uAreaUID).bRoomUpgrade);

		long uCorridor = BuildCorridor();
		page.SettingUI(UIActionType.eRoomExchange);
		page.dictArea[area.uAreaUID].OnClick();
		// Each area is clicked and then saved in turn, and StartExchangeRoom swaps the two rooms.
		page.SaveExchangeRoom();
		page.dictArea[uCorridor].OnClick();
		page.SaveExchangeRoom();
		page.StartExchangeRoom();
		Assert.Equal(RoomKey.eCorridor, GC.GetPlayerAreaData(area.uAreaUID).eRoomID);
		Assert.Equal(RoomKey.eBattle, GC.GetPlayerAreaData(uCorridor).eRoomID);
	}

	[Fact]
	public void ATortureLowersThePrisonersMentalWhenItsDaysArePast()
	{
		var dataPrisoner = GC.CreateNewPlayerPrisoner(10001, 1f);
		page.SettingUI(UIActionType.eTorture);
		// Without a prisoner the next step is refused.
		page.NextTorture();
		Assert.True(page.goNextTorture.activeSelf);
		// Three rounds each pick the first shown material and then step on, before StartTorture
		// begins it.
		for (int i = 0; i < 3; i++)
		{
			page.listTortureMaterialCard.First(card => card.gameObject.activeSelf).OnClick();
			page.NextTorture();
		}
		page.StartTorture();
		int nMental = dataPrisoner.nMental;
		Assert.Single(GC.current.dictTorture);

		// Nothing is called after nDay is raised past the whip's term at level 0. Setting GC.nDay
		// alone has to end the torture, lower nMental and add an entry to dictCompleteTorture.
		GC.nDay += GC.GetTortureTerm(TortureToolKey.eWhip, 0);
		Assert.Empty(GC.current.dictTorture);
		Assert.True(dataPrisoner.nMental < nMental);
		Assert.Single(GC.dictCompleteTorture);
	}

	[Fact]
	public void KeptMonstersJoinTheNewRun()
	{
		// A monster queued in listSuccMonster makes the screen open exactly one PopupSuccession.
		// Confirming it adds the monster to dictMonster and opens the placing screen.
		GC.current.listSuccMonster.Add(GC.GetNewPlayerMonsterData(101, 0));
		int nMonsters = GC.current.dictMonster.Count;
		Scenes.Defence(UIActionType.eActionCardTree);
		Engine.Roots().SelectMany(go => go.GetComponentsInChildren<PopupSuccession>()).Single().OnConfirm();
		Assert.Equal(nMonsters + 1, GC.current.dictMonster.Count);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}
}
