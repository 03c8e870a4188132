/*
 * Checks that message boxes opened over a page send their answers back to that page and close. A
 * yes-or-no box answered No and an Ok box given a command reach the page's OnMsgAnswer, while a
 * box with no command adds no answer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MsgBoxTests
{
	/// <summary>A page that asks a question and notes the answers it gets.</summary>
	class AskingPage : UIMgr
	{
		public readonly List<string> listAnswer = new List<string>();
		public override void OnMsgAnswer(string strCmd, bool bYes) { listAnswer.Add(strCmd + ":" + bYes); }
	}

	[Fact]
	public void TheAnswerGoesToThePageThatAskedAndTheBoxCloses()
	{
		Engine.Reset();
		Engine.dictScene["Ask"] = new[] { typeof(AskingPage) };
		SceneManager.LoadScene("Ask");
		Engine.Step();
		var page = (AskingPage)UIMgr.focused;

		UIMgr.SetYesOrNo("SkipBuild", "Skip?");
		var box = (MsgBox)UIMgr.focused;
		box.OnClickNo();
		UIMgr.SetMsg("Done", true, false, "BookClear");
		((MsgBox)UIMgr.focused).OnClickOk();
		UIMgr.SetMsg("Plain");
		((MsgBox)UIMgr.focused).OnClickOk();
		Engine.Step();

		Assert.Equal(new[] { "SkipBuild:False", "BookClear:True" }, page.listAnswer);
		Assert.Same(page, UIMgr.focused);
		// Unity's == treats a destroyed object as null, so this shows the box was removed.
		Assert.True(box == null);
	}
}
