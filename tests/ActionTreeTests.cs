using System;
using System.IO;
using System.Linq;
using CC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ActionTreeTests
{
	public ActionTreeTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		Engine.Reset();
		GC.current = new SaveData();
		GC.SetVIP(false);
	}

	/// <summary>A new run from the title, then the dungeon screen of its continue, which shows the tree.</summary>
	static ActionTreeCanvas OpenTree()
	{
		Engine.dictScene["1_Title"] = new[] { typeof(SaveManager), typeof(pageTitle) };
		Engine.dictScene["2_Defence"] = new[] { typeof(pageDefence), typeof(Shutter), typeof(GetRelic) };
		SceneManager.LoadScene("1_Title");
		Engine.Step();
		Engine.Tap();
		Engine.Step();
		GC.eDungeonUIType = UIActionType.eActionCardTree;
		SceneManager.LoadScene("2_Defence");
		Engine.Run(0.5f);
		return pageDefence.obj.actionTreeCanvas;
	}

	static ActionCard Card(ActionTreeCanvas tree, int x, int y)
	{
		return tree.listCard.Single(card => card.gameObject.activeSelf && card.name == "Card" + x + "_" + y);
	}

	[Fact]
	public void PickingACardMovesThePointAndTheDayAndOpensItsScreen()
	{
		var tree = OpenTree();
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
	public void TheTreeHasTheBattleRowFirstAndTheDungeonAndBossRowsLast()
	{
		GC.current.dataMW = GC.GetNewPlayerMonsterData(301);
		GC.SetLong(ValueKey.eRandomRebirthStoreKey, 123456);
		GC.SetActionTree(false);

		var tree = GC.current.eTaskTree;
		for (int y = 0; y < 20; y++)
		{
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
