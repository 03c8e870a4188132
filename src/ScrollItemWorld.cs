using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A world of the encyclopedia: a known one shows its name and, clicked, its description.
/// </summary>
public class ScrollItemWorld : MonoBehaviour
{
	[HideInInspector] public WorldKey eKey;
	[HideInInspector] public bool isViewable;

	public void Init(WorldKey eWorld, bool bLocked)
	{
		eKey = eWorld;
		isViewable = !bLocked;
		GetComponent<Text>().text = bLocked ? "?" : BData.GetStrings(BData.GetWorld(eWorld).strName);
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		PopupDic.obj.OnClickWorld(this);
	}
}
