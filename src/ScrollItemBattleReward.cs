/*
 * Lists a won battle's reward and, on click, takes it: removes it from GC.listBattleReward, hides
 * itself, then adds gold or soul, selects a relic, or queues a three-card selector command and
 * opens the selector on the defence page.
 */
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reward of a won battle: gold, soul, a relic, or a choice of cards. A click takes it.
/// </summary>
public class ScrollItemBattleReward : MonoBehaviour
{
	ItemType eType;
	object objValue;

	public void InitItem(ItemType eType, object objValue)
	{
		this.eType = eType;
		this.objValue = objValue;
		// A null value shows the name alone; otherwise a space and the value follow it.
		GetComponent<Text>().text = BData.GetStrings(eType.ToString()) + (objValue != null ? " " + objValue : "");
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		pageDefence page = pageDefence.obj;
		GC.listBattleReward.Remove(eType);
		gameObject.SetActive(false);
		switch (eType)
		{
			case ItemType.eGold:
				page.AddGold((int)objValue);
				break;
			case ItemType.eSoul:
				page.AddSoul((int)objValue);
				break;
			case ItemType.eRelicOne:
				page.SelectBattleRewardRelic((RelicKey)objValue);
				break;
			case ItemType.eRareRelics:
				GC.listCardSelector.Add(CardCmd.eRareRelic + ",3");
				page.SettingUI(UIActionType.eCardSelector, true);
				break;
			case ItemType.eBattleReward:
				GC.listCardSelector.Add(CardCmd.eBattleReward + ",3");
				page.SettingUI(UIActionType.eCardSelector, true);
				break;
		}
	}
}
