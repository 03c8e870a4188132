using System.Collections.Generic;
using CC;
using UnityEngine;

/// <summary>
/// A slot of a special modification recipe.
/// </summary>
public class SpecialModiSlot : MonoBehaviour
{
	[HideInInspector] public long uSelectID;
	[HideInInspector] public short sUnitID;
	[HideInInspector] public RoomKey eRoomKey;
	[HideInInspector] public string strRoomKey;

	// The i-th slot of a recipe, emptied and shown: a copy of the first where the scene holds fewer.
	public static SpecialModiSlot Get(List<SpecialModiSlot> list, int i)
	{
		if (i == list.Count)
		{
			GameObject go = Instantiate(list[0].gameObject);
			go.transform.SetParent(list[0].transform.parent, false);
			list.Add(go.GetComponent<SpecialModiSlot>());
		}
		list[i].uSelectID = 0;
		list[i].gameObject.SetActive(true);
		return list[i];
	}
}
