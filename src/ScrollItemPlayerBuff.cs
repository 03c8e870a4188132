using System;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A buff of the demon lord.
/// </summary>
public class ScrollItemPlayerBuff : MonoBehaviour
{
	[HideInInspector] public BuffKey eKey;
	public Image imgPick;

	public void Refresh(BuffKey eBuff, long nStack, bool bSelected)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
