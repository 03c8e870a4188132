using UnityEngine;

/// <summary>
/// The top bar of the defence page.
/// </summary>
public class TopbarControl : MonoBehaviour
{
}
