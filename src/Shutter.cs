/*
 * Fades a full-screen black image in and out on unscaled time, optionally running a named command
 * while the screen is fully black, and keeps a pool of card items. While a fade runs, the black
 * image is a raycast target, so it blocks input to everything beneath it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Shutter : MonoBehaviour {
	private Coroutine cr;

	public static Shutter single;

	public Image imgBlack;

	private string strCmd;

	private bool bFadeOut;

	public List<ScrollItemCard> listCard;
	/// <summary>
	/// Reuses the first inactive card and activates it. When all cards are active, it instantiates
	/// a new one under the first card's parent with centered anchors and its button disabled, then
	/// adds it to the pool.
	/// </summary>
	public ScrollItemCard NextShowCard
	{
		get
		{
			for( int i =0;i < listCard.Count;i++ )
			{
				if( listCard[i].gameObject.activeInHierarchy )
				{
					continue;
				}

				listCard[i].gameObject.SetActive( true );
				return listCard[i];
			}
			
			
			var obj		= Instantiate( ResourceMgr.GetEtcPrefab("CardItem") );
			var rt 		= obj.transform as RectTransform;
			rt.SetParent( listCard[0].rtTransform.parent, false );
			rt.anchorMax 	= Vector2.one * 0.5f;
			rt.anchorMin 	= Vector2.one * 0.5f;
			
			var item 	= obj.GetComponent<ScrollItemCard>();
			item.btnCard.enabled = false;
			
			listCard.Add( item );
			return item;
		}
	}

	public void Awake()
	{
		single = this;
		imgBlack.raycastTarget = false;
	}

	public void Fade( string _strCmd, float fDelay = 0, float fFadeIn = 1f, float fFadeOut = 1f )
	{
		// Starting a new Fade stops the previous one, so the next fade begins again from nearly
		// transparent.
		if( cr != null ) StopCoroutine( cr );
		strCmd = _strCmd;
		cr = StartCoroutine( this.FadeInOut( fDelay, fFadeOut, fFadeIn ) );
	}

	IEnumerator FadeInOut( float fDelay, float fFadeOut, float fFadeIn )
	{
		if( fDelay > 0 ) 
			yield return new WaitForSeconds( fDelay );

		var co	= imgBlack.color;
		float fTime = 0f;
		imgBlack.raycastTarget = true;

		while (true) 
		{
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime , fFadeOut );

			co.a	= (fTime/fFadeOut);
			imgBlack.color	= co;

			yield return null;
			if( fTime.Equals(fFadeOut) ) break;
		}

		// This command runs only at full black, between the darkening loop and the clearing loop.
		if( strCmd.Equals( "InitActionTree" ) )
		{
			pageDefence.obj.actionTreeCanvas.InitActionTree( true );
			pageDefence.obj.SettingUI( CC.UIActionType.eActionCardTree, true, string.Empty );

			// 리뷰 패시지
			if( GC.GetBool( CC.ValueKey.eReview ) == false && GC.current.nDay > 20 )
			{
				// The flag is saved before the prompt opens, so once the day passes 20 the prompt
				// appears at most once.
				GC.SetBool( CC.ValueKey.eReview, true );
				UIMgr.GetMsg().SetYesNo
				( 
					"Review", BData.GetStrings("UI0163"), false
				);
			} 
		}

		fTime  	= 0f;
		while (true) 
		{
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime , fFadeIn );

			co.a	= (1f- (fTime/fFadeIn));
			imgBlack.color	= co;

			yield return null;
			if( fTime.Equals(fFadeIn) ) break;
		}
		imgBlack.raycastTarget = false;
	}
}
