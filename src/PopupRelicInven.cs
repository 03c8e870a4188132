using System.Linq;

/// <summary>
/// The run's relics and what each does.
/// </summary>
public class PopupRelicInven : PopupTextPage
{
	protected override string strDesc
	{
		get { return string.Join("\n", GC.current.dictRelic.Keys.Select(eKey => GC.GetRelicDesc(eKey))); }
	}
}
