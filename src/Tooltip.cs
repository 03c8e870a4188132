using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tooltip panel: one, made from its prefab the first time, shown over the screen that asks.
/// </summary>
public class Tooltip : MonoBehaviour
{
	public Text txtTitle;
	public Text txtDesc;

	static Tooltip obj;

	public static void Show(string strTitle, string strDesc, RectTransform rtParent)
	{
		if (obj == null)
			obj = Instantiate(ResourceMgr.GetEtcPrefab("Tooltip")).GetComponent<Tooltip>();
		obj.transform.SetParent(rtParent, false);
		obj.txtTitle.text = strTitle;
		obj.txtDesc.text = strDesc;
		obj.gameObject.SetActive(true);
	}
}
