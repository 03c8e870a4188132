/*
 * What a hero-upgrade card does; GC.RefreshHeroUpgrade groups held cards by it.
 */
namespace CC
{
	public enum HeroUpgradeCmd
	{
		eUpgHeroBuffByDay,
		eUpgHeroBuffByHP,
		eUpgHeroGiveBuff,
		eUpgHeroImmune,
		eUpgHeroStatus,
		eUpgMonBuffByHP,
		eUpgMonGiveBuff,
	}
}
