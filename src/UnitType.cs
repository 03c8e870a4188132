/*
 * Kinds of unit; UnitData.isHero and isMonster sort them into sides.
 */
namespace CC
{
	public enum UnitType
	{
		eHero,
		eHeroSpecial,
		eMonster,
		eMonGirl,
		eHeroFallen,
		eMawang,
	}
}
