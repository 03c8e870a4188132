using CC;

/// <summary>
/// The challenge battle's details: its name and its difficulty.
/// </summary>
public class PopupChallengeBattle : PopupTextPage
{
	ChallengeBattleKey eKey;
	int nDiff;

	public void InitViewChallenge(ChallengeBattleKey eKey, int nDiff)
	{
		this.eKey = eKey;
		this.nDiff = nDiff;
	}

	protected override string strDesc
	{
		get { return BData.GetStrings(BData.dictChallenge[eKey].strName) + "\nLv " + nDiff; }
	}
}
