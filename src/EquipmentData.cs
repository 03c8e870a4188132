using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A piece of monster equipment.
	/// </summary>
	public class EquipmentData
	{
		public short sID;
		public byte byGrade;
		public bool bShowDic;
		public string strName;
		public int nAttack;
		public int nHP;
		public int nDefence;
		public List<SkillKey> listSkill;
	}
}
