using System;
using System.Collections.Generic;
using CC;
using UnityEngine;

/// <summary>
/// A room recipe of the special modification.
/// </summary>
public class ScrollItemRoomSpecialModi : MonoBehaviour
{
	public SpecialModiSlot itemMain;
	public List<SpecialModiSlot> listMaterialItem;

	public void InitItem(RectTransform rtBoard)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitItem(RoomData data, RectTransform rtBoard)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
