using UnityEngine;

/// <summary>
/// Plays the particle effects by name.
/// </summary>
public static class ParticleMgr
{
	public static void Play(string strName, Vector3 vPos, Vector3? vScale = null)
	{
		GameObject go = Object.Instantiate(Resources.Load<GameObject>("Particle/" + strName));
		go.transform.position = vPos;
		go.transform.localScale = vScale ?? Vector3.one;
	}
}
