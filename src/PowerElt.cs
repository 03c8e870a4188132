using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of a demon lord's power: its name and mana cost; it can be used while the mana lasts.
/// </summary>
public class PowerElt : MonoBehaviour
{
	public Button btnPower;
	public GameObject goAuto;
	public GameObject goHighlight;
	[HideInInspector] public PowerKey eID;

	bool bView;

	public void SetPower(PowerKey eKey, bool bShow)
	{
		eID = eKey;
		bView = false;
		gameObject.SetActive(bShow);
		RefreshManaCost();
	}

	public void SetAuto(bool bAuto)
	{
		goAuto.SetActive(bAuto);
	}

	public void SetHighlight(bool bHighlight)
	{
		goHighlight.SetActive(bHighlight);
	}

	public void RefreshManaCost()
	{
		int nCost = GC.GetPowerCost(eID);
		btnPower.GetComponent<Text>().text = BData.GetStrings(BData.GetPower(eID).strName) + " " + nCost;
		btnPower.interactable = !bView && GC.fMana >= nCost;
	}

	// Only shown, as on the battle information.
	public void InitView(PowerKey eKey)
	{
		eID = eKey;
		bView = true;
		gameObject.SetActive(true);
		RefreshManaCost();
	}

	public void OnClick()
	{
		if (btnPower.interactable)
			pageDefence.obj.OnReadyPower(eID);
	}
}
