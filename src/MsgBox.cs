using System;

/// <summary>
/// The message box: a message, or a question answered Yes or No, named by a command.
/// </summary>
public class MsgBox : UIPage
{
	public void SetYesNo(string strCmd, string strMsg, bool bNoClose = true)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}
}
