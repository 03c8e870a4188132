using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The torture of a prisoner: its start, which sets it going, and its end, with the prisoner's mental left.
/// </summary>
public class PopupTorture : UIPage
{
	public Text txtDesc;

	PlayerTortureData data;
	bool bEnd;

	public void InitStart(PlayerTortureData data)
	{
		this.data = data;
		bEnd = false;
		GC.StartTorture(data);
		txtDesc.text = BData.GetStrings(BData.GetUnit(GC.GetPlayerPrisoner(data.uPrisonerID).sID).strName) + " D-" + (data.nEndDay - GC.nDay);
	}

	public void InitEnd(PlayerTortureData data)
	{
		this.data = data;
		bEnd = true;
		PlayerPrisonerData dataPrisoner = GC.GetPlayerPrisoner(data.uPrisonerID);
		txtDesc.text = BData.GetStrings(BData.GetUnit(dataPrisoner.sID).strName) + " " + dataPrisoner.nMental + "/" + dataPrisoner.nMaxMental;
	}

	// The end is seen once; after the start the day goes on.
	public void OnClose()
	{
		UIMgr.RemovePopup(this);
		if (bEnd)
			GC.dictCompleteTorture.Remove(data.uPrisonerID);
		else
			pageDefence.obj.NextScene(true);
	}
}
