using System;

namespace CC
{
	/// <summary>
	/// A hero-upgrade card the heroes hold.
	/// </summary>
	[Serializable]
	public class PlayerHeroUpgradeData
	{
		public HeroUpgradeKey eKey;
	}
}
