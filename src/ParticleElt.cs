using System;
using UnityEngine;

/// <summary>
/// A particle effect of the scene.
/// </summary>
public class ParticleElt : MonoBehaviour
{
	public void Play(Vector2 vPos)
	{
		throw new NotImplementedException("Monster screens: list, compose, demon-lord compose, equipment, skill change, level-up, hero upgrade");
	}
}
