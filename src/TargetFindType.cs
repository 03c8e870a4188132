/*
 * The ways a skill finds its target; SkillData.eTarget holds one, with eNone first.
 */
namespace CC
{
	public enum TargetFindType
	{
		eNone,
		eAllAllies,
		eAllEnemies,
		eAlly,
		eAttacker,
		eBattleHero,
		eDungeonAllies,
		eDungeonEnemies,
		eDungeonTrap,
		eEnemy,
		eLastDeal,
		eMawang,
		eNearAllies,
		eNearEnemies,
		eNearTrap,
		eSelf,
		eSideEnemies,
	}
}
