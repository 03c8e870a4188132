/// <summary>
/// A hero of the night battle.
/// </summary>
public class Hero : Unit
{
}
