using UnityEngine;

/// <summary>
/// A quest of the quest list.
/// </summary>
public class ScrollItemQuest : MonoBehaviour
{
}
