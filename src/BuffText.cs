using System.Collections;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A floating text of a buff gained or lost.
/// </summary>
public class BuffText : MonoBehaviour
{
	public void SetBuffText(BuffKey eKey, bool bGain, int nTotal, Vector3 vPos)
	{
		Text txt = GetComponent<Text>();
		txt.text = BData.GetBuff(eKey).strName + (bGain ? " + " : " - ") + nTotal;
		txt.color = bGain ? Color.white : Color.gray;
		transform.position = vPos;
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(WaitAndHide());
	}

	// Shown a second, then back to the pool.
	IEnumerator WaitAndHide()
	{
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}
