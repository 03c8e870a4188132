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
}
