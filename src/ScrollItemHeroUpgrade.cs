using System;
using CC;
using UnityEngine;

/// <summary>
/// A hero-upgrade card.
/// </summary>
public class ScrollItemHeroUpgrade : MonoBehaviour
{
	[HideInInspector] public HeroUpgradeKey eKey;
	[HideInInspector] public bool isClick;

	public void InitHeroUpgradeCard(HeroUpgradeKey eKey, RectTransform rtBoard, RectTransform rtBoard2 = null, int nCount = 1, bool bClick = true)
	{
		throw new NotImplementedException("Monster screens: list, compose, demon-lord compose, equipment, skill change, level-up, hero upgrade");
	}
}
