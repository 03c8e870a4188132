using System;
using CC;
using UnityEngine;

/// <summary>
/// An item of a store, or an entry of a sale list.
/// </summary>
public class ScrollItemActionStore : MonoBehaviour
{
	public ScrollItemCard itemCard;
	[HideInInspector] public ActionStoreData data;
	[HideInInspector] public long uPrice;
	[HideInInspector] public bool isClick;

	public void InitStoreItem(ActionStoreKey eKey)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitMonsterSale(PlayerMonsterData data)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitEquipmentSale(PlayerMonsterData data)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void Refresh()
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void OnUnClick()
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
