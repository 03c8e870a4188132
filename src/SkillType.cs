/*
 * The kinds a skill can be; SkillData.eType holds one.
 */
namespace CC
{
	public enum SkillType
	{
		eDamaged,
		eDmgNDeal,
		eDungeonDead,
		eDungeonVisit,
	}
}
