using System;
using CC;
using UnityEngine;

/// <summary>
/// The torture of a prisoner and its end.
/// </summary>
public class PopupTorture : UIPage
{
	public void InitStart(PlayerTortureData data)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitEnd(PlayerTortureData data)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
