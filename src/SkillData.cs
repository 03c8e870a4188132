/*
 * Plain data for a skill: its key, kind and targeting, name, effect and sound, counts, damage and
 * heal values, and buffs with their values and factors.
 */
namespace CC
{
	/// <summary>
	/// A unit's skill.
	/// </summary>
	public class SkillData
	{
		public SkillKey eID;
		public SkillType eType;
		public TargetFindType eTarget;
		public string strName;
		public string strEffect;
		public string strSound;
		public int nRepeat;
		public int nCharge;
		public float fDamage;
		public float fHeal;
		public float fAtkFac;
		public float fValue01;
		public float fValue02;
		public BuffKey[] arrBuffKey;
		public int[] arrBuffValue;
		public float[] arrBuffAtkFac;
	}
}
