using System;
using UnityEngine;

/// <summary>
/// A short message of the battle.
/// </summary>
public class GameMsgBox : MonoBehaviour
{
	public void InitMsg(string strMsg)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
