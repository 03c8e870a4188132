using System.Linq;

/// <summary>
/// The upgrade cards the heroes hold.
/// </summary>
public class PopupHeroUpgrade : PopupTextPage
{
	protected override string strDesc
	{
		get { return string.Join("\n", GC.current.dictHeroUpgrade.Values.Select(data => BData.GetStrings(BData.GetHeroUpgradeData(data.eKey).strName))); }
	}
}
