/*
 * Shows arrow markers at whichever ends of a ScrollRect still hide content, and scrolls that
 * ScrollRect to either end on request. Start copies the ScrollRect's orientation, with vertical
 * taking precedence when both are set, then sizes and reveals the matching pair of arrows. The
 * first LateUpdate then runs OnChangeScroll once to hide the arrows for ends already reached.
 * MoveMax and MoveMin share one coroutine handle, so a new move cancels the one in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollPickMgr : MonoBehaviour 
{
	
	public RectTransform rt;
	
	public Image img;

	public RectTransform rtTopPick;
	public RectTransform rtBottomPick;
	public RectTransform rtLeftPick;
	public RectTransform rtRightPick;

	public ScrollRect sr;

	private bool bLoading 	= false;

	private bool bVertical	= false;
	private bool bHorizontal= false;

	public Vector2 vPickScale = Vector2.zero;

	private Coroutine crMove;

	/// <summary>
	/// All four arrows start hidden so none shows before Start has read the orientation, and the
	/// image is kept out of raycasts so it takes no clicks meant for the list.
	/// </summary>
	void Awake()
	{
		img.raycastTarget = false;
		rtTopPick.gameObject.SetActive(false);
		rtBottomPick.gameObject.SetActive(false);
		rtLeftPick.gameObject.SetActive(false);
		rtRightPick.gameObject.SetActive(false);
	}

	void Start()
	{
		if( sr == null ) 
		{
			Debug.Log( "[Error]참조할 ScrollRect를 지정해주세요.");
			return;
		}

		bVertical 	= sr.vertical;
		bHorizontal = sr.horizontal;

		// A zero scale means none was set in the Inspector, so 25 by 25 is used.
		if( vPickScale == Vector2.zero )
		{
			vPickScale = new Vector2( 25, 25 );
		}

		if( bVertical )
		{
			if( sr.vertical == false ) 
			{
				this.gameObject.SetActive( false );
				return;
			}

			this.gameObject.SetActive( true );
		}
		else if( bHorizontal )
		{
			if( sr.horizontal == false ) 
			{
				this.gameObject.SetActive( false );
				return;
			}

			this.gameObject.SetActive( true );
		}

		rtTopPick.sizeDelta 	= vPickScale;
		rtBottomPick.sizeDelta 	= vPickScale;
		rtLeftPick.sizeDelta 	= vPickScale;
		rtRightPick.sizeDelta 	= vPickScale;
	
		if( bVertical )
		{
			rtTopPick.gameObject.SetActive(true);
			rtBottomPick.gameObject.SetActive(true);
		}else if( bHorizontal )
		{
			rtLeftPick.gameObject.SetActive(true);
			rtRightPick.gameObject.SetActive(true);
		}

		// The arrow check is deferred to the first LateUpdate, which runs after every Update of
		// that frame.
		bLoading				= true;
	}

	public void LateUpdate()
	{
		if( bLoading == true ) 
		{
			OnChangeScroll ();
			bLoading = false;
		}
	}

	public void OnChangeScroll()
	{
		if( sr == null ) 
		{
			return;
		}
		
		if( bVertical )
		{
			OnChangeScrollVertical( sr );
		}
		else if( bHorizontal )
		{
			OnChangeScrollHorizontal( sr );
		}
	}


	private void OnChangeScrollVertical( ScrollRect rect )
	{
		if( rect == null )
			return;

		var viewRect	= rect.viewport.rect;
		var contentRect	= rect.content.rect;

		var viewHeight		= (viewRect.height);
		var contentHeight 	= (contentRect.height);		

		// Content no taller than the viewport cannot scroll, so both arrows hide.
		if( viewHeight >= contentHeight )
		{
			rtTopPick.gameObject.SetActive(false);
			rtBottomPick.gameObject.SetActive(false);
			return;
		}

		// A vertical normalized position of 1 is the top and 0 the bottom: at 0.4 both arrows
		// show, and at 1 only the bottom one does.
		var scrollNormal = rect.verticalNormalizedPosition;

		if( scrollNormal >= 1f )
		{
			rtTopPick.gameObject.SetActive(false);
		}
		else
		{
			rtTopPick.gameObject.SetActive(true);
		}

		if( scrollNormal <= 0 )
		{
			rtBottomPick.gameObject.SetActive(false);
		}
		else
		{
			rtBottomPick.gameObject.SetActive(true);
		}
	}

	private void OnChangeScrollHorizontal( ScrollRect rect )
	{
		if( rect == null )
			return;

		var viewRect	= rect.viewport.rect;
		var contentRect	= rect.content.rect;
		
		var viewWidth		= (viewRect.width);
		var contentWidth 	= (contentRect.width);		
		
		if( viewWidth >= contentWidth )
		{
			rtLeftPick.gameObject.SetActive(false);
			rtRightPick.gameObject.SetActive(false);
			
			return;
		}
		
		var scrollNormal = rect.horizontalNormalizedPosition;
		
		// A horizontal normalized position of 0 is the left end, so the left arrow hides there and
		// the right arrow hides at 1.
		if( scrollNormal <= 0 )
		{
			rtLeftPick.gameObject.SetActive(false);
		}
		else
		{
			rtLeftPick.gameObject.SetActive(true);
		}
		
		if( scrollNormal >= 1f )
		{
			rtRightPick.gameObject.SetActive(false);
		}
		else
		{
			rtRightPick.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Moves from fStart by fDiff over about 0.2 s of unscaled time (speed 5), so it still runs while
	/// the game is paused.
	/// </summary>
	IEnumerator MoveScroll( float fDiff, float fStart, float fFinish )
	{
		float fTime = 0f;

		if( fDiff == 0f ) 
			yield break;

		while (true) 
		{
			// Each frame adds five times the unscaled frame time and clamps the sum at 1, which is
			// what lets the exact equality check below be reached.
			fTime = Mathf.Min( fTime + Time.unscaledDeltaTime * 5 , 1f );

			if( bVertical ) 
			{
				sr.verticalNormalizedPosition = fStart + ( fDiff * fTime );
			}
			else if( bHorizontal )
			{
				sr.horizontalNormalizedPosition = fStart + ( fDiff * fTime );
			}

			if( fTime == 1f ) break;
			
			yield return null;
		}

		// After the eased part the position is set to fFinish, which callers pass slightly past
		// the target end (-0.05 or 1.05), not to fStart + fDiff.
		if( bVertical ) 
		{
			sr.verticalNormalizedPosition = fFinish;
		}
		else if( bHorizontal )
		{
			sr.horizontalNormalizedPosition = fFinish;
		}
	}

	public void MoveMax()
	{
		if( sr == null ) 
		{
			return;
		}
		// A move still running is cancelled so two coroutines never write the position at once.
		if( crMove != null ) StopCoroutine( crMove );

		if( bVertical ) 
		{
			var normal 	= sr.verticalNormalizedPosition;
			if( (normal >= 0f && normal <= 0.01f ) ) 
			{
				return;
			}
			// Vertically this scrolls to the bottom (position 0). From 0.6 it runs
			// MoveScroll(-0.6, 0.6, -0.05), easing from 0.6 toward 0 and finally writing -0.05;
			// positions already within 0 to 0.01 start no move.
			crMove 	= StartCoroutine( MoveScroll( -normal, normal, -0.05f ) );
		}
		else if( bHorizontal )
		{
			var normal 	= sr.horizontalNormalizedPosition;
			if( normal >= 0.99f && normal <= 1f ) 
			{
				return;
			}

			crMove 	= StartCoroutine( MoveScroll( 1 - normal, normal , 1.05f ) );
		}
	}

	public void MoveMin()
	{
		if( sr == null ) 
		{
			return;
		}
		if( crMove != null ) StopCoroutine( crMove );

		if( bVertical ) 
		{
			var normal 		= sr.verticalNormalizedPosition;
			if( normal >= 0.99f && normal <= 1f ) 
			{
				return;
			}
			// Mirror of MoveMax: vertically this eases toward the top (1), and horizontally toward
			// the left (0).
			crMove 	= StartCoroutine( MoveScroll( 1 - normal, normal , 1.05f ) );
		}
		else if( bHorizontal )
		{
			var normal 		= sr.horizontalNormalizedPosition;
			if( normal >= 0f && normal <= 0.01f ) 
			{
				return;
			}

			crMove 	= StartCoroutine( MoveScroll( -normal, normal, -0.05f ) );
		}
	}

}
