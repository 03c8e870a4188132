using System.Linq;
using CC;
using UnityEngine;

/// <summary>
/// The title: a tap continues the saved run, or starts a new one, in the defence scene.
/// </summary>
public class pageTitle : UIMgr
{
	bool bChange;

	protected override void Update()
	{
		base.Update();

		// A page open over the title takes the tap.
		if (Input.GetMouseButtonUp(0) && !bChange && focused == this)
		{
			bChange = true;
			if (!GC.current.bActive)
			{
				short sMawang = BData.dictUnit.Values.First(data => data.eUnitType == UnitType.eMawang).sID;
				GC.Rebirth(GC.GetNewPlayerMonsterData(sMawang), 0f, GC.nDifficult, null);
				GC.bNewGame = true;
				GC.eDungeonUIType = UIActionType.eStartOption;
			}
			ChangeScene("2_Defence", 1f, 1f, Color.black);
		}
	}

	// The lobby's buttons: the saved run's monsters with the demon lord, and its prisoners.
	public void OnClickMonsterList()
	{
		((PopupCardList)AddPage("PopupCardList")).Init(GC.GetPlayerMonsterList(), true);
	}

	public void OnClickPrisonerList()
	{
		((PopupCardList)AddPage("PopupCardList")).Init(GC.GetPlayerPrisonerList());
	}
}
