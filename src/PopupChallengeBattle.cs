using System;
using CC;
using UnityEngine;

/// <summary>
/// The challenge battle's details.
/// </summary>
public class PopupChallengeBattle : UIPage
{
	public void InitViewChallenge(ChallengeBattleKey eKey, int nDiff)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}
}
