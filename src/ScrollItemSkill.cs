using System;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skill slot of the skill change.
/// </summary>
public class ScrollItemSkill : MonoBehaviour
{
	[HideInInspector] public int nIdx;

	public void InitItem(SkillKey eKey, int nSlot, bool bStartSkill, bool bChanged)
	{
		throw new NotImplementedException("Monster screens: list, compose, demon-lord compose, equipment, skill change, level-up, hero upgrade");
	}

	public void AllButtonOff()
	{
		throw new NotImplementedException("Monster screens: list, compose, demon-lord compose, equipment, skill change, level-up, hero upgrade");
	}

	public void SetChange(SkillKey eNew)
	{
		throw new NotImplementedException("Monster screens: list, compose, demon-lord compose, equipment, skill change, level-up, hero upgrade");
	}

	public void Changing()
	{
		throw new NotImplementedException("Monster screens: list, compose, demon-lord compose, equipment, skill change, level-up, hero upgrade");
	}
}
