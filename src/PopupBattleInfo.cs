/*
 * Fills a read-only battle summary popup from game state: gold, soul stones and demon lord HP,
 * player and demon lord rebirth progress, the demon lord's powers, beyond stats, rebirth store
 * bonuses, read books and five ban lists. Awake decides whether the world panel shows, sets the
 * localized titles and resets the scroll position. Start builds each section's text with one
 * reused StringBuilder, cleared between sections, and sizes that section's RectTransform from the
 * text's preferred size, so an empty section collapses. The tab handlers only recolor the tab
 * images and move rtContent to the current position of a section title.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopupBattleInfo : UIPage {
	/// <summary>타이틀</summary>
	public Text							textPopupTitle			= null;
	/// <summary>마왕 체력</summary>
	public Text							textMWHP				= null;
	/// <summary>골드</summary>
	public Text							textGold				= null;
	/// <summary>영혼석</summary>
	public Text							textSoul				= null;
	/// <summary>subtitle beyond</summary>
	[Header("Beyond")]
	public RectTransform				rtBeyondTitle			= null;
	/// <summary>subtitle beyond</summary>
	public RectTransform				rtBeyond				= null;
	/// <summary>subtitle text</summary>
	public Text							textBeyondTitle			= null;
	/// <summary>beyond text</summary>
	public Text							textBeyond				= null;
	/// <summary>맵정보</summary>
	[Header("World")]
	public GameObject					goWorld					= null;
	/// <summary>이름</summary>
	public Text							textWorldName			= null;
	/// <summary>설명</summary>
	public Text							textWorldDesc			= null;

	/// <summary>플레이어 환생정보</summary>
	[Header("Player Rebirth")]
	public Text							textPlayerRebirth		= null;
	/// <summary>마왕 환생정보</summary>
	[Header("Mawang Rebirth")]
	public Text							textMWRebirth			= null;
	/// <summary>마왕 심볼</summary>
	public Image						imgMWSym				= null;
	/// <summary>마왕 특성 표시</summary>
	public List<PowerElt>				listMWPowerItem			= null;
	/// <summary>마왕 특성 표시</summary>
	public List<Text>					listMWPowerDesc			= null;

	/// <summary>소제목 환생 능력</summary>
	[Header("Rebirth Ability")]
	public RectTransform				rtRebirthAbilityTitle	= null;
	/// <summary>소제목 환생 능력</summary>
	public RectTransform				rtRebirthAbility		= null;
	/// <summary>텍스트 제목 환생 능력</summary>
	public Text							textRebirthAbilityTitle	= null;
	/// <summary>텍스트 환생 능력</summary>
	public Text							textRebirthAbility		= null;

	/// <summary>소제목 도감</summary>
	[Header("Book")]
	public RectTransform				rtBookTitle				= null;
	/// <summary>소제목 도감</summary>
	public RectTransform				rtBook					= null;
	/// <summary>텍트스 제목 도감</summary>
	public Text							textBookTitle			= null;
	/// <summary>텍스트 도감</summary>
	public Text							textBookDesc			= null;

	/// <summary>소제목 유닛금지</summary>
	[Header("UnitBan")]
	public RectTransform				rtUnitBanTitle			= null;
	/// <summary>소제목 유닛금지</summary>
	public RectTransform				rtUnitBan				= null;
	/// <summary>텍스트 제목 유닛금지</summary>
	public Text							textUnitBanTitle		= null;
	/// <summary>텍스트 유닛금지</summary>
	public Text							textUnitBanDesc			= null;

	/// <summary>소제목 룸금지</summary>
	[Header("RoomBan")]
	public RectTransform				rtRoomBan				= null;
	/// <summary>텍스트 제목 룸금지</summary>
	public Text							textRoomBanTitle		= null;
	/// <summary>텍스트 룸금지</summary>
	public Text							textRoomBanDesc			= null;
	
	/// <summary>소제목 유물금지</summary>
	[Header("RelicBan")]
	public RectTransform				rtRelicBan				= null;
	/// <summary>텍스트 제목 유물금지</summary>
	public Text							textRelicBanTitle		= null;
	/// <summary>텍스트 유물금지</summary>
	public Text							textRelicBanDesc		= null;

	/// <summary>소제목 장비금지</summary>
	[Header("EquipmentBan")]
	public RectTransform				rtEquipmentBan			= null;
	/// <summary>텍스트 제목 장비금지</summary>
	public Text							textEquipmentBanTitle	= null;
	/// <summary>텍스트 장비금지</summary>
	public Text							textEquipmentBanDesc	= null;

	/// <summary>소제목 스킬금지</summary>
	[Header("SkillBan")]
	public RectTransform				rtSkillBan				= null;
	/// <summary>텍스트 제목 스킬금지</summary>
	public Text							textSkillBanTitle		= null;
	/// <summary>텍스트 스킬금지</summary>
	public Text							textSkillBanDesc		= null;

	/// <summary>탭 텍스트 환생정보</summary>
	[Header("Tap")]
	public Text							textTapRebirth			= null;
	/// <summary>탭 텍스트 도감</summary>
	public Text							textTapBook				= null;
	/// <summary>탭 텍스트 밴</summary>
	public Text							textTapBan				= null;
	/// <summary>탭 텍스트 초월</summary>
	public Text							textTapBeyond			= null;

	/// <summary>탭 이미지 환생정보</summary>
	public Image						imgTapRebirth			= null;
	/// <summary>탭 이미지 도감</summary>
	public Image						imgTapBook				= null;
	/// <summary>탭 이미지 밴</summary>
	public Image						imgTapBan				= null;
	/// <summary>탭 이미지 초월</summary>
	public Image						imgTapBeyond			= null;

	/// <summary>탭 초월</summary>
	public GameObject					goTapBeyond				= null;

	/// <summary>컨텐츠</summary>
	public RectTransform				rtContent				= null;

	#region override
//----------------------------------------------------------------//
	protected override void Awake() {
		base.Awake();

		// The world panel appears only when all three conditions hold: difficulty above zero, a
		// day count of at least 20, and a world selected. For example, difficulty 1 on day 19
		// still hides it.
		if (GC.nDifficult > 0 && GC.nRefDay >= 20 && GC.current.eNowWorld != CC.WorldKey.eNone) {
			goWorld.SetActive(true);
			textWorldName.text	= BData.GetWorld(GC.current.eNowWorld).strName;
			textWorldDesc.text	= GC.GetWorldDesc(GC.current.eNowWorld);
		}
		else {
			goWorld.SetActive(false);
		}

		textPopupTitle.text			= BData.GetStrings("ui_battleinfo");
		
		textRebirthAbilityTitle.text= BData.GetStrings("ui_rebirth_ability");
		textBookTitle.text			= BData.GetStrings("UI0370");
		// Each ban title joins the shared ban label and its category label with one space; the
		// same shared label names the ban tab below.
		textUnitBanTitle.text		= BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0012");
		textRoomBanTitle.text		= BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0065");
		textRelicBanTitle.text		= BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0010");
		textEquipmentBanTitle.text	= BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0156");
		textSkillBanTitle.text		= BData.GetStrings("UI0321") + " " + BData.GetStrings("UI0001");
		
		textTapRebirth.text			= BData.GetStrings("UI0213");
		textTapBook.text			= BData.GetStrings("UI0370");
		textTapBan.text				= BData.GetStrings("UI0321");

		textBeyondTitle.text		= BData.GetStrings("ui_beyond_ts");
		textTapBeyond.text			= BData.GetStrings("ui_beyond");

		// The scroll resets to the top each time the page wakes and keeps its x offset; the
		// OnScroll handlers later change only y.
		rtContent.anchoredPosition		= new Vector2(rtContent.anchoredPosition.x, 0);
		// The tab captions start hidden, and nothing in this class shows them again.
		textTapRebirth.gameObject.SetActive(false);

		textTapBook.gameObject.SetActive(false);

		textTapBan.gameObject.SetActive(false);

		textTapBeyond.gameObject.SetActive(false);
	}

	protected override void Start() {
		base.Start();

		// 유저 정보
		textGold.text		= GC.nRefGold.ToString("N0");
		// N0 adds group separators and drops decimals, so 12345 becomes 12,345. The soul line
		// reads current stones over the dungeon's cap.
		textSoul.text		= GC.uRefSoul.ToString("N0") + "/" + GC.nDungeonMaxSoul.ToString("N0");

		// 마왕
		if (pageDefence.obj != null && GC.eDungeonUIType == CC.UIActionType.eBattle && pageDefence.obj.MWUnit != null) {
			// The live unit's current HP over its fixed max is shown only during a battle with a
			// demon lord unit present. Otherwise the stored HP is shown over the computed stat,
			// which also covers a missing defence page.
			textMWHP.text	= pageDefence.obj.MWUnit.fCurrentHP.ToString("N0") + "/" + pageDefence.obj.MWUnit.fFixMaxHP.ToString("N0");
		}
		else {
			textMWHP.text	= GC.current.fMWHP.ToString("N0") + "/" + GC.statMW.fCalcHP.ToString("N0");
		}

		// Each label is resized to its text's preferred width after its text is set, so longer
		// numbers widen the label.
		textGold.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textGold.preferredWidth);
		textSoul.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textSoul.preferredWidth);
		textMWHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textMWHP.preferredWidth);

		// 유저 환생 정보
		float fExpPer			= (float)GC.nUserRebirthExp / (float)GC.CalcNeedExpUserRebirth(GC.nUserRebirthLv);
		// The ratio is capped at 1 so surplus experience never shows above 100%. For example, 150
		// of 300 needed shows 50%, and 450 of 300 shows 100%.
		fExpPer					= fExpPer > 1f ? 1f : fExpPer;
		// Levels are stored from zero and shown from one, so level 0 displays as Lv.1.
		textPlayerRebirth.text	= BData.GetStrings("UI0019") + " Lv." + (GC.nUserRebirthLv + 1).ToString("N0") + " (" + fExpPer.ToString("P0") + ")";

		// 마왕 환생 정보
		CC.UnitData dataMW		= BData.GetUnit(GC.current.dataMW.sID);
		// The symbol and the name below both come from the unit table entry for the current demon
		// lord's ID.
		imgMWSym.sprite			= dataMW.imgSymbol;

		// This is the same capped ratio as the player's, using the demon lord rebirth level and
		// experience.
		fExpPer					= (float)GC.dataRebirth.nExp / (float)GC.CalcNeedExpMawangRebirth(GC.dataRebirth.nRebirthLv);
		fExpPer					= fExpPer > 1f ? 1f : fExpPer;
		textMWRebirth.text		= BData.GetStrings(dataMW.strName) + " Lv." + (GC.dataRebirth.nRebirthLv + 1).ToString("N0") + " (" + fExpPer.ToString("P0") + ")";

		// 마왕 특성 정보
		List<CC.PowerKey> listPower	= new List<CC.PowerKey>();
		// The powers are copied into a new list before use. Power i fills item i and text i, so
		// both UI lists need at least as many entries as the demon lord has powers.
		listPower.AddRange(BData.GetMawang(GC.current.eMawang).listPower);

		for (int i = 0; i < listPower.Count; ++i) {
			listMWPowerItem[i].InitView(listPower[i]);
			// Each " ~ " separator in the description becomes a line break; 10f is passed to
			// GetPowerDesc as given.
			listMWPowerDesc[i].text	= GC.GetPowerDesc(listPower[i], 10f).Replace(" ~ ", "\n");
		}

		// 환생 초월 능력
		System.Text.StringBuilder sb	= new System.Text.StringBuilder();
		// Beyond lines are built only when the rebirth data is flagged beyond. Otherwise the
		// section, its title and its tab are all hidden.
		if (GC.dataRebirth.isBeyond) {
			foreach (var it in GC.dataRebirth.dictBeyondStat) {
				sb.Append("ㆍ").Append(BData.GetBeyondData(it.Key).strDesc + " <color=orange>+" + GC.GetMWBeyondValue(it.Key, it.Value) + "</color>\n");
			}
			textBeyond.text				= sb.ToString();
			// The height is the text's preferred height plus 10, or 0 when there are no beyond
			// stats; the width is copied from the rebirth ability panel.
			rtBeyond.sizeDelta			= new Vector2(rtRebirthAbility.sizeDelta.x, sb.Length == 0 ? 0 : textBeyond.preferredHeight + 10);
			goTapBeyond.SetActive(true);
		}
		else {
			rtBeyond.gameObject.SetActive(false);
			rtBeyondTitle.gameObject.SetActive(false);

			goTapBeyond.SetActive(false);
		}

		// 환생 정보
		sb.Length = 0;

		// Store abilities are grouped by display name and their factors summed. Two entries with
		// the same name and factors 5 and 3 show once as +8. Zero or negative factors are skipped
		// and never create an entry.
		var dictStoreValue	= new Dictionary<string, float>();
		for (int i = 0; i < BData.listRebirthStoreAbility.Count; ++i) {
			float fValue = GC.GetRebirthStoreFactor(BData.listRebirthStoreAbility[i]);
			if (fValue <= 0) continue;

			string strKey	= GC.GetRebirthStoreName(BData.listRebirthStoreAbility[i]);
			if (!dictStoreValue.ContainsKey(strKey)) {
				dictStoreValue.Add(strKey, fValue);
			}
			else {
				dictStoreValue[strKey] += fValue;
			}
		}

		foreach (var it in dictStoreValue) {
			sb.Append("ㆍ ").Append(it.Key + " <color=orange>+" + it.Value + "</color>\n");
		}
		textRebirthAbility.text		= sb.ToString();
		// The height collapses to 0 when no store ability has a positive factor.
		rtRebirthAbility.sizeDelta	= new Vector2(rtRebirthAbility.sizeDelta.x, sb.Length == 0 ? 0 : textRebirthAbility.preferredHeight);

		// 도감 정보
		sb.Length = 0;

		// Only books in the player's book dictionary that count as read are listed. Each appears
		// as an orange bracketed name, then its description and a blank line.
		List<CC.PlayerBookData> listBook	= new List<CC.PlayerBookData>(GC.current.dictBook.Values);
		for (int i = 0; i < listBook.Count; ++i) {
			if (!GC.isBookRead(listBook[i].eKey)) continue;

			sb.Append("<color=orange><" + GC.GetBookName(listBook[i].eKey, false) + "></color>\n" + GC.GetBookDesc(listBook[i].eKey) + "\n\n");
		}
		textBookDesc.text			= sb.ToString();
		rtBook.sizeDelta			= new Vector2(rtBook.sizeDelta.x, sb.Length == 0 ? 0 : textBookDesc.preferredHeight);

		// 유닛 밴 정보
		sb.Length = 0;

		// The two ban lists are merged. Remove drops only the first entry equal to 21, so a second
		// copy would still be listed.
		var listUnitBan				= new List<short>();
		listUnitBan.AddRange(GC.current.listBanMonster);
		listUnitBan.AddRange(GC.current.listBanUnlockMonster);
		listUnitBan.Remove((short)21);
		// Names are comma-joined, with no separator after the last one.
		for (int i = 0; i < listUnitBan.Count; ++i) {
			sb.Append(BData.GetUnit(listUnitBan[i]).strName);
			if (i != listUnitBan.Count - 1) sb.Append(", ");
		}
		// The orange wrapper and trailing blank lines are added only when there is at least one
		// name, so an empty list leaves empty text and a zero height.
		textUnitBanDesc.text		= sb.Length > 0 ? "<color=orange>" + sb.ToString() + "</color>\n\n" : string.Empty;
		rtUnitBan.sizeDelta			= new Vector2(rtUnitBan.sizeDelta.x, sb.Length == 0 ? 0 : textUnitBanDesc.preferredHeight);

		// 룸 밴 정보
		sb.Length = 0;

		var listRoomBan				= new List<CC.RoomKey>();
		listRoomBan.AddRange(GC.current.listBanRoom);
		listRoomBan.AddRange(GC.current.listBanUnlockRoom);
		for (int i = 0; i < listRoomBan.Count; ++i) {
			sb.Append(BData.GetRoom(listRoomBan[i]).strName);
			if (i != listRoomBan.Count - 1) sb.Append(", ");
		}
		textRoomBanDesc.text		= sb.Length > 0 ? "<color=orange>" + sb.ToString() + "</color>\n\n" : string.Empty;
		// Unlike the unit section, the text rect itself is first resized to its preferred height.
		// The panel's height is then that height plus 80, or plus 60 when the list is empty; for
		// example, a 40-high text gives 120.
		textRoomBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textRoomBanDesc.preferredHeight);
		rtRoomBan.sizeDelta			= new Vector2(rtUnitBan.sizeDelta.x, (sb.Length == 0 ? 60 : 80) + textRoomBanDesc.rectTransform.sizeDelta.y);

		// 유물 밴 정보
		sb.Length = 0;

		var listRelicBan			= new List<CC.RelicKey>();
		listRelicBan.AddRange(GC.current.listBanRelic);
		listRelicBan.AddRange(GC.current.listBanUnlockRelic);
		for (int i = 0; i < listRelicBan.Count; ++i) {
			sb.Append(BData.GetRelic(listRelicBan[i]).strName);
			if (i != listRelicBan.Count - 1) sb.Append(", ");
		}
		// The relic section repeats the room section's wrapping and 60/80 sizing.
		textRelicBanDesc.text		= sb.Length > 0 ? "<color=orange>" + sb.ToString() + "</color>\n\n" : string.Empty;
		textRelicBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textRelicBanDesc.preferredHeight);
		rtRelicBan.sizeDelta		= new Vector2(rtRelicBan.sizeDelta.x, (sb.Length == 0 ? 60 : 80) + textRelicBanDesc.rectTransform.sizeDelta.y);

		// 장비 밴
		sb.Length = 0;

		var listEquipmentBan		= new List<short>();
		// Only the unlock list feeds equipment bans, unlike the unit, room and relic sections,
		// which merge two lists.
		listEquipmentBan.AddRange(GC.current.listBanUnlockEquip);
		for (int i = 0; i < listEquipmentBan.Count; ++i) {
			sb.Append(BData.GetEquipment(listEquipmentBan[i]).strName);
			if (i != listEquipmentBan.Count - 1) sb.Append(", ");
		}
		textEquipmentBanDesc.text		= sb.Length > 0 ? "<color=orange>" + sb.ToString() + "</color>\n\n" : string.Empty;
		textEquipmentBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textEquipmentBanDesc.preferredHeight);
		rtEquipmentBan.sizeDelta		= new Vector2(rtRelicBan.sizeDelta.x, (sb.Length == 0 ? 60 : 80) + textEquipmentBanDesc.rectTransform.sizeDelta.y);

		// 스킬 밴
		sb.Length = 0;

		var listSkillBan					= new List<CC.SkillKey>();
		listSkillBan.AddRange(GC.current.listBanUnlockSkill);
		for (int i = 0; i < listSkillBan.Count; ++i) {
			sb.Append(BData.GetSkill(listSkillBan[i]).strName);
			if (i != listSkillBan.Count - 1) sb.Append(", ");
		}
		textSkillBanDesc.text				= sb.Length > 0 ? "<color=orange>" + sb.ToString() + "</color>\n\n" : string.Empty;
		textSkillBanDesc.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textSkillBanDesc.preferredHeight);
		// Skills use 100 instead of 80 as the non-empty base; the empty base stays 60.
		rtSkillBan.sizeDelta				= new Vector2(rtRelicBan.sizeDelta.x, (sb.Length == 0 ? 60 : 100) + textSkillBanDesc.rectTransform.sizeDelta.y);
	}

	protected override void Update() {
		base.Update();

		// Escape closes the popup only while this page is the focused page, so a page focused
		// above it keeps the key.
		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this) {
			OnClose();
		}
	}
#endregion
//----------------------------------------------------------------//
#region UI Events
	public void OnClose() {
		// This pops whichever page is on top of the UI stack.
		UIMgr.RemoveTop();
	}

	public void OnScrollRebirth() {
		// Each tab handler marks its own tab white and the other three gray. It then sets the
		// content's y to the absolute y of that section's title minus 35, leaving x unchanged.
		imgTapRebirth.color			= Color.white;
		imgTapBook.color			= imgTapBan.color = imgTapBeyond.color = Color.gray;

		rtContent.anchoredPosition	= new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtRebirthAbilityTitle.anchoredPosition.y) - 35);
	}

	public void OnScrollBook() {
		imgTapBook.color			= Color.white;
		imgTapBan.color				= imgTapRebirth.color = imgTapBeyond.color = Color.gray;

		rtContent.anchoredPosition	= new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtBookTitle.anchoredPosition.y) - 35);
	}

	public void OnScrollBan() {
		imgTapBan.color				= Color.white;
		imgTapRebirth.color			= imgTapBook.color = imgTapBeyond.color = Color.gray;

		rtContent.anchoredPosition	= new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtUnitBanTitle.anchoredPosition.y) - 35);
	}

	public void OnScrollBeyond() {
		imgTapBeyond.color			= Color.white;
		imgTapBan.color				= imgTapRebirth.color = imgTapBook.color = Color.gray;

		// Start hides this title when the demon lord is not beyond, and hides its tab as well.
		rtContent.anchoredPosition	= new Vector2(rtContent.anchoredPosition.x, Mathf.Abs(rtBeyondTitle.anchoredPosition.y) - 35);
	}
#endregion
}
