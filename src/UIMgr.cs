using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Base of the pages: the life cycle the pages override, sound, and the scene change behind a fade.
/// </summary>
public class UIMgr : MonoBehaviour
{
	// The fade image outlives the scene change, so the next page fades in from it.
	static Image imgFade;
	static float fFadeInTime;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		if (imgFade != null && fFadeInTime > 0f)
		{
			StartCoroutine(Fade(0f, fFadeInTime));
			fFadeInTime = 0f;
		}
	}

	protected virtual void Update()
	{
	}

	public static void PlaySoundOneShot(string strSound)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sound/" + strSound), Vector3.zero);
	}

	/// <summary>
	/// Fades the screen out to the colour over fFadeOut seconds, loads the scene, and its page fades in over fFadeIn.
	/// </summary>
	public void ChangeScene(string strScene, float fFadeIn, float fFadeOut, Color cl)
	{
		if (imgFade == null)
		{
			GameObject go = new GameObject("Fade");
			DontDestroyOnLoad(go);
			imgFade = go.AddComponent<Image>();
		}
		cl.a = 0f;
		imgFade.color = cl;
		StartCoroutine(FadeAndLoad(strScene, fFadeIn, fFadeOut));
	}

	IEnumerator FadeAndLoad(string strScene, float fFadeIn, float fFadeOut)
	{
		yield return Fade(1f, fFadeOut);
		fFadeInTime = fFadeIn;
		SceneManager.LoadScene(strScene);
	}

	IEnumerator Fade(float fTo, float fDuration)
	{
		Color cl = imgFade.color;
		float fFrom = cl.a;
		for (float fTime = 0f; fTime < fDuration; fTime += Time.unscaledDeltaTime)
		{
			cl.a = fFrom + (fTo - fFrom) * fTime / fDuration;
			imgFade.color = cl;
			yield return null;
		}
		cl.a = fTo;
		imgFade.color = cl;
	}
}
