using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero-upgrade card.
/// </summary>
public class ScrollItemHeroUpgrade : MonoBehaviour
{
	[HideInInspector] public HeroUpgradeKey eKey;
	[HideInInspector] public bool isClick;

	public Button btnCard;

	// Shows the card of the hero upgrade.
	public void InitHeroUpgradeCard(HeroUpgradeKey eKey, RectTransform rtBoard, RectTransform rtBoard2 = null, int nCount = 1, bool bClick = true)
	{
		this.eKey = eKey;
		isClick = false;
		gameObject.SetActive(true);
		btnCard.GetComponent<Text>().text = BData.GetStrings(BData.GetHeroUpgradeData(eKey).strName);
		btnCard.interactable = bClick;
	}

	// Picking the card offers to confirm it.
	public void OnClick()
	{
		if (!btnCard.interactable)
			return;
		isClick = true;
		pageDefence.obj.SetSelectHeroUpgrade(this);
	}
}
