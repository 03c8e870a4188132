using System;
using CC;
using UnityEngine;

/// <summary>
/// A cell of the action tree's mini map.
/// </summary>
public class ScrollItemMiniMap : MonoBehaviour
{
	public void Init(TaskKey eKey, bool bHidden, bool bCurrent, bool bPassed)
	{
		throw new NotImplementedException("The action tree: pick the day's task card");
	}
}
