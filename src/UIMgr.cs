using System;
using System.Collections;
using System.Collections.Generic;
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
	// The scene's page at the bottom, the popups above it; the top one has the focus.
	static readonly List<UIMgr> listPage = new List<UIMgr>();
	static string strMusic;

	// The UI camera of the page.
	public Camera _uiCamera;

	public static UIMgr focused
	{
		get { return listPage.Count > 0 ? listPage[listPage.Count - 1] : null; }
	}

	// A scene's page starts the stack anew; a popup is put on it by AddPage.
	protected virtual void Awake()
	{
		if (!(this is UIPage))
		{
			listPage.Clear();
			listPage.Add(this);
		}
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
	/// Opens the popup of that name on top of the pages; null where the game has no page of that name.
	/// </summary>
	public static UIPage AddPage(string strPrefab)
	{
		UIPage page = Instantiate(Resources.Load<GameObject>("Page/" + strPrefab)).GetComponent<UIPage>();
		if (page != null)
			listPage.Add(page);
		return page;
	}

	// Closes the top popup; the scene's page stays.
	public static void RemoveTop()
	{
		if (listPage.Count > 1)
			RemovePopup((UIPage)listPage[listPage.Count - 1]);
	}

	public static void RemovePopup(UIPage page)
	{
		listPage.Remove(page);
		Destroy(page.gameObject);
	}

	public static void PlayMusic(string strName)
	{
		strMusic = strName;
		Debug.Log("[music] " + strMusic);
	}

	public static void StopMusic()
	{
		strMusic = null;
	}

	public static void SetMsg(string strMsg, bool bOk = true, bool bClose = false, string strCmd = "")
	{
		GetMsg().SetMsg(strMsg, strCmd);
	}

	public static void SetYesOrNo(string strCmd, string strMsg, bool bNoClose = true)
	{
		GetMsg().SetYesNo(strCmd, strMsg, bNoClose);
	}

	// A new message box on top of the pages, answering to the page that has the focus.
	public static MsgBox GetMsg()
	{
		UIMgr pageOwner = focused;
		MsgBox box = (MsgBox)AddPage("MsgBox");
		box.pageOwner = pageOwner;
		return box;
	}

	/// <summary>
	/// The answer to a message box this page opened, named by its command; a page handles the commands it asks.
	/// </summary>
	public virtual void OnMsgAnswer(string strCmd, bool bYes)
	{
	}

	protected IEnumerator WaitAndChangeScene(float fDelay, string strScene, float fFadeIn, float fFadeOut, Color? cl = null)
	{
		yield return new WaitForSeconds(fDelay);
		ChangeScene(strScene, fFadeIn, fFadeOut, cl ?? Color.black);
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
