using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message box at the top of the screen.
/// </summary>
public class ScrollItemMessageBox : MonoBehaviour
{
	/// <summary>
	/// Takes the message; shown at once, it leaves the waiting messages, else it waits hidden for OpenAni.
	/// </summary>
	public void Init(MessageContent msg, bool bImmediate)
	{
		if (bImmediate)
			GC.listWaitMessage.Remove(msg);
		gameObject.SetActive(true);
		Text txtMsg = GetComponent<Text>();
		txtMsg.text = BData.GetStrings(msg.strName) + " (" + msg.strMessageType + ")";
		Color cl = txtMsg.color;
		cl.a = bImmediate ? 1f : 0f;
		txtMsg.color = cl;
	}

	public void OpenAni()
	{
		Color cl = GetComponent<Text>().color;
		cl.a = 1f;
		GetComponent<Text>().color = cl;
	}

	public void SimpleCloseAni()
	{
		gameObject.SetActive(false);
	}

	// Closing a box brings the waiting messages on.
	public void OnClick()
	{
		pageDefence.obj.NextWaitMessageBox();
	}
}
