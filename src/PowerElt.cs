using System;
using CC;
using UnityEngine;

/// <summary>
/// A button of a demon lord's power.
/// </summary>
public class PowerElt : MonoBehaviour
{
	[HideInInspector] public PowerKey eID;

	public void SetPower(PowerKey eKey, bool bShow)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void SetAuto(bool bAuto)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void SetHighlight(bool bHighlight)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void RefreshManaCost()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void InitView(PowerKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
