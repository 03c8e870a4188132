using System;

namespace CC
{
	/// <summary>
	/// A torture in progress: the prisoner, the monster and the tool.
	/// </summary>
	[Serializable]
	public class PlayerTortureData
	{
		public long uPrisonerID;
		public long uTortureMonsterID;
		public TortureToolKey eTortureKey;
		// The day it ends.
		public int nEndDay;
	}
}
