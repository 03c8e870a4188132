using UnityEngine;

/// <summary>
/// A particle effect of the scene.
/// </summary>
public class ParticleElt : MonoBehaviour
{
	public void Play(Vector2 vPos)
	{
		transform.position = vPos;
		gameObject.SetActive(true);
	}
}
