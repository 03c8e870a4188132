using System;
using System.Collections.Generic;

namespace CC
{
	/// <summary>
	/// A demon lord's rebirth record: its level, experience and beyond stats.
	/// </summary>
	[Serializable]
	public class PlayerRebirthData
	{
		public int nRebirthLv;
		public long nExp;
		// Null or empty when the run has no beyond stats.
		public Dictionary<BeyondTSKey, int> dictBeyondStat;

		public bool isBeyond
		{
			get { return dictBeyondStat != null && dictBeyondStat.Count > 0; }
		}
	}
}
