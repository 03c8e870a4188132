using System;
using UnityEngine;

/// <summary>
/// A floating text of damage or state over a unit.
/// </summary>
public class BattleText : MonoBehaviour
{
	public void SetUnitText(string strText, Vector3 vPos, Color cl, float fMoveX, float fMoveY)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
