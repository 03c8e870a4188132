using System.Linq;

/// <summary>
/// The quests: each one's progress towards its step.
/// </summary>
public class PopupQuest : PopupTextPage
{
	protected override string strDesc
	{
		get
		{
			return string.Join("\n", BData.dictQuest.Values.Select(data => BData.GetStrings(data.eType.ToString()) + " " + GC.GetQuestStatus(data)
				+ "/" + data.listMax[System.Math.Min(GC.GetPlayerQuestCompleteStep(data.eType), data.listMax.Count - 1)]));
		}
	}
}
