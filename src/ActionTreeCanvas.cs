using System;
using CC;
using UnityEngine;

/// <summary>
/// The action tree: the task cards of the run from the current point.
/// </summary>
public class ActionTreeCanvas : MonoBehaviour
{
	public RectTransform actionTreertTransform;

	public void InitActionTree(bool bRefresh)
	{
		throw new NotImplementedException("The action tree: pick the day's task card");
	}

	public void SelectActionCard()
	{
		throw new NotImplementedException("The action tree: pick the day's task card");
	}

	public void moveCards(TaskKey eKey, int nX, int nY, int nLoc, ActionCard card)
	{
		throw new NotImplementedException("The action tree: pick the day's task card");
	}
}
