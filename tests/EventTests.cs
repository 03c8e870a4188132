/*
 * Runs event commands through pageDefence.CalcActionEvent. Each command is a string of a key,
 * optionally followed by a comma and one argument. Further cases cover a start option leading to
 * the action tree, and message boxes overflowing into a wait list.
 */
using System.Linq;
using CC;
using UnityEngine;
using Xunit;

public class EventTests
{
	public EventTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
	}

	[Fact]
	public void EachGroupOfCommandsChangesTheRun()
	{
		var page = Scenes.Defence(UIActionType.eActionCardTree);
		long nGold = GC.nGold, uSoul = GC.uSoul;
		int nAreas = GC.current.dictAreaBlueprint.Count;

		float fMaxHP = GC.statMW.fCalcHP;
		page.CalcActionEvent(new[] { "eGainGold,50", "eGainSoul,30", "eGainMaxHP,20", "eLoseHP,40", "eGainSpecificRelic,eSnakeBracelet", "eDungeonExpand", "eMonsterATK,5" });

		Assert.Equal(nGold + 50, GC.nGold);
		Assert.Equal(uSoul + 30, GC.uSoul);
		// If the max was M before the call, current HP must end at M + 20 - 40, while the max
		// becomes M + 20. For example, with M = 100 the asserts expect 80 and 120.
		Assert.Equal(fMaxHP + 20 - 40, GC.current.fMWHP);
		Assert.Equal(fMaxHP + 20, GC.statMW.fCalcHP);
		Assert.True(GC.CheckRelic(RelicKey.eSnakeBracelet));
		// eDungeonExpand adds exactly three areas to the blueprint.
		Assert.Equal(nAreas + 3, GC.current.dictAreaBlueprint.Count);
		Assert.Equal(5f, GC.GetFloat(ValueKey.eMonsterATK));
	}

	[Fact]
	public void AFailedRollStopsTheRestAndAScreenKeepsThemForLater()
	{
		var page = Scenes.Defence(UIActionType.eActionCardTree);
		long nGold = GC.nGold;
		int nMonsters = GC.current.dictMonster.Count;

		// "eRandom,0" fails its roll, so CalcActionEvent returns 1 here and the gold command after
		// it never runs.
		Assert.Equal(1, page.CalcActionEvent(new[] { "eRandom,0", "eGainGold,10" }));
		Assert.Equal(nGold, GC.nGold);

		// eGainMonster opens the placing screen. The gold command after it is held back, so gold
		// stays as it was and the monster count rises by one.
		page.CalcActionEvent(new[] { "eGainMonster", "eGainGold,10" });
		Assert.Equal(nMonsters + 1, GC.current.dictMonster.Count);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		Assert.Equal(nGold, GC.nGold);
	}

	[Fact]
	public void AStartOptionLeadsToTheActionTree()
	{
		var page = Scenes.Defence(UIActionType.eStartOption);
		// The four values are compared as one tuple, so the option taken must change at least one
		// of them.
		var before = (GC.nGold, GC.uSoul, GC.current.dictRelic.Count, GC.current.dictMonster.Count);
		// A new monster opens its placing screen first, so one of the other options is taken.
		page.listEventItem.First(dist => dist.goItem.activeSelf && !dist.goItem.GetComponent<UnityEngine.UI.Text>().text.StartsWith("eGainMonster")).OnClick();
		Engine.Run(6f);

		Assert.NotEqual(before, (GC.nGold, GC.uSoul, GC.current.dictRelic.Count, GC.current.dictMonster.Count));
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
		Assert.Contains(pageDefence.obj.actionTreeCanvas.listCard, card => card.gameObject.activeSelf && card.btnCard.interactable);
	}

	[Fact]
	public void MessagesPastTheFourBoxesWaitUntilABoxIsClosed()
	{
		var page = Scenes.Defence(UIActionType.eActionCardTree);
		for (int i = 0; i < 5; i++)
			page.SetMessageBox(ItemType.eRoom, "msg" + i, "get");
		Engine.Run(2f);
		Assert.Equal(4, page.listMessageBox.Count(box => box.gameObject.activeSelf));
		Assert.Single(GC.listWaitMessage);

		page.listMessageBox[0].OnClick();
		Engine.Run(1f);
		Assert.Empty(GC.listWaitMessage);
		// A box shows the message followed by its third argument in parentheses, so "msg4" with
		// "get" reads "msg4 (get)".
		Assert.Equal("msg4 (get)", page.listMessageBox.Single(box => box.gameObject.activeSelf).GetComponent<UnityEngine.UI.Text>().text);
	}
}
