using System;
using CC;
using UnityEngine;

/// <summary>
/// A room chosen for the room exchange.
/// </summary>
public class ScrollItemPlayerRoom : MonoBehaviour
{
	[HideInInspector] public PlayerAreaData data;

	public void ItemActive()
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitItem(PlayerAreaData dataArea)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
