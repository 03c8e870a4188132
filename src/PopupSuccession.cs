using System.Linq;
using UnityEngine.UI;

/// <summary>
/// The monsters and rooms kept from the last run: confirming carries them into this one.
/// </summary>
public class PopupSuccession : UIPage
{
	public Text txtDesc;

	protected override void Start()
	{
		base.Start();
		txtDesc.text = string.Join("\n", GC.listSuccMonster.Select(data => BData.GetStrings(BData.GetUnit(data.sID).strName))
			.Concat(GC.listSuccRoom.Select(data => BData.GetStrings(BData.GetRoom(data.eRoomID).strName))));
	}

	// They join the run; the rooms go to the building list at once, the monsters leave the list when placed.
	public void OnConfirm()
	{
		UIMgr.RemovePopup(this);
		pageDefence.obj.Succession();
		GC.listSuccRoom.Clear();
	}
}
