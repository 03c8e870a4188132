using System;
using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A monster the player owns, or the demon lord (uID 0).
	/// </summary>
	[Serializable]
	public partial class PlayerMonsterData
	{
		public short sID;
		public long uID;
		public int nLevel;
		public byte byGrade;
		public long nNewExp;
		public bool bUpgrade;
		public int nUpgrade;
		// The area the monster is placed in; 0 while it is not placed.
		public long uBattleArea;
		public int nGetDay;
		public UnitSkinKey eSkinKey;
		public List<SkillKey> listSkill = new List<SkillKey>();
		public List<PlayerEquipmentData> listNewEquipment = new List<PlayerEquipmentData>();
		public Dictionary<LevelUpKey, int> dictLevelUp = new Dictionary<LevelUpKey, int>();

		// A monster is upgraded once.
		public bool isUpgradable
		{
			get { return !bUpgrade; }
		}

		public int nGrade
		{
			get { return byGrade; }
			set { byGrade = (byte)value; }
		}

		/// <summary>
		/// A new object with the same state and uID; its lists are its own.
		/// </summary>
		public PlayerMonsterData copy
		{
			get
			{
				PlayerMonsterData data = (PlayerMonsterData)MemberwiseClone();
				data.listSkill = new List<SkillKey>(listSkill);
				data.listNewEquipment = new List<PlayerEquipmentData>(listNewEquipment);
				data.dictLevelUp = new Dictionary<LevelUpKey, int>(dictLevelUp);
				return data;
			}
		}
	}
}
