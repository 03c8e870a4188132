using System;
using CC;
using UnityEngine;

/// <summary>
/// An offer of the dark dealer: a monster or a prisoner and its price.
/// </summary>
public class ScrollItemDarkStore : MonoBehaviour
{
	[HideInInspector] public PlayerMonsterData dataMonster;
	[HideInInspector] public PlayerPrisonerData dataPrisoner;

	public void InitStoreItem(CardCmd eCmd, PlayerMonsterData data, int nPrice)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitStoreItem(CardCmd eCmd, PlayerPrisonerData data, int nPrice)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void OnUnClick()
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
