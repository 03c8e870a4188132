using UnityEngine;

/// <summary>
/// A relic shown on the top bar.
/// </summary>
public class TopRelicElt : MonoBehaviour
{
}
