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
