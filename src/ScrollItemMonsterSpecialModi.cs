using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A monster recipe of the special modification: the monster made and a slot for each monster it takes.
/// An entry of the recipe list is picked by a click.
/// </summary>
public class ScrollItemMonsterSpecialModi : MonoBehaviour
{
	public SpecialModiSlot itemMain;
	public List<SpecialModiSlot> listMaterialItem;

	// The list's entry of the monster its main slot names.
	public void InitItem(RectTransform rtBoard)
	{
		InitItem(BData.GetUnit(itemMain.sUnitID), rtBoard);
	}

	public void InitItem(UnitData data, RectTransform rtBoard, object objSelect = null)
	{
		itemMain.sUnitID = data.sID;
		itemMain.GetComponent<Text>().text = BData.GetStrings(data.strName);
		for (int i = 0; i < data.listRecipe.Count; i++)
		{
			SpecialModiSlot slot = SpecialModiSlot.Get(listMaterialItem, i);
			slot.sUnitID = data.listRecipe[i];
			slot.GetComponent<Text>().text = BData.GetStrings(BData.GetUnit(data.listRecipe[i]).strName);
		}
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		pageDefence.obj.SetSelectItem(ItemType.eUnit, GC.GetNewPlayerMonsterData(itemMain.sUnitID));
		pageDefence.obj.btnSpecialMonsterModiSelect.interactable = true;
	}
}
