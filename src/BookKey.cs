/*
 * Names each book; BookData.icon loads the sprite of the same name.
 */
namespace CC
{
	public enum BookKey
	{
		eNone,
		eArtOfWar,
		eDeadManCity,
		eDistriRevolution,
		eDungeonDefence1,
		eGuiltyFeeling,
		eHatredRevenge1,
		eHatredRevenge2,
		eMWImperial1,
		eMurderWeapon,
		eRageKing,
		eSurvivalTraining1,
	}
}
