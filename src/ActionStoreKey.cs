/*
 * Keys of the dealers' store items, by which BData.dictActionStore is keyed.
 */
namespace CC
{
	public enum ActionStoreKey
	{
		eNone,
		eBuildPack,
		eEgg,
		eEquipChange,
		eEquipPack,
		eEquipRemove,
		eGachaOneTeam,
		eMWCompose,
		eMonCompose,
		eMonLvUp,
		eMonModi,
		eMonSale,
		eRoomLvUp,
		eRoomModi,
	}
}
