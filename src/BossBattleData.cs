using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A boss battle: the boss, its minions and the goddess blessings of the heroes.
	/// </summary>
	public class BossBattleData
	{
		public short sBossID;
		public List<short> listMinionSID;
		public List<GoddessType> listGoddess;
	}
}
