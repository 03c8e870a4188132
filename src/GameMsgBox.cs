using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A short message of the battle.
/// </summary>
public class GameMsgBox : MonoBehaviour
{
	public void InitMsg(string strMsg)
	{
		GetComponent<Text>().text = strMsg;
		gameObject.SetActive(true);
	}
}
