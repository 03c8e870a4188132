/*
 * Wraps Resources.Load with a fixed folder prefix for each kind of asset: each method joins its
 * prefix and the given name, so GetHeroSprite with a name loads from Unit/Hero/. Resources.Load
 * returns null when nothing matches that path and type.
 */
using UnityEngine;

/// <summary>
/// Looks up the game's art under Resources by kind.
/// </summary>
public static class ResourceMgr
{
	public static Sprite GetHeroSprite(string strName)
	{
		return Resources.Load<Sprite>("Unit/Hero/" + strName);
	}

	public static Sprite GetMonsterSprite(string strName)
	{
		return Resources.Load<Sprite>("Unit/Monster/" + strName);
	}

	public static Sprite GetMWSprite(string strName)
	{
		return Resources.Load<Sprite>("Unit/Mawang/" + strName);
	}

	public static Sprite GetEtcSprite(string strName)
	{
		return Resources.Load<Sprite>("Etc/" + strName);
	}

	public static Sprite GetEventSprite(string strName)
	{
		return Resources.Load<Sprite>("Event/" + strName);
	}

	/// <summary>
	/// Etc prefabs come from Prefab/, not Etc/ as the Etc sprites do.
	/// </summary>
	public static GameObject GetEtcPrefab(string strName)
	{
		return Resources.Load<GameObject>("Prefab/" + strName);
	}

	public static GameObject GetMapPrefab(string strName)
	{
		return Resources.Load<GameObject>("Map/" + strName);
	}

	public static RuntimeAnimatorController GetUnitController(string strName)
	{
		return Resources.Load<RuntimeAnimatorController>("Animation/" + strName);
	}
}
