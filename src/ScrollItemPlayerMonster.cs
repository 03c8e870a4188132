using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A monster of the list of monsters to place.
/// </summary>
public class ScrollItemPlayerMonster : MonoBehaviour
{
	[HideInInspector] public PlayerMonsterData data;
	[HideInInspector] public bool isClick;

	public GameObject goPlaced;

	// Shows the monster of the list.
	public void InitItem(PlayerMonsterData dataMonster, int nIdx)
	{
		data = dataMonster;
		isClick = false;
		gameObject.SetActive(true);
		GetComponent<Text>().text = BData.GetStrings(BData.GetUnit(data.sID).strName) + " Lv" + data.nLevel;
	}

	// Marks the monster as the one being placed.
	public void SetBattleDisposition(bool bPlaced)
	{
		goPlaced.SetActive(bPlaced);
	}

	// Chooses the monster: a click on a room places it there.
	public void OnClick()
	{
		pageDefence.obj.nSelectBatchMonsterPos = pageDefence.obj.listNonLocPlayerMon.IndexOf(data);
		pageDefence.obj.SettingLeftCard(ItemType.eUnit, data);
		isClick = true;
	}
}
