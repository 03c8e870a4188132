using System;
using UnityEngine;

/// <summary>
/// A banner that tells of a boss or a power for a while.
/// </summary>
public class AlertBox : MonoBehaviour
{
	public void InitAlert(string strTitle, string strDesc, bool bBoss = false)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
