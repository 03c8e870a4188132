/*
 * Names a battle's mode: none, a challenge, or a quest.
 */
namespace CC
{
	public enum BattleMode
	{
		eNone,
		eChallenge,
		eQuest,
	}
}
