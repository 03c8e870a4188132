using System.Collections.Generic;
using UnityEngine;

namespace CC
{
	/// <summary>
	/// A row of the unit table: a hero, a monster or a demon lord, with the names of its art.
	/// </summary>
	public class UnitData
	{
		public short sID;
		public UnitType eUnitType;
		public byte byGrade;
		public string strName;
		public bool bEvent;
		public bool bShowDic;
		public float fHPBase;
		public float fATKBase;
		public float fDEFBase;
		public List<SkillKey> listStartSkill = new List<SkillKey>();
		// The materials of its recipe and how many of each it takes.
		public List<short> listRecipe = new List<short>();
		public Dictionary<short, int> dictRecipe = new Dictionary<short, int>();
		public string strController;
		public string strIcon;
		public string strSprite;
		public string strSpriteDead;
		public string strPrisoner;
		public string strAtk;

		// Set from the names above on the start screen's first frame.
		public Sprite imgIcon;
		public Sprite imgIdle;
		public Sprite imgDie;
		public Sprite imgPrisoner;
		public Sprite imgAtk;

		public Sprite imgSymbol
		{
			get { return Resources.Load<Sprite>("Unit/Symbol/" + sID); }
		}

		public bool isHero
		{
			get { return eUnitType == UnitType.eHero || eUnitType == UnitType.eHeroSpecial; }
		}

		// A fallen hero fights on the demon lord's side.
		public bool isMonster
		{
			get { return eUnitType == UnitType.eMonster || eUnitType == UnitType.eMonGirl || eUnitType == UnitType.eHeroFallen; }
		}
	}
}
