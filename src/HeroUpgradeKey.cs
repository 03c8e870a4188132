/*
 * Hero-upgrade cards; a card can be held more than once, as GetHeroUpgradeCount counts.
 */
namespace CC
{
	public enum HeroUpgradeKey
	{
		None,
		eHUReduceMWHP,
		eHUImmuneFear,
		eHUGiveArmor,
		eHUBuffByHP,
	}
}
