using System;
using CC;
using UnityEngine;

/// <summary>
/// A book of the book list.
/// </summary>
public class ScrollItemBook : MonoBehaviour
{
	public void Init(BookKey eKey)
	{
		throw new NotImplementedException("Popups, menus and the tutorial");
	}
}
