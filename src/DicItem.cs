/*
 * A list entry that shows a unit, room, equipment or relic under the text BData.GetStrings gives
 * for its name. An Init method stores the record and its kind, then shows the entry through Show.
 * OnClick passes the entry to the defence page's free pick when it was not set up for the
 * encyclopedia. Otherwise it opens the matching detail in PopupDic.
 */
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An entry of the encyclopedia or of the free pick: a click opens its detail there.
/// </summary>
public class DicItem : MonoBehaviour
{
	/// <summary>
	/// Chooses which stored record OnClick hands on. An Init call fills only its own field, so on a
	/// reused item the other fields keep earlier records.
	/// </summary>
	[HideInInspector] public DicKinds DicKind;
	[HideInInspector] public UnitData unitData;
	[HideInInspector] public RoomData roomData;
	[HideInInspector] public EquipmentData equipmentData;
	[HideInInspector] public RelicData relicData;

	// In the encyclopedia, else in the free pick.
	bool bDic;

	/// <summary>
	/// Works the same as InitHero; both store the record in unitData.
	/// </summary>
	public void InitMonster(DicKinds eKind, UnitData data, bool bDic = false)
	{
		unitData = data;
		Show(eKind, data.strName, bDic);
	}

	public void InitHero(DicKinds eKind, UnitData data, bool bDic = false)
	{
		unitData = data;
		Show(eKind, data.strName, bDic);
	}

	public void InitEquipment(DicKinds eKind, EquipmentData data, bool bDic = false)
	{
		equipmentData = data;
		Show(eKind, data.strName, bDic);
	}

	public void InitRelic(DicKinds eKind, RelicData data, bool bDic = false)
	{
		relicData = data;
		Show(eKind, data.strName, bDic);
	}

	public void InitRoom(DicKinds eKind, RoomData data, bool bDic = false)
	{
		roomData = data;
		Show(eKind, data.strName, bDic);
	}

	void Show(DicKinds eKind, string strName, bool bDic)
	{
		DicKind = eKind;
		this.bDic = bDic;
		// Needs a Text component on this same object.
		GetComponent<Text>().text = BData.GetStrings(strName);
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		if (!bDic)
		{
			// Passes the whole item, so the free pick can read both its kind and its record.
			pageDefence.obj.OnFreeSelectItemDetail(this);
			return;
		}
		switch (DicKind)
		{
			case DicKinds.eRelic: PopupDic.obj.ShowRelicDetail(relicData); break;
			case DicKinds.eRoom: PopupDic.obj.ShowRoomDetail(roomData); break;
			case DicKinds.eEquipment: PopupDic.obj.ShowEquipmentDetail(equipmentData); break;
			// Every kind without its own case, such as eHero, eMonster or eFallenHero, opens the
			// unit detail.
			default: PopupDic.obj.ShowUnitDetail(unitData); break;
		}
	}
}
