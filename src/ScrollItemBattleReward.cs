using System;
using CC;
using UnityEngine;

/// <summary>
/// A reward of a won battle: gold, soul or a relic.
/// </summary>
public class ScrollItemBattleReward : MonoBehaviour
{
	public void InitItem(ItemType eType, object objValue)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}
}
