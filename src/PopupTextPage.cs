using UnityEngine.UI;

/// <summary>
/// A page opened by name (UIMgr.AddPage) to show the run's data as text, closed by its OnClose.
/// </summary>
public abstract class PopupTextPage : UIPage
{
	public Text txtDesc;

	// What the page shows, a line each.
	protected abstract string strDesc { get; }

	protected override void Start()
	{
		base.Start();
		Refresh();
	}

	public void Refresh()
	{
		txtDesc.text = strDesc;
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}
}
