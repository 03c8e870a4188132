/*
 * Keys for the challenge battles, stored in ChallengeData.eKey.
 */
namespace CC
{
	public enum ChallengeBattleKey
	{
		eNone,
		eBreakIllusion,
		eCareMawang,
		eChoiceAB,
		eEarthquake,
		eFixedFate,
		eMetronome,
		ePoorTenant,
		ePrimitiveBattle,
		eUnknownFate,
	}
}
