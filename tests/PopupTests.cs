/*
 * Drives the popups that open from a new run's defence page and checks what they show and where
 * focus goes afterwards. Each test starts from a fresh save folder and a new run, with the page on
 * the card tree screen. Shown steps a frame before reading a popup's texts.
 */
using System.Linq;
using CC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
	readonly pageDefence page;

	public PopupTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
		page = Scenes.Defence(UIActionType.eActionCardTree);
		GC.SetTaskTreePoint(5, 0);
	}

	/// <summary>
	/// Only texts on active objects are joined, so hidden entries can't satisfy the Contains
	/// checks.
	/// </summary>
	static string Shown(UIMgr popup)
	{
		Engine.Step();
		return string.Join("\n", popup.GetComponentsInChildren<Text>().Where(txt => txt.gameObject.activeInHierarchy).Select(txt => txt.text));
	}

	[Fact]
	public void TheMenuPagesShowTheRunsDataAndCloseBackToTheDungeon()
	{
		GC.AddRelic(RelicKey.eSnakeBracelet);
		page.OnClickRelicInvenMenu();
		Assert.Contains(GC.GetRelicDesc(RelicKey.eSnakeBracelet), Shown(UIMgr.focused));
		((PopupTextPage)UIMgr.focused).OnClose();
		page.OnClickQuestInvenMenu();
		Assert.Contains("eMonsterBatch " + GC.GetQuestStatus(BData.GetQuest(QuestType.eMonsterBatch)), Shown(UIMgr.focused));
		((PopupTextPage)UIMgr.focused).OnClose();
		page.CallDungeonInfo();
		Assert.Contains("Battle room Lv0", Shown(UIMgr.focused));
		((PopupTextPage)UIMgr.focused).OnClose();
		page.ShowBattleInfo();
		Assert.Contains(GC.nGold.ToString(), Shown(UIMgr.focused));
		// This popup is closed by removing the top page, after which the defence page must hold
		// focus again.
		UIMgr.RemoveTop();
		Assert.Same(page, UIMgr.focused);

		page.OnClickPrisonerListMenu();
		// The prisoner list is a change of the page's screen, not a popup: it switches the dungeon
		// UI type, and OnBack must bring back the card tree type.
		Assert.Equal(UIActionType.eTopbarViewCard, GC.eDungeonUIType);
		page.OnBack();
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void TheDifficultyPageShowsTheCurrentTier()
	{
		page.OnClickDifficultMenu();
		var popup = (PopupDifficult)UIMgr.focused;
		Engine.Step();
		Assert.Equal(GC.nDifficult.ToString(), popup.textDiffNum.text);
		Assert.Contains("Difficulty 1", popup.textDiffDescRight[0].text);
	}

	[Fact]
	public void ReadingABookToItsEndFinishesWithItsMessage()
	{
		BookKey eKey = GC.current.dictBook.Keys.First();
		int nMax = BData.GetBook(eKey).nMaxRead;
		// Each read opens a new book popup and runs two seconds so the reading ends. After nMax
		// reads the total count is nMax but the read count is 1, and the last read leaves a
		// message box.
		for (int i = 0; i < nMax; i++)
		{
			var popup = (PopupBook)UIMgr.AddPage("PopupBook");
			popup.Init(true);
			Engine.Step();
			popup.OpenDetail(eKey);
			popup.OnRead();
			Engine.Run(2f);
		}
		Assert.Equal(nMax, GC.GetPlayerBook(eKey).nTotalReadCnt);
		Assert.Equal(1, GC.GetBookReadCount(eKey));
		var box = (MsgBox)UIMgr.focused;
		Assert.Contains("UI0373", box.txtMsg.text);
		box.OnClickOk();
		Assert.Same(page, UIMgr.focused);
	}

	[Fact]
	public void APausedBattleSpeedStillEndsTheReadingAndTheAcquirePopup()
	{
		while (Time.timeScale != 0f) page.ChageAttach();
		// The loop above cycles the battle speed until time is paused, yet the reading and the
		// relic popup must still end within the four seconds run below.
		var popup = (PopupBook)UIMgr.AddPage("PopupBook");
		popup.Init(true);
		Engine.Step();
		popup.OpenDetail(GC.current.dictBook.Keys.First());
		popup.OnRead();
		GetRelic.single.ShowRelicAcquired(RelicKey.eSnakeBracelet);
		Engine.Run(4f);
		Assert.Same(page, UIMgr.focused);
		Assert.False(GetRelic.single.gameObject.activeSelf);
	}

	[Fact]
	public void AnOptionChangedIsThereAfterARestart()
	{
		page.OnClickOptionMenu();
		((PopupMenu)UIMgr.focused).SetBgmVolume(0.3f);
		// Blanking the options in memory and loading them back shows the volume was saved when it
		// was set.
		GC.option = new SaveOption();
		SaveManager.OptionDataLoad();
		Assert.Equal(0.3f, GC.option.fBgmVolume);
	}

	[Fact]
	public void TheEncyclopediaListsATabAndOpensADetail()
	{
		var popup = (PopupDic)UIMgr.AddPage("PopupDic");
		Engine.Step();
		popup.OnclickShowRelics();
		Assert.Equal(BData.dictRelic.Count, popup.listDicItem.Count(item => item.gameObject.activeSelf));
		popup.listDicItem.First(item => item.gameObject.activeSelf).OnClick();
		Assert.True(popup.bgDetail.activeSelf);
	}

	[Fact]
	public void TheTutorialShowsOnTheFirstVisitOnly()
	{
		page.SettingUI(UIActionType.eMonsterSet);
		Assert.True(page.goTutorial.activeSelf);
		page.OnClickTutorialNextButton();
		Assert.False(page.goTutorial.activeSelf);

		// Once dismissed, the tutorial must stay hidden when the page leaves the monster screen
		// and comes back.
		page.SettingUI(UIActionType.eActionCardTree);
		page.SettingUI(UIActionType.eMonsterSet);
		Assert.False(page.goTutorial.activeSelf);
	}
}
