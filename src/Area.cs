using System;
using UnityEngine;

/// <summary>
/// A tile of the dungeon screen; the room built on it is its Room.
/// </summary>
public class Area : MonoBehaviour
{
	public long uAreaUID;
	public bool isAdjacentAlter;
	// The room of the map prefab, before InitArea hands it on.
	public Room scTempRoom;
	public SpriteRenderer srAreaFrame;
	public SpriteRenderer srBuildChk;
	public GameObject goBuildChk;
	[HideInInspector] public Room scRoom;

	// The size of an area on the dungeon screen; neighbours share the doors on their common side.
	public static readonly Vector2 vSize = new Vector2(400f, 300f);

	/// <summary>
	/// Takes the area of that uID and tells the page its centre and its four doors.
	/// </summary>
	public void InitArea(long uID)
	{
		uAreaUID = uID;
		Vector2 vCenter = transform.position;
		pageDefence.obj.AddAreaCenter(vCenter, this);
		pageDefence.obj.AddAreaInout(uID, vCenter + new Vector2(vSize.x * 0.5f, 0f));
		pageDefence.obj.AddAreaInout(uID, vCenter - new Vector2(vSize.x * 0.5f, 0f));
		pageDefence.obj.AddAreaInout(uID, vCenter + new Vector2(0f, vSize.y * 0.5f));
		pageDefence.obj.AddAreaInout(uID, vCenter - new Vector2(0f, vSize.y * 0.5f));
	}

	public void RefreshBuilChk(bool bShow)
	{
		goBuildChk.SetActive(bShow);
	}

	public void OnAutoMonsterBatch()
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}
}
