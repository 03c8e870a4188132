/*
 * World keys; WorldData.sprite loads "World/" plus the key's name.
 */
namespace CC
{
	public enum WorldKey
	{
		eNone,
		eAllShrineSeal,
		eDoubleBattleGold,
		eLittleBattleHero,
		eManyBattleHero,
		eNormal,
		eTwinsEgg,
		eZeroBattleEgg,
		eZeroBattleGold,
		eZeroBattleRoom,
	}
}
