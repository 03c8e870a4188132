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

	public void InitArea(long uID)
	{
		throw new NotImplementedException("The title page, a new run, the dungeon screen, save and continue");
	}

	public void RefreshBuilChk(bool bShow)
	{
		throw new NotImplementedException("The title page, a new run, the dungeon screen, save and continue");
	}

	public void OnAutoMonsterBatch()
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}
}
