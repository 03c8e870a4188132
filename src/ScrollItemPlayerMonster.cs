using System;
using CC;
using UnityEngine;

/// <summary>
/// A monster of the list of monsters to place.
/// </summary>
public class ScrollItemPlayerMonster : MonoBehaviour
{
	[HideInInspector] public PlayerMonsterData data;
	[HideInInspector] public bool isClick;

	public void InitItem(PlayerMonsterData dataMonster, int nIdx)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void SetBattleDisposition(bool bPlaced)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}
}
