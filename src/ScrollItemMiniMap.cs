using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of the action tree's mini map.
/// </summary>
public class ScrollItemMiniMap : MonoBehaviour
{
	public Image imgIcon;
	public GameObject goCurrent;

	/// <summary>
	/// Shows the task of the cell, or an unknown one while it is hidden; a passed cell is dimmed.
	/// </summary>
	public void Init(TaskKey eKey, bool bHidden, bool bCurrent, bool bPassed)
	{
		gameObject.SetActive(true);
		imgIcon.sprite = ResourceMgr.GetEtcSprite(bHidden ? "mini_unknown" : "mini_" + eKey);
		imgIcon.color = bPassed ? Color.gray : Color.white;
		goCurrent.SetActive(bCurrent);
	}
}
