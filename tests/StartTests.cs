using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one global player loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	/// <summary>Stands for the title scene's page: it notes that the scene was loaded.</summary>
	class TitleProbe : MonoBehaviour
	{
		public static bool bLoaded;
		void Awake() { bLoaded = true; }
	}

	[Fact]
	public void TapLeavesForTheTitleOnlyAfterTheLogo()
	{
		Engine.Reset();
		Engine.dictScene["0_Start"] = new[] { typeof(GPGSMgr), typeof(pageStart) };
		Engine.dictScene["1_Title"] = new[] { typeof(TitleProbe) };
		TitleProbe.bLoaded = false;
		var listLog = new List<string>();
		Application.LogCallback log = (condition, stackTrace, type) => listLog.Add(condition);
		Application.logMessageReceived += log;
		try
		{
			SceneManager.LoadScene("0_Start");
			Engine.Step();
			foreach (var kv in BData.dictUnit)
				Assert.NotNull(kv.Value.imgIdle);

			Engine.Run(0.5f);
			Engine.Tap();
			Engine.Run(3f);
			Assert.DoesNotContain("[sound] Menu3D_pageStart", listLog);
			Assert.False(TitleProbe.bLoaded);

			Engine.Tap();
			Engine.Step();
			Assert.Contains("[sound] Menu3D_pageStart", listLog);
			Engine.Run(1.2f);
			Assert.True(TitleProbe.bLoaded);
			Assert.DoesNotContain(Engine.Roots(), go => go.name == "pageStart");
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
	}
}
