using UnityEngine.UI;

/// <summary>
/// The options: the sound's mute and volumes, kept with the other options.
/// </summary>
public class PopupMenu : UIPage
{
	public Text txtSound;

	protected override void Start()
	{
		base.Start();
		Refresh();
	}

	void Refresh()
	{
		txtSound.text = (GC.option.bMute ? "Mute" : "Sound") + " " + GC.option.fBgmVolume.ToString("P0") + " " + GC.option.fEffectVolume.ToString("P0");
	}

	public void OnClickMute()
	{
		GC.option.bMute = !GC.option.bMute;
		Save();
	}

	public void SetBgmVolume(float fVolume)
	{
		GC.option.fBgmVolume = fVolume;
		Save();
	}

	public void SetEffectVolume(float fVolume)
	{
		GC.option.fEffectVolume = fVolume;
		Save();
	}

	// The sound takes the option at once, and it is kept.
	void Save()
	{
		if (pageDefence.obj != null)
			pageDefence.obj.SetOptionValue();
		SaveManager.OptionDataSave();
		Refresh();
	}

	public void OnClose()
	{
		UIMgr.RemoveTop();
	}
}
