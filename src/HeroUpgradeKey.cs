namespace CC
{
	public enum HeroUpgradeKey
	{
		None,
		eHUReduceMWHP,
	}
}
