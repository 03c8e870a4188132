using System;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A choice of an event or of the start options: its text, the commands it runs and the events it leads to.
/// </summary>
public class EventDistItem : MonoBehaviour
{
	public GameObject goItem;
	public Button btnDist;

	string[] arrCmd;
	EventKey[] arrSubDist;

	// An item is free while its goItem is hidden.
	void Awake()
	{
		goItem.SetActive(false);
	}

	/// <summary>
	/// Shows the choice; without a text of its own it shows its commands.
	/// </summary>
	public void InitDist(string strDist, string[] arrCmd, EventKey[] arrSubDist, string[] arrCmdTerms = null, int[] arrCmdTermsValue = null)
	{
		if (arrCmdTerms != null && arrCmdTerms.Length > 0)
			throw new NotImplementedException("Events and start options");
		gameObject.SetActive(true);
		this.arrCmd = arrCmd;
		this.arrSubDist = arrSubDist;
		goItem.GetComponent<Text>().text = strDist != string.Empty ? strDist : string.Join(", ", arrCmd);
		goItem.SetActive(true);
		btnDist.enabled = true;
		btnDist.interactable = true;
	}

	public void OnClick()
	{
		if (btnDist.enabled && btnDist.interactable)
			pageDefence.obj.OnSelectEventDist(arrSubDist, arrCmd);
	}
}
