using System.Collections;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A banner that tells of a boss or a power for a while.
/// </summary>
public class AlertBox : MonoBehaviour
{
	public Text txtTitle;
	public Text txtDesc;

	public void InitAlert(string strTitle, string strDesc, bool bBoss = false)
	{
		txtTitle.text = strTitle;
		txtDesc.text = strDesc;
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(WaitAndHide(bBoss ? 3f : 2f));
	}

	IEnumerator WaitAndHide(float fWait)
	{
		yield return new WaitForSeconds(fWait);
		gameObject.SetActive(false);
	}
}
