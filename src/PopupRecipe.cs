using System.Linq;

/// <summary>
/// The special rooms and monsters and what each is made of.
/// </summary>
public class PopupRecipe : PopupTextPage
{
	protected override string strDesc
	{
		get
		{
			return string.Join("\n", BData.listSpeialModiRoom.Select(data => BData.GetStrings(data.strName) + ": " + string.Join(", ", data.listRecipe.Select(e => BData.GetStrings(BData.GetRoom(e).strName))))
				.Concat(BData.listSpecialModiMonster.Select(data => BData.GetStrings(data.strName) + ": " + string.Join(", ", data.listRecipe.Select(s => BData.GetStrings(BData.GetUnit(s).strName))))));
		}
	}
}
