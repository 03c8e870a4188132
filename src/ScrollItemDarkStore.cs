using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An offer of the dark dealer: a monster or a prisoner and its price in soul. A click picks it, a
/// second click lets it go.
/// </summary>
public class ScrollItemDarkStore : MonoBehaviour
{
	[HideInInspector] public PlayerMonsterData dataMonster;
	[HideInInspector] public PlayerPrisonerData dataPrisoner;
	[HideInInspector] public bool isClick;

	public void InitStoreItem(CardCmd eCmd, PlayerMonsterData data, int nPrice)
	{
		dataMonster = data;
		dataPrisoner = null;
		Show(BData.GetUnit(data.sID).strName + " Lv" + data.nLevel, nPrice);
	}

	public void InitStoreItem(CardCmd eCmd, PlayerPrisonerData data, int nPrice)
	{
		dataMonster = null;
		dataPrisoner = data;
		Show(BData.GetUnit(data.sID).strName, nPrice);
	}

	void Show(string strName, int nPrice)
	{
		isClick = false;
		GetComponent<Text>().text = BData.GetStrings(strName) + "\n" + nPrice;
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		isClick = !isClick;
		pageDefence.obj.SelectDarkDealerItem(this, !isClick);
	}

	public void OnUnClick()
	{
		isClick = false;
	}
}
