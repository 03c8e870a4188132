/*
 * Shows one demon-lord buff as its name and stack count, with the pick image on only when that
 * buff is selected.
 */
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A buff of the demon lord.
/// </summary>
public class ScrollItemPlayerBuff : MonoBehaviour
{
	[HideInInspector] public BuffKey eKey;
	public Image imgPick;

	public void Refresh(BuffKey eBuff, long nStack, bool bSelected)
	{
		eKey = eBuff;
		GetComponent<Text>().text = BData.GetBuff(eBuff).strName + " " + nStack;
		imgPick.gameObject.SetActive(bSelected);
		gameObject.SetActive(true);
	}
}
