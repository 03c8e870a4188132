using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial panel of a popup: the text of its kind ("ui_tutorial_" and the kind's name in lower case).
/// </summary>
public class TutorialControl : MonoBehaviour
{
	public Text txtTutorial;

	public void ShowTutorial(TutorialKinds eKind)
	{
		txtTutorial.text = BData.GetStrings("ui_tutorial_" + eKind.ToString().Substring(1).ToLower());
		gameObject.SetActive(true);
	}

	public void CloseTutorial()
	{
		gameObject.SetActive(false);
	}
}
