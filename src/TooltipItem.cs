using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// The box that describes a buff.
/// </summary>
public class TooltipItem : MonoBehaviour
{
	public Text txtTitle;
	public Text txtDesc;

	public void InitTooltipItem(string strTitle, string strDesc)
	{
		txtTitle.text = strTitle;
		txtDesc.text = strDesc;
		gameObject.SetActive(true);
	}
}
