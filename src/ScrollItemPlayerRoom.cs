using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot of the room exchange: empty, or a room chosen; a click on a chosen room lets it go.
/// </summary>
public class ScrollItemPlayerRoom : MonoBehaviour
{
	[HideInInspector] public PlayerAreaData data;

	// Shown, empty.
	public void ItemActive()
	{
		data = null;
		GetComponent<Text>().text = "";
		gameObject.SetActive(true);
	}

	public void InitItem(PlayerAreaData dataArea)
	{
		data = dataArea;
		GetComponent<Text>().text = BData.GetStrings(BData.GetRoom(dataArea.eRoomID).strName) + " Lv" + dataArea.nLevel;
	}

	public void OnClick()
	{
		if (data != null)
			pageDefence.obj.RemoveExchangeRoom(this);
	}
}
