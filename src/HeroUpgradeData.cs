namespace CC
{
	/// <summary>
	/// A hero upgrade.
	/// </summary>
	public class HeroUpgradeData
	{
		public BuffKey eBuffkey;
		public float fValue;
		public HeroUpgradeCmd eCmd;
		public string strName;
	}
}
