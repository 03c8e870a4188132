using System;
using CC;
using UnityEngine;

/// <summary>
/// A world of the encyclopedia.
/// </summary>
public class ScrollItemWorld : MonoBehaviour
{
	[HideInInspector] public WorldKey eKey;
	[HideInInspector] public bool isViewable;

	public void Init(WorldKey eWorld, bool bLocked)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}
}
