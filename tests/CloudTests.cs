/*
 * Round-trips a run through GPGSMgr. SaveToCloud writes a copy, and LoadFromCloud reads it back,
 * either into an empty data folder or over the run in play. The asserts then compare gold, day and
 * monster count, and for a refused copy they check the message box text.
 */
using System;
using System.IO;
using CC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CloudTests
{
	public CloudTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
	}

	/// <summary>Another device: its own data folder holding only the cloud copy, and no run.</summary>
	static void NewDevice(string strCloud)
	{
		// Each call gets its own temp folder, so devices made by different tests never share
		// files.
		string strDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(strDir);
		File.Copy(strCloud, Path.Combine(strDir, "cloud.bin"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", strDir);
		GC.current = new SaveData();
	}

	[Fact]
	public void TheRunComesBackOnAnEmptyDevice()
	{
		GC.nGold = 321;
		GC.nDay = 4;
		GPGSMgr.single.SaveToCloud();
		int nMonsters = GC.current.dictMonster.Count;

		// SaveToCloud left its copy as "cloud.bin" under Application.persistentDataPath. That file
		// is the only thing the new device starts with.
		NewDevice(Path.Combine(Application.persistentDataPath, "cloud.bin"));
		GPGSMgr.single.LoadFromCloud();

		Assert.Equal(321, GC.nGold);
		Assert.Equal(4, GC.nDay);
		Assert.Equal(nMonsters, GC.current.dictMonster.Count);
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("GameData")));
	}

	[Fact]
	public void ACopyWithRebirthExpPastTheIntRangeIsTaken()
	{
		// 5000000000 is above int.MaxValue (2147483647), so this value fits only in a long.
		GC.nUserRebirthExp = 5000000000L;
		GC.nGold = 321;
		GPGSMgr.single.SaveToCloud();
		GC.nGold = 5;

		GPGSMgr.single.LoadFromCloud();

		Assert.Equal(321, GC.nGold);
	}

	[Fact]
	public void AnOlderCopyIsRefused()
	{
		GC.nDay = 3;
		GPGSMgr.single.SaveToCloud();
		GC.nDay = 5;
		GC.nGold = 777;

		GPGSMgr.single.LoadFromCloud();

		Assert.Equal(5, GC.nDay);
		Assert.Equal(777, GC.nGold);
		Assert.Contains("103", ((MsgBox)UIMgr.focused).txtMsg.text);
	}
}
