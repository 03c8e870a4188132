using System;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A choice of an event or of the start options.
/// </summary>
public class EventDistItem : MonoBehaviour
{
	public GameObject goItem;
	public Button btnDist;

	public void InitDist(string strDist, string[] arrCmd, EventKey[] arrSubDist, string[] arrCmdTerms = null, int[] arrCmdTermsValue = null)
	{
		throw new NotImplementedException("Events and start options");
	}
}
