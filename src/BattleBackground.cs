using UnityEngine;

/// <summary>
/// The background of the night battle.
/// </summary>
public class BattleBackground : MonoBehaviour
{
}
