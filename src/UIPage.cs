/// <summary>
/// A popup page that UIMgr puts on top of the scene's page.
/// </summary>
public class UIPage : UIMgr
{
}
