/*
 * Each name, with its first letter dropped and lowercased, forms TutorialControl's text key.
 */
namespace CC
{
	public enum TutorialKinds
	{
		eActionCard,
		eBattle,
		eBattleReward,
		eCorruptedHero,
		eDungeon,
		eDungeonSet,
		eMonsterSet,
		eMonsterSpeicalModi,
		eMonsterSpeicalModiList,
		eRoomSpecialModi,
		eRoomSpecialModiList,
	}
}
