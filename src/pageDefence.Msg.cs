using CC;

/// <summary>
/// The answers to the message boxes the defence page asks, by their command.
/// </summary>
public partial class pageDefence : UIMgr
{
	public override void OnMsgAnswer(string strCmd, bool bYes)
	{
		if (!bYes)
			return;
		switch (strCmd)
		{
			case "SkipBuild":
				RealSkipBuild();
				break;
			case "MonRebatch":
				PlayerMonsterReBatch(true);
				break;
			case "MonsterBatch":
				SaveMonsterBatch(true);
				break;
			// A card screen left without its choice.
			case "SkipMonEquipSet":
			case "SkipMWCompose":
			case "SkipMonCompose":
			case "SkipUnitSkillChange":
			case "NoneMonsterLvUp":
			case "NoneRoomLvUp":
			case "NoneMonEquipChange":
			case "SkipRewardSelect":
				eNowSceneTypeSub = SceneType.eNone;
				NextScene(true);
				break;
			// The rewards left are given up.
			case "NextDay":
				bBattleRewardEnd = true;
				NextScene(true);
				break;
		}
	}
}
