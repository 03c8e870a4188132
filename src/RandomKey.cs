/*
 * Sixteen keys with implicit values 0 to 15 in declared order, so inserting a member renumbers
 * those after it.
 */
namespace CC
{
	public enum RandomKey
	{
		eActionStoreBuildPack,
		eActionStoreEgg,
		eActionStoreEquip,
		eBattleReward,
		eBattleRewardRelicOne,
		eChangeSkill,
		eComposeUnit,
		eDecadence,
		eEventGetRandomRelic,
		eGeneralBattleGoddess,
		eHeroUpgrade,
		eMonComposeSkill,
		eSetActionCard,
		eSpecialBattleGoddess,
		eTreasure,
		eWorld,
	}
}
