using System;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of a store, or an entry of a sale list.
/// </summary>
public class ScrollItemActionStore : MonoBehaviour
{
	public ScrollItemCard itemCard;
	[HideInInspector] public ActionStoreData data;
	[HideInInspector] public long uPrice;
	[HideInInspector] public bool isClick;

	/// <summary>
	/// Shows the store item and its price.
	/// </summary>
	public void InitStoreItem(ActionStoreKey eKey)
	{
		data = BData.dictActionStore[eKey];
		isClick = false;
		gameObject.SetActive(true);
		itemCard.gameObject.SetActive(true);
		Refresh();
	}

	public void InitMonsterSale(PlayerMonsterData data)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitEquipmentSale(PlayerMonsterData data)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	// The price now, and whether the gold pays it.
	public void Refresh()
	{
		uPrice = GC.GetStorePrice(data.eKey);
		itemCard.btnCard.GetComponent<Text>().text = BData.GetStrings(data.strName) + "\n" + uPrice;
		itemCard.btnCard.interactable = GC.nRefGold >= uPrice;
	}

	public void OnUnClick()
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
