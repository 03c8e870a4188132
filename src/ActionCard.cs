using System;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A task card of the action tree or an action of a dealer.
/// </summary>
public class ActionCard : MonoBehaviour
{
	public Button btnCard;

	CardCmd eCmd;
	ActionData data;
	int nX;
	int nY;
	int nLoc;

	/// <summary>
	/// Shows the task; a tree card at nX, nY can be picked while bActive.
	/// </summary>
	public void InitActionCard(CardCmd eCmd, ActionData data, int nX, int nY, int nLoc, int nCnt, bool bActive = true)
	{
		this.eCmd = eCmd;
		this.data = data;
		this.nX = nX;
		this.nY = nY;
		this.nLoc = nLoc;
		btnCard.GetComponent<Text>().text = BData.GetStrings(data.strName);
		btnCard.interactable = bActive;
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		if (!btnCard.interactable)
			return;
		if (eCmd != CardCmd.eActionSelect)
			throw new NotImplementedException("Dealers, stores, the dark dealer, sales, special modification, room exchange and upgrade, torture, succession");
		pageDefence.obj.selectActionTree(data.eKey, nX, nY, nLoc);
	}
}
