using UnityEngine;

/// <summary>
/// The page that takes the cloud copy of the run: when its terms allow, the copy becomes the run
/// and is saved, and the title continues it; else the terms' message shows and the device's run stays.
/// </summary>
public class PopupCloudData : UIPage
{
	public enum State
	{
		eCloudLoadReady,
	}

	public static PopupCloudData obj;

	protected override void Awake()
	{
		base.Awake();
		obj = this;
	}

	void OnDestroy()
	{
		if (obj == this)
			obj = null;
	}

	public void SetState(State eState)
	{
		UIMgr.RemovePopup(this);
		if (!GC.CheckCloudLoadTerms())
			return;
		GC.current = SaveManager.cloudData;
		SaveManager.CheckCurrentSaveData();
		SaveManager.PlayerDataSave();
		UIMgr.focused.ChangeScene("1_Title", 1f, 1f, Color.black);
	}
}
