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
}
