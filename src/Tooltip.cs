using UnityEngine;

/// <summary>
/// The tooltip panel.
/// </summary>
public class Tooltip : MonoBehaviour
{
}
