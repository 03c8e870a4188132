using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message box: a message with OK, or a question answered Yes or No. The answer and the command
/// that names the question go to the page that opened it.
/// </summary>
public class MsgBox : UIPage
{
	public Text txtMsg;
	public Button btnOk;
	public Button btnYes;
	public Button btnNo;

	// The page that opened the box, which takes the answer.
	[HideInInspector] public UIMgr pageOwner;
	string strCmd;

	public void SetYesNo(string strCmd, string strMsg, bool bNoClose = true)
	{
		Open(strCmd, strMsg, true);
	}

	public void SetMsg(string strMsg, string strCmd)
	{
		Open(strCmd, strMsg, false);
	}

	void Open(string strCmd, string strMsg, bool bQuestion)
	{
		this.strCmd = strCmd;
		txtMsg.text = strMsg;
		btnOk.gameObject.SetActive(!bQuestion);
		btnYes.gameObject.SetActive(bQuestion);
		btnNo.gameObject.SetActive(bQuestion);
	}

	public void OnClickOk() { Answer(true); }
	public void OnClickYes() { Answer(true); }
	public void OnClickNo() { Answer(false); }

	void Answer(bool bYes)
	{
		UIMgr.RemovePopup(this);
		if (pageOwner != null && !string.IsNullOrEmpty(strCmd))
			pageOwner.OnMsgAnswer(strCmd, bYes);
	}
}
