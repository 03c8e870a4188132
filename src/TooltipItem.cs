using System;
using UnityEngine;

/// <summary>
/// The box that describes a buff.
/// </summary>
public class TooltipItem : MonoBehaviour
{
	public void InitTooltipItem(string strTitle, string strDesc)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
