using System;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The action tree: the next rows of task cards from the current point; a card one row up and at
/// most one column aside can be picked, and the confirm button takes it.
/// </summary>
public class ActionTreeCanvas : MonoBehaviour
{
	// The rows of the tree shown above the current point.
	const int nShowRows = 4;

	public RectTransform actionTreertTransform;
	public List<ActionCard> listCard;
	public Button btnConfirm;

	TaskKey eSelectKey;
	int nSelectX;
	int nSelectY;

	ActionCard nextCard
	{
		get
		{
			ActionCard card = listCard.Find(item => !item.gameObject.activeSelf);
			if (card == null)
			{
				card = Instantiate(listCard[0]);
				card.transform.SetParent(listCard[0].transform.parent, false);
				listCard.Add(card);
			}
			return card;
		}
	}

	public void InitActionTree(bool bRefresh)
	{
		gameObject.SetActive(true);
		btnConfirm.gameObject.SetActive(false);
		foreach (ActionCard card in listCard)
			card.gameObject.SetActive(false);

		int nNowX = GC.nNowTaskTreeX;
		int nNowY = GC.nNowTaskTreeY;
		for (int y = nNowY + 1; y <= nNowY + nShowRows && y < GC.current.eTaskTree.GetLength(1); y++)
		{
			for (int x = 0; x < GC.current.eTaskTree.GetLength(0); x++)
			{
				TaskKey eKey = GC.GetTaskCard(x, y);
				if (eKey == TaskKey.None || eKey == TaskKey.eNone)
					continue;
				bool bOffered = y == nNowY + 1 && Math.Abs(x - nNowX) <= 1;
				ActionCard card = nextCard;
				card.gameObject.name = "Card" + x + "_" + y;
				card.InitActionCard(CardCmd.eActionSelect, BData.GetAction(eKey), x, y, x - nNowX, 1, bOffered);
			}
		}
	}

	// A card is picked: the others can't be, until the tree is built again.
	public void SelectActionCard()
	{
		foreach (ActionCard card in listCard)
			card.btnCard.interactable = false;
	}

	public void moveCards(TaskKey eKey, int nX, int nY, int nLoc, ActionCard card)
	{
		eSelectKey = eKey;
		nSelectX = nX;
		nSelectY = nY;
		card.transform.position = actionTreertTransform.position;
		btnConfirm.gameObject.SetActive(true);
	}

	public void OnClickConfirm()
	{
		if (!btnConfirm.gameObject.activeSelf)
			return;
		btnConfirm.gameObject.SetActive(false);
		pageDefence.obj.SelectActionCard(eSelectKey, nSelectX, nSelectY);
	}
}
