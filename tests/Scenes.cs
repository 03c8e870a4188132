using System;
using System.IO;
using CC;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The program's scenes for the tests: a fresh save folder, a new run from the title, the defence page.</summary>
static class Scenes
{
	public static void Reset()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		Engine.Reset();
		GC.current = new SaveData();
		GC.SetVIP(false);
		// The run's lists outlive a scene, as statics do in the program; each test starts them empty.
		GC.listDungeonSetData.Clear();
		GC.listCardSelector.Clear();
		GC.listBattleReward.Clear();
		GC.listWaitMessage.Clear();
		GC.dictCompleteTorture.Clear();
		Program.SceneTable();
		// The tests start at the title, which keeps the managers the start scene would have made.
		Engine.dictScene["1_Title"] = new[] { typeof(GPGSMgr), typeof(SaveManager), typeof(pageTitle) };
	}

	/// <summary>The title scene with its SaveManager, tapped once: a new run.</summary>
	public static void NewRun()
	{
		SceneManager.LoadScene("1_Title");
		Engine.Step();
		Engine.Tap();
		Engine.Step();
	}

	/// <summary>The defence page of the run on the screen given.</summary>
	public static pageDefence Defence(UIActionType eScreen)
	{
		GC.eDungeonUIType = eScreen;
		SceneManager.LoadScene("2_Defence");
		Engine.Run(0.5f);
		return pageDefence.obj;
	}
}
