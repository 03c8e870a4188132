/*
 * Checks the run that a tap on the title starts, and that it comes back after a save and a load
 * into emptied statics. It also checks the title's card list and that a save is refused when gold
 * is negative or the reference day is past the current day.
 */
using System.Linq;
using CC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunTests
{
	public RunTests()
	{
		Scenes.Reset();
	}

	[Fact]
	public void TheTitleStartsANewRun()
	{
		Scenes.NewRun();

		Assert.True(GC.current.bActive);
		var listArea = GC.current.dictAreaBlueprint.Values.ToList();
		// Ten areas, with a battle room at grid (1,0) and the dark road at (3,0).
		Assert.Equal(10, listArea.Count);
		Assert.Equal(RoomKey.eBattle, listArea.Single(data => data.nGridX == 1 && data.nGridY == 0).eRoomID);
		Assert.Equal(RoomKey.eDarkRoad, listArea.Single(data => data.nGridX == 3 && data.nGridY == 0).eRoomID);
		// The demon lord's first trait brings unit 12 (GC.Rebirth's trait checks, through RefreshMWRebirth).
		Assert.Equal(new short[] { 12, 101, 101, 104, 104 }, GC.current.dictMonster.Values.Select(data => data.sID).OrderBy(s => s));
		Assert.Equal(100, GC.nGold);
		Assert.Equal(0, GC.nDay);
		Assert.Equal(5, GC.nNowTaskTreeX);
		Assert.Equal(TaskKey.eGeneralBattle, GC.GetTaskCard(5, 0));
		Assert.Equal(TaskKey.eBossBattle, GC.GetTaskCard(5, 19));
		Assert.Equal(1, GC.GetLong(ValueKey.eRebirth));
	}

	[Fact]
	public void TheRunComesBackFromThePlayerPrefsFile()
	{
		Scenes.NewRun();
		long uDarkRoad = GC.current.uDLRoom;
		GC.nGold = 250;
		GC.nDay = 3;
		SaveManager.PlayerDataSave();
		var listTrait = GC.listMWRebirth.ToList();
		Assert.NotEmpty(listTrait);

		// A restart starts with the statics empty.
		GC.current = new SaveData();
		GC.listMWRebirth.Clear();
		// The load must rebuild the run from the PlayerPrefs string, including the rebirth trait
		// list cleared above.
		SaveManager.PlayerDataLoad();

		Assert.True(GC.current.bActive);
		Assert.Equal(250, GC.nGold);
		Assert.Equal(3, GC.nDay);
		Assert.Equal(10, GC.current.dictAreaBlueprint.Count);
		Assert.Equal(5, GC.current.dictMonster.Count);
		Assert.Equal(uDarkRoad, GC.current.uDLRoom);
		Assert.Equal(RoomKey.eDarkRoad, GC.GetPlayerAreaData(uDarkRoad).eRoomID);
		Assert.Equal(listTrait, GC.listMWRebirth);
	}

	[Fact]
	public void TheTitlesCardListShowsTheRunsMonstersAndTakesTheTap()
	{
		Scenes.NewRun();
		Engine.Run(3f);
		SceneManager.LoadScene("1_Title");
		Engine.Step();
		var title = Engine.Roots().SelectMany(go => go.GetComponentsInChildren<pageTitle>()).Single();

		title.OnClickMonsterList();
		var popup = (PopupCardList)UIMgr.focused;
		// The demon lord first, then every monster of the run.
		Assert.Equal(GC.current.dictMonster.Count + 1, popup.listCard.Count(card => card.gameObject.activeSelf));
		// A tap and three seconds later the card list must still hold focus.
		Engine.Tap();
		Engine.Run(3f);
		Assert.Same(popup, UIMgr.focused);
	}

	[Fact]
	public void TheTamperFlagStopsASave()
	{
		Scenes.NewRun();
		string strSaved = PlayerPrefs.GetString("GameData");

		// Negative gold makes the save set isVIP and leave the stored GameData string as it was.
		GC.nGold = -5;
		SaveManager.PlayerDataSave();
		Assert.True(GC.isVIP);
		Assert.Equal(strSaved, PlayerPrefs.GetString("GameData"));

		// The flag is cleared first, so the second case shows that a reference day ahead of the
		// current day trips it on its own.
		GC.SetVIP(false);
		GC.nGold = 5;
		GC.nRefDay = GC.nDay + 1;
		SaveManager.PlayerDataSave();
		Assert.True(GC.isVIP);
		Assert.Equal(strSaved, PlayerPrefs.GetString("GameData"));
	}
}
