using System;

namespace CC
{
	/// <summary>
	/// A challenge battle's record.
	/// </summary>
	[Serializable]
	public class PlayerChallengeBattle
	{
		public bool bClear;
	}
}
