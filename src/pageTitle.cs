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

		if (Input.GetMouseButtonUp(0) && !bChange)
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
}
