using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A room kind of the room table.
	/// </summary>
	public class RoomData
	{
		public RoomKey eRoomKey;
		public RoomType eRoomType;
		public byte byGrade;
		public string strName;
		public string strDesc;
		public int nBatchMonster;
		public bool bTrap;
		public bool bSlowTrap;
		public bool bPoisonTrap;
		public bool bAlter;
		public bool bPrison;
		public bool bEvent;
		public bool bShowDic;
		public float fValue01;
		public float fGrow01;
		public float fValue02;
		public float fGrow02;
		public float fDamage;
		public float fDamageGrow;
		public float fDamageBonus;
		public BuffKey[] arrBuffKey;
		public int[] arrBuffValue;
		public int[] arrBuffGrow;
		// The rooms of its recipe and how many of each it takes.
		public List<RoomKey> listRecipe = new List<RoomKey>();
		public Dictionary<RoomKey, int> dictRecipe = new Dictionary<RoomKey, int>();
	}
}
