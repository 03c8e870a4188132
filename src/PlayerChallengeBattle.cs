using System;

namespace CC
{
	[Serializable]
	public class PlayerChallengeBattle
	{
	}
}
