using System.Collections;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A floating text of damage or state over a unit.
/// </summary>
public class BattleText : MonoBehaviour
{
	public void SetUnitText(string strText, Vector3 vPos, Color cl, float fMoveX, float fMoveY)
	{
		Text txt = GetComponent<Text>();
		txt.text = strText;
		txt.color = cl;
		transform.position = vPos;
		gameObject.SetActive(true);
		StartCoroutine(Rise(new Vector2(fMoveX, fMoveY)));
	}

	// It drifts by vMove over a second, then hides for the pool to take it again.
	IEnumerator Rise(Vector2 vMove)
	{
		Vector2 vStart = transform.position;
		for (float fTime = 0f; fTime < 1f; fTime += Time.deltaTime)
		{
			transform.position = vStart + vMove * fTime;
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
