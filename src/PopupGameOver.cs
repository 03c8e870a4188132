using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of the run: its score, and the way back to the title, where a tap starts a new run.
/// </summary>
public class PopupGameOver : UIPage
{
	public Text txtTitle;
	public Text txtScore;

	// The run ends here: it is saved as over, so the title starts a new one.
	public void Init(bool bClear)
	{
		txtTitle.text = BData.GetStrings(bClear ? "ui_game_clear" : "ui_game_over");
		txtScore.text = BData.GetStrings("ui_expect_score") + " : " + GC.uGameOverPT.ToString("N0");
		GC.current.bActive = false;
		SaveManager.PlayerDataSave();
	}

	public void OnClickTitle()
	{
		ChangeScene("1_Title", 1f, 1f, Color.black);
	}
}
