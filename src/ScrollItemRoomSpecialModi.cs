using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A room recipe of the special modification: the room made and a slot for each room it takes. An entry
/// of the recipe list is picked by a click.
/// </summary>
public class ScrollItemRoomSpecialModi : MonoBehaviour
{
	public SpecialModiSlot itemMain;
	public List<SpecialModiSlot> listMaterialItem;

	// The list's entry of the room its main slot names.
	public void InitItem(RectTransform rtBoard)
	{
		InitItem(BData.GetRoom((RoomKey)System.Enum.Parse(typeof(RoomKey), itemMain.strRoomKey)), rtBoard);
	}

	public void InitItem(RoomData data, RectTransform rtBoard)
	{
		itemMain.eRoomKey = data.eRoomKey;
		itemMain.strRoomKey = data.eRoomKey.ToString();
		itemMain.GetComponent<Text>().text = BData.GetStrings(data.strName);
		for (int i = 0; i < data.listRecipe.Count; i++)
		{
			SpecialModiSlot slot = SpecialModiSlot.Get(listMaterialItem, i);
			slot.eRoomKey = data.listRecipe[i];
			slot.GetComponent<Text>().text = BData.GetStrings(BData.GetRoom(data.listRecipe[i]).strName);
		}
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		pageDefence.obj.SetSelectItem(ItemType.eRoom, GC.GetNewPlayerRoom(itemMain.eRoomKey));
		pageDefence.obj.btnSpecialModiSelect.interactable = true;
	}
}
