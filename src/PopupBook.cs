/*
 * Shows the player's books as a pool of reusable list items, plus a detail panel with read
 * progress and a read action that animates the gain. Init stores whether reading is allowed and
 * rebuilds the list. OpenDetail records the selected key, the counts before reading and the
 * progress per read, which OnRead and ReadAni then use. While bReadAction is set, Escape, detail
 * closing and further reads are blocked, and closing also moves the defence page to its next
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBook : UIPage {
	/// <summary>
	/// Set in Start to the latest started instance; nothing here clears it.
	/// </summary>
	public static PopupBook			single				= null;

	/// <summary>스크롤 타이틀</summary>
	public RectTransform			rtTitle				= null;
	/// <summary>스크롤 타이틀</summary>
	public Text						textTitle			= null;

	/// <summary>도감</summary>
	public List<ScrollItemBook>		listBook			= null;
	/// <summary>도감 상세</summary>
	[Header("Detail")]
	public GameObject				goDetail			= null;
	/// <summary>상세 이름</summary>
	public Text						textDetailName		= null;
	/// <summary>상세 설명</summary>
	public Text						textDetailDesc		= null;
	/// <summary>퍼센트</summary>
	public Image					imgDetailFill		= null;
	/// <summary>퍼센트</summary>
	public Text						textDetailPer		= null;
	/// <summary>독서 버튼</summary>
	public Button					btnRead				= null;
	/// <summary>독서 버튼</summary>
	public Text						textRead			= null;

	/// <summary>현재 도감 오픈 KEY</summary>
	CC.BookKey						eDetailKey			= CC.BookKey.eNone;
	/// <summary>상세 닫기</summary>
	public GameObject				goDetailClose		= null;
	/// <summary>1회 독서 증가치</summary>
	float							fPlusPer			= 0;
	/// <summary>독서 실행 전 횟수</summary>
	int								nDefReadCnt			= 0;
	/// <summary>독서 실행 전 총독서횟수</summary>
	int								nDefTotalReadCnt	= 0;

	/// <summary>독서 가능 여부</summary>
	bool							bReadPoss			= false;
	/// <summary>독서 실행중 여부</summary>
	bool							bReadAction			= false;
	#region Property
//----------------------------------------------------------------//
	/// <summary>다음 독서아이템 가져오기</summary>
	public ScrollItemBook nextBookItem {
		// Returns the first inactive pooled item. If none is inactive, it clones the first item
		// under the same parent with its scale and position and adds the clone to the pool, so
		// listBook must hold at least one item.
		get {
			for (int i = 0; i < listBook.Count; ++i) {
				if (!listBook[i].gameObject.activeSelf) {
					return listBook[i];
				}
			}
			GameObject goItem						= Instantiate(listBook[0].gameObject);
			goItem.transform.SetParent(listBook[0].transform.parent, false);
			goItem.transform.localScale				= listBook[0].transform.localScale;
			goItem.transform.localPosition 			= listBook[0].transform.localPosition;

			ScrollItemBook itemNext = goItem.GetComponent<ScrollItemBook>();
			listBook.Add(itemNext);
			return itemNext;
		}
	}
#endregion
//----------------------------------------------------------------//
#region override
	protected override void Start() {
		base.Start();

		single					= this;

		textTitle.text			= BData.GetStrings("UI0370");
		textRead.text			= BData.GetStrings("UI0371");
	}
#endregion
//----------------------------------------------------------------//
#region Custom Method
	// 초기화
	public void Init(bool bRead = false) {
		bReadPoss					= bRead;

		GC.RefreshBookDesc();
		Refresh();
	}

	// 뷰 초기화
	public void Refresh() {
		// All items are hidden first so each refresh refills the pool from its start.
		for (int i = 0; i < listBook.Count; ++i) {
			listBook[i].gameObject.SetActive(false);
		}

		List<CC.BookKey> listKey		= new List<CC.BookKey>();
		listKey.AddRange(GC.current.dictBook.Keys);

		List<CC.BookData> listValue		= new List<CC.BookData>(BData.dictBook.Values);
		// The loop walks the book table rather than the player's dictionary, so the list follows
		// table order. Only books the player holds that have a nonzero max read count get an item.
		for (int i = 0; i < listValue.Count; ++i) {
			if (!listKey.Contains(listValue[i].eKey)) continue;

			// 도감으로 옮긴 책 패스하도록 처리
			if ( listValue[i].nMaxRead == 0 ){
				continue;
			}

			// 도감 생성
			nextBookItem.Init(listValue[i].eKey);
		}

		goDetail.SetActive(false);
		eDetailKey					= CC.BookKey.eNone;
	}

	protected override void Update() {
		base.Update();

		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			if (bReadAction) return;

			if (goDetail.activeInHierarchy) {
				OnDetailClose();
			}
			else {
				OnClose();
			}
		}
	}
#endregion
//----------------------------------------------------------------//
#region UI Events
	// 창 닫기
	public void OnClose() {
		if (bReadAction) pageDefence.obj.NextScene(true);
		UIMgr.RemoveTop();
	}
	// 상세 오픈
	public void OpenDetail(CC.BookKey eKey) {
		UIMgr.PlaySoundOneShot("DropBones01_selectCard");

		goDetail.SetActive(true);
		btnRead.gameObject.SetActive( bReadPoss );
		eDetailKey					= eKey;

		var pb						= GC.GetPlayerBook(eKey);
		CC.BookData data			= BData.GetBook(eKey);
		textDetailName.text			= GC.GetBookName(eKey, true);
		textDetailDesc.text			= GC.GetBookDesc(eKey);
		nDefReadCnt					= pb.nReadClearCnt;
		nDefTotalReadCnt			= pb.nTotalReadCnt;
		// Progress per read is one over the max read count. With 4 reads needed and 2 done,
		// progress shows 50% and the button stays usable until progress reaches 100%.
		fPlusPer					= 1f / BData.GetMaxBookReadCnt(data.eKey, pb.nReadClearCnt, false);

		float fPer					= pb.isAllRead ? 1 : pb.nTotalReadCnt * fPlusPer;
		textDetailPer.text			= fPer.ToString("P0");
		imgDetailFill.fillAmount	= fPer;
		btnRead.interactable		= fPer < 1f;
	}
	// 상세 닫기
	public void OnDetailClose() {
		if (bReadAction) return;

		eDetailKey					= CC.BookKey.eNone;
		goDetail.SetActive(false);
	}
	// 읽기 실행
	public void OnRead() {
		if (eDetailKey == CC.BookKey.eNone) return;
		if (bReadAction) return;

		// The button is hidden before reading and stays hidden when the result is neither 1 nor 2.
		btnRead.gameObject.SetActive(false);
		int nRst					= GC.ReadBook(eDetailKey, false);
		if (nRst == 2) {
			// Result 2 animates by however many reads were added since the detail opened. Result 1
			// raises a message tagged SleepByBook instead.
			StartCoroutine(ReadAni(GC.GetPlayerBook(eDetailKey).nTotalReadCnt - nDefTotalReadCnt));
		}
		else if (nRst == 1) {
			UIMgr.SetMsg(BData.GetStrings("ui_fail_read_sleep"), true, false, "SleepByBook");
		}
	}

	IEnumerator ReadAni(int nDifCnt) {
		goDetailClose.SetActive(false);
		bReadAction					= true;

		float fTime					= 0;
		float fDefPer				= imgDetailFill.fillAmount;
		// The fill rises from its current value by the per-read step times the reads gained, over
		// about two thirds of a second of unscaled time. For example, one read of four goes from
		// 0.5 to 0.75.
		float fIncPer				= fPlusPer * nDifCnt;
		while (true) {
			fTime					= Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1);

			imgDetailFill.fillAmount	= fDefPer + fIncPer * fTime;
			textDetailPer.text			= imgDetailFill.fillAmount.ToString("P0");

			if (fTime >= 1) break;
			yield return null;
		}

		UIMgr.PlaySoundOneShot("se_110_lvup");
		yield return new WaitForSecondsRealtime(.7f);

		// A higher clear count than when the detail opened means the book was finished. Closing
		// then waits for the message answer.
		if (GC.GetBookReadCount(eDetailKey) - nDefReadCnt > 0) {
			// 책을 다 읽었다는 메세지

			UIMgr.SetMsg(BData.GetStrings("UI0373").Replace("[V1]", BData.GetBook(eDetailKey).strName), true, false, "BookClear");
			yield break;
		}

		// bReadAction is still set here, so OnClose also advances the defence page's scene.
		OnClose();
	}

	// The book's end, or the demon lord asleep over it: the pop-up closes and the day goes on.
	public override void OnMsgAnswer(string strCmd, bool bYes) {
		// Setting bReadAction first makes OnClose advance the scene even though no read animation
		// ran.
		if (strCmd == "SleepByBook") bReadAction = true;
		if (strCmd == "BookClear" || strCmd == "SleepByBook") OnClose();
	}
#endregion
}
