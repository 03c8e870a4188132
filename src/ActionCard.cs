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

	/// <summary>
	/// A tree card is picked for the day; a dark dealer's or a dungeon card's action opens its screen.
	/// </summary>
	public void OnClick()
	{
		if (!btnCard.interactable)
			return;
		pageDefence page = pageDefence.obj;
		switch (eCmd)
		{
			case CardCmd.eActionSelect:
				page.selectActionTree(data.eKey, nX, nY, nLoc);
				break;
			case CardCmd.eConsciousness:
			case CardCmd.eDecadence:
			case CardCmd.eSacrifice:
				page.SettingUI(UIActionType.eDarkDealerSub);
				page.InitDarkDealer(eCmd == CardCmd.eConsciousness ? CardCmd.eMonConsciousness : eCmd == CardCmd.eDecadence ? CardCmd.ePrisonerDeca : CardCmd.ePrisonerSacrifice);
				break;
			// The demon lord rests: 30 % of his HP back, and the no-rest quest is lost.
			case CardCmd.eRest:
				GC.HealMawangByRate(0.3f);
				GC.SetLog(LogKey.eNoRestDays, 0);
				GC.SetQuestFail(QuestType.eSurvivalNoRest);
				page.NextScene(true);
				break;
			case CardCmd.eRoomUpgrade:
				page.SettingUI(UIActionType.eRoomUpgrade);
				break;
			case CardCmd.eMonUpgrade:
				page.InitPlayerCardList(CardCmd.eMonUpgrade);
				break;
			case CardCmd.eReadBook:
				((PopupBook)UIMgr.AddPage("PopupBook")).Init(true);
				break;
			case CardCmd.eTorture:
				page.SettingUI(UIActionType.eTorture);
				break;
			case CardCmd.eRoomExchange:
				page.SettingUI(UIActionType.eRoomExchange);
				break;
		}
	}
}
