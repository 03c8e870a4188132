using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skill slot of the skill change: its buttons mark the skill to be rerolled or removed.
/// </summary>
public class ScrollItemSkill : MonoBehaviour
{
	[HideInInspector] public int nIdx;
	public Text txtSkill;
	public Button btnChange;
	public Button btnRemove;

	bool bChange;
	bool bRemove;

	public void InitItem(SkillKey eKey, int nSlot, bool bStartSkill, bool bChanged)
	{
		nIdx = nSlot;
		bChange = bRemove = false;
		txtSkill.text = BData.GetStrings(BData.GetSkill(eKey).strName) + (bChanged ? " (new)" : "");
		btnChange.interactable = true;
		// A skill the monster was born with stays.
		btnRemove.interactable = !bStartSkill;
		gameObject.SetActive(true);
	}

	public void AllButtonOff()
	{
		btnChange.interactable = btnRemove.interactable = false;
	}

	public void SetChange(SkillKey eNew)
	{
		txtSkill.text = BData.GetStrings(BData.GetSkill(eNew).strName);
	}

	// The slot shows it has just changed.
	public void Changing()
	{
		txtSkill.text += " (new)";
	}

	// A second click takes the mark back.
	public void OnClickChange()
	{
		if (!btnChange.interactable || bRemove)
			return;
		pageDefence.obj.SelectChnageSkill(this, bChange);
		bChange = !bChange;
	}

	public void OnClickRemove()
	{
		if (!btnRemove.interactable || bChange)
			return;
		pageDefence.obj.SelectRemoveSkill(this, bRemove);
		bRemove = !bRemove;
	}
}
