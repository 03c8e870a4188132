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
	/// Shows the choice; without a text of its own it shows its commands. A term, "eGold" or "eSoul",
	/// asks the run to hold at least its value, or the choice can't be taken.
	/// </summary>
	public void InitDist(string strDist, string[] arrCmd, EventKey[] arrSubDist, string[] arrCmdTerms = null, int[] arrCmdTermsValue = null)
	{
		gameObject.SetActive(true);
		this.arrCmd = arrCmd;
		this.arrSubDist = arrSubDist;
		goItem.GetComponent<Text>().text = strDist != string.Empty ? strDist : string.Join(", ", arrCmd);
		goItem.SetActive(true);
		btnDist.enabled = true;
		btnDist.interactable = true;
		for (int i = 0; arrCmdTerms != null && i < arrCmdTerms.Length; i++)
			if (TermValue(arrCmdTerms[i]) < arrCmdTermsValue[i])
				btnDist.interactable = false;
	}

	static long TermValue(string strTerm)
	{
		switch (strTerm)
		{
			case "eGold": return GC.nGold;
			case "eSoul": return GC.uSoul;
			default: throw new ArgumentException("No such event term: " + strTerm);
		}
	}

	// The preview of what the choice gives.
	public void OnClickReward()
	{
		pageDefence.obj.InitEventRewardDetail(arrCmd);
	}

	public void OnClick()
	{
		if (btnDist.enabled && btnDist.interactable)
			pageDefence.obj.OnSelectEventDist(arrSubDist, arrCmd);
	}
}
