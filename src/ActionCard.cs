using System;
using CC;
using UnityEngine;

/// <summary>
/// A task card of the action tree or an action of a dealer.
/// </summary>
public class ActionCard : MonoBehaviour
{
	public void InitActionCard(CardCmd eCmd, ActionData data, int nX, int nY, int nLoc, int nCnt, bool bActive = true)
	{
		throw new NotImplementedException("The action tree: pick the day's task card");
	}
}
