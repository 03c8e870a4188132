/*
 * A demon lord power's table row of plain fields; PowerElt gets it through BData.GetPower for the
 * button's name, but takes the cost from GC.GetPowerCost.
 */
namespace CC
{
	/// <summary>
	/// A power of the demon lord.
	/// </summary>
	public class PowerData
	{
		public PowerKey eID;
		public short sUserID;
		public TargetFindType eTarget;
		public string strName;
		public string strDesc;
		public string strEffect;
		public string strSound;
		public int nCost;
		public int nMinLevel;
		public float fValue01;
		public float fValue02;
		public float fValue03;
		public float fValueAtk;
		public float fDmg;
		public float fAtk;
		public BuffKey[] arrBuffKey;
		public int[] arrBuffValue;
	}
}
