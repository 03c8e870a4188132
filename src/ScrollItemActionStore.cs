using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of a store, or an entry of a sale list: a click picks the store item, or marks the monster
/// or its equipment for sale and takes the mark back.
/// </summary>
public class ScrollItemActionStore : MonoBehaviour
{
	public ScrollItemCard itemCard;
	[HideInInspector] public ActionStoreData data;
	[HideInInspector] public long uPrice;
	[HideInInspector] public bool isClick;

	// The monster of a sale entry, and whether its equipment is what is sold.
	PlayerMonsterData dataSale;
	bool bEquipment;

	/// <summary>
	/// Shows the store item and its price.
	/// </summary>
	public void InitStoreItem(ActionStoreKey eKey)
	{
		data = BData.dictActionStore[eKey];
		dataSale = null;
		isClick = false;
		gameObject.SetActive(true);
		itemCard.gameObject.SetActive(true);
		Refresh();
	}

	public void InitMonsterSale(PlayerMonsterData data)
	{
		InitSale(data, false);
		itemCard.InitUnitCard(CardCmd.eUnitDetail, data);
		itemCard.btnCard.GetComponent<Text>().text += "\n" + GC.GetMonsterSalePrice(data) + "G";
	}

	public void InitEquipmentSale(PlayerMonsterData data)
	{
		InitSale(data, true);
		itemCard.InitEquipmentCard(CardCmd.eEquipmentDetail, data.listNewEquipment[0]);
		itemCard.btnCard.GetComponent<Text>().text += "\n" + GC.GetEquipmentSalePrice(data.listNewEquipment[0]) + "G";
	}

	void InitSale(PlayerMonsterData data, bool bEquipment)
	{
		dataSale = data;
		this.bEquipment = bEquipment;
		isClick = false;
		gameObject.SetActive(true);
	}

	// Modify, sale and equipment-remove are free whatever price the item shows; BuyStoreItem charges them nothing.
	public bool isFree
	{
		get { return data.eKey == ActionStoreKey.eRoomModi || data.eKey == ActionStoreKey.eMonModi || data.eKey == ActionStoreKey.eMonSale || data.eKey == ActionStoreKey.eEquipRemove; }
	}

	// The price now, and whether the gold pays what BuyStoreItem charges.
	public void Refresh()
	{
		uPrice = GC.GetStorePrice(data.eKey);
		itemCard.btnCard.GetComponent<Text>().text = BData.GetStrings(data.strName) + "\n" + uPrice;
		itemCard.btnCard.interactable = isFree || GC.nRefGold >= uPrice;
	}

	public void OnClick()
	{
		pageDefence page = pageDefence.obj;
		if (dataSale != null)
		{
			isClick = !isClick;
			if (bEquipment && isClick)
				page.AddSaleEquipment(dataSale);
			else if (bEquipment)
				page.RemoveSaleEquipment(dataSale);
			else if (isClick)
				page.AddSaleMonster(dataSale.uID);
			else
				page.RemoveSaleMonster(dataSale.uID);
			return;
		}
		// The gold held at the click decides.
		Refresh();
		if (!itemCard.btnCard.interactable)
			return;
		page.AllCardUnClick();
		isClick = true;
		page.SetSelectItem(ItemType.eStoreItem, this);
		page.btnActionStoreSelect.gameObject.SetActive(true);
	}

	public void OnUnClick()
	{
		isClick = false;
	}
}
