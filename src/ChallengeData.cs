namespace CC
{
	/// <summary>
	/// A challenge battle, and what its clear gives.
	/// </summary>
	public class ChallengeData
	{
		public ChallengeBattleKey eKey;
		public string strName;
		public long nReward;
	}
}
