using System;
using CC;
using UnityEngine;

/// <summary>
/// An entry of the encyclopedia or of the free pick.
/// </summary>
public class DicItem : MonoBehaviour
{
	[HideInInspector] public DicKinds DicKind;
	[HideInInspector] public UnitData unitData;
	[HideInInspector] public RoomData roomData;
	[HideInInspector] public EquipmentData equipmentData;

	public void InitMonster(DicKinds eKind, UnitData data, bool bDic = false)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}

	public void InitHero(DicKinds eKind, UnitData data, bool bDic = false)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}

	public void InitEquipment(DicKinds eKind, EquipmentData data, bool bDic = false)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}

	public void InitRelic(DicKinds eKind, RelicData data, bool bDic = false)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}

	public void InitRoom(DicKinds eKind, RoomData data, bool bDic = false)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}
}
