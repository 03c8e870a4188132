/*
 * Drives the action tree from a new run: a card is clicked and confirmed, and the asserts read
 * GC's day, tree point, battle type and screen type, along with the "GameData" string in
 * PlayerPrefs. The other cases check that a card out of reach leaves these unchanged, that a start
 * screen hides the tree and its cards, that a top-bar menu clicked twice restores the tree, and
 * the shape of the tree that GC.SetActionTree builds.
 */
using System;
using System.Linq;
using CC;
using UnityEngine;
using Xunit;

public class ActionTreeTests
{
	public ActionTreeTests()
	{
		// xUnit builds a new instance for each test, so Scenes.Reset runs before every one of
		// them.
		Scenes.Reset();
	}

	/// <summary>A new run from the title, then the dungeon screen on the tree.</summary>
	static ActionTreeCanvas OpenTree()
	{
		Scenes.NewRun();
		return Scenes.Defence(UIActionType.eActionCardTree).actionTreeCanvas;
	}

	static ActionCard Card(ActionTreeCanvas tree, int x, int y)
	{
		// Cards are matched by object name, so Card(tree, 5, 0) looks for an active card named
		// "Card5_0". Single throws if no card matches or if more than one does.
		return tree.listCard.Single(card => card.gameObject.activeSelf && card.name == "Card" + x + "_" + y);
	}

	[Fact]
	public void PickingACardMovesThePointAndTheDayAndOpensItsScreen()
	{
		var tree = OpenTree();
		// The string is read before the pick so that the last assert can show that confirming
		// wrote a new save.
		string strSaved = PlayerPrefs.GetString("GameData");

		Card(tree, 5, 0).OnClick();
		tree.OnClickConfirm();

		Assert.Equal(1, GC.nDay);
		Assert.Equal(5, GC.nNowTaskTreeX);
		Assert.Equal(0, GC.nNowTaskTreeY);
		Assert.Equal(TaskKey.eGeneralBattle, GC.eBattleType);
		Assert.Equal(UIActionType.eBattle, GC.eDungeonUIType);
		Assert.NotEqual(strSaved, PlayerPrefs.GetString("GameData"));
	}

	[Fact]
	public void ACardOutOfReachIsRefused()
	{
		var tree = OpenTree();

		Card(tree, 4, 1).OnClick();
		tree.OnClickConfirm();

		Assert.Equal(0, GC.nDay);
		Assert.Equal(-1, GC.nNowTaskTreeY);
		Assert.False(tree.btnConfirm.gameObject.activeSelf);
	}

	[Fact]
	public void AnotherScreenHidesTheTreeAndItsCardsCantBeTaken()
	{
		Scenes.NewRun();
		var page = Scenes.Defence(UIActionType.eStartOption);

		Assert.True(page.goUIActionEvent.activeInHierarchy);
		Assert.False(page.actionTreeCanvas.gameObject.activeInHierarchy);
		Assert.DoesNotContain(Engine.Roots().SelectMany(go => go.GetComponentsInChildren<ActionCard>()), card => card.isActiveAndEnabled);
	}

	[Fact]
	public void ATopBarMenusSecondClickBringsBackThePanelsFromBefore()
	{
		var tree = OpenTree();
		var page = pageDefence.obj;

		page.OnClickMonsterListMenu();
		Assert.False(tree.gameObject.activeSelf);
		Assert.True(page.goUIMonsterList.activeSelf);

		page.OnClickMonsterListMenu();
		Assert.True(tree.gameObject.activeSelf);
		Assert.False(page.goUIMonsterList.activeSelf);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	[Fact]
	public void TheTreeHasTheBattleRowFirstAndTheDungeonAndBossRowsLast()
	{
		GC.current.dataMW = GC.GetNewPlayerMonsterData(301);
		GC.SetLong(ValueKey.eRandomRebirthStoreKey, 123456);
		GC.SetActionTree(false);

		var tree = GC.current.eTaskTree;
		for (int y = 0; y < 20; y++)
		{
			// Reach grows by one column on each side per row and stops at 5. Row 0 allows x from 4
			// to 6, and row 3 allows 1 to 9. From row 4 on, every x from 0 to 10 is in reach.
			int nReach = Math.Min(y + 1, 5);
			for (int x = 0; x < 11; x++)
			{
				TaskKey eKey = tree[x, y];
				if (Math.Abs(x - 5) > nReach)
				{
					Assert.Equal(TaskKey.None, eKey);
					continue;
				}
				Assert.NotEqual(TaskKey.eNone, eKey);
				if (y == 0) Assert.Equal(TaskKey.eGeneralBattle, eKey);
				if (y == 18) Assert.Equal(TaskKey.eDungeon, eKey);
				if (y == 19) Assert.Equal(TaskKey.eBossBattle, eKey);
			}
		}
	}
}
