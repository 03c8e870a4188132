using System;
using UnityEngine;

/// <summary>
/// The game over screen.
/// </summary>
public class PopupGameOver : UIPage
{
	public void Init(bool bClear)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
