using System;
using CC;
using UnityEngine;

/// <summary>
/// A floating text of a buff gained or lost.
/// </summary>
public class BuffText : MonoBehaviour
{
	public void SetBuffText(BuffKey eKey, bool bGain, int nTotal, Vector3 vPos)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
