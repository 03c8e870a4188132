/// <summary>
/// A monster of the night battle, or the demon lord.
/// </summary>
public class Monster : Unit
{
}
