using System;
using CC;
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
		gameObject.name = "Area" + GC.GetPlayerAreaData(uID).nGridX + "_" + GC.GetPlayerAreaData(uID).nGridY;
		pageDefence.obj.AddAreaCenter(transform.position, this);
		foreach (Vector2 vDoor in arrDoor)
			pageDefence.obj.AddAreaInout(uID, vDoor);
	}

	// The middle of each side; two neighbours compute the same point for the side they share.
	public Vector2[] arrDoor
	{
		get
		{
			Vector2 vCenter = transform.position;
			return new[] { vCenter + new Vector2(vSize.x * 0.5f, 0f), vCenter - new Vector2(vSize.x * 0.5f, 0f),
				vCenter + new Vector2(0f, vSize.y * 0.5f), vCenter - new Vector2(0f, vSize.y * 0.5f) };
		}
	}

	public void RefreshBuilChk(bool bShow)
	{
		goBuildChk.SetActive(bShow);
	}

	/// <summary>
	/// Places the chosen monster of those not placed yet in the area's room, while it has a free slot.
	/// </summary>
	public void OnAutoMonsterBatch()
	{
		pageDefence page = pageDefence.obj;
		int nPos = Math.Max(page.nSelectBatchMonsterPos, 0);
		if (scRoom == null || !scRoom.isPossibleBatch || nPos >= page.listNonLocPlayerMon.Count
			|| GC.GetBatchMonsterByArea(uAreaUID).Count >= scRoom.nMaxBatchMonster)
			return;
		page.listNonLocPlayerMon[nPos].uBattleArea = uAreaUID;
		page.listNonLocPlayerMon.RemoveAt(nPos);
	}

	/// <summary>
	/// A click on the area: on the building screen it takes the room card, on the placing screen the monster;
	/// on the room screens it picks the room to exchange, to upgrade, or as a material.
	/// </summary>
	public void OnClick()
	{
		pageDefence page = pageDefence.obj;
		switch (GC.eDungeonUIType)
		{
			case UIActionType.eDungeonSet:
				// The demon lord's dark road takes no other room, as everywhere rooms are changed.
				if (GC.GetPlayerAreaData(uAreaUID).eRoomID != RoomKey.eDarkRoad)
					page.SetBuildArea(uAreaUID);
				break;
			case UIActionType.eMonsterSet:
				OnAutoMonsterBatch();
				page.RefreshBatchMonster();
				page.RefreshBatchMonsterListSort(false);
				break;
			case UIActionType.eRoomExchange:
				page.SelectExchangeRoom(uAreaUID);
				break;
			case UIActionType.eRoomUpgrade:
				page.SelectRoomUpgrade(uAreaUID);
				break;
			case UIActionType.eRoomSpecialModi:
				if (scRoom != null)
					page.SelectSpecialModiMaterial(uAreaUID);
				break;
		}
	}
}
