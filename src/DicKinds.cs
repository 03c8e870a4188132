/*
 * Entry kinds; DicItem.OnClick uses these to choose the detail popup.
 */
namespace CC
{
	public enum DicKinds
	{
		eNone,
		eEquipment,
		eFallenHero,
		eHero,
		eMonster,
		eRelic,
		eRoom,
		eWorld,
	}
}
