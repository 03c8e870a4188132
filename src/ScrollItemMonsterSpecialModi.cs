using System;
using System.Collections.Generic;
using CC;
using UnityEngine;

/// <summary>
/// A monster recipe of the special modification.
/// </summary>
public class ScrollItemMonsterSpecialModi : MonoBehaviour
{
	public SpecialModiSlot itemMain;
	public List<SpecialModiSlot> listMaterialItem;

	public void InitItem(RectTransform rtBoard)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}

	public void InitItem(UnitData data, RectTransform rtBoard, object objSelect = null)
	{
		throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
	}
}
