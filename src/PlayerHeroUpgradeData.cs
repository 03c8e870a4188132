using System;

namespace CC
{
	[Serializable]
	public class PlayerHeroUpgradeData
	{
	}
}
