using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A book of the book list: a click opens its detail.
/// </summary>
public class ScrollItemBook : MonoBehaviour
{
	BookKey eKey;

	public void Init(BookKey eKey)
	{
		this.eKey = eKey;
		GetComponent<Text>().text = GC.GetBookName(eKey, false);
		gameObject.SetActive(true);
	}

	public void OnClick()
	{
		PopupBook.single.OpenDetail(eKey);
	}
}
