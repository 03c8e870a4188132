using System;
using CC;
using UnityEngine;

/// <summary>
/// The paged tutorial.
/// </summary>
public class TutorialControl : MonoBehaviour
{
	public void ShowTutorial(TutorialKinds eKind)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}

	public void CloseTutorial()
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}
}
