/*
 * What an item log or waiting message tells of; AddRelic logs eRelic, CreateNewPlayerRoom eRoom.
 */
namespace CC
{
	public enum ItemType
	{
		eNone,
		eBattleReward,
		eBook,
		eEgg,
		eEquipment,
		eGold,
		eHero,
		eMW,
		ePlayerMonster,
		ePlayerPrisoner,
		ePrisoner,
		eRareRelics,
		eRelic,
		eRelicOne,
		eRoom,
		eSoul,
		eStoreItem,
		eUID,
		eUnit,
	}
}
