using System;
using System.Collections;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card of the card lists: a monster, room, prisoner, relic, equipment, book or a plain card.
/// </summary>
public class ScrollItemCard : MonoBehaviour
{
	public Button btnCard;
	public Image imgMonEquipment;
	public Button btnMonEquipment;
	public GameObject goNew;
	[HideInInspector] public PlayerMonsterData dataPlayerMonster;
	[HideInInspector] public string strTooltip = "";
	[HideInInspector] public string strEquipTooltip = "";
	public bool isClick { get; set; }

	CardCmd eCmd;
	// The prisoner and the torture tool of a torture card.
	long uPrisonerUID;
	TortureToolKey eTortureTool;
	// What picking the card selects, where it can be picked.
	ItemType eSelectType;
	object objSelect;

	/// <summary>
	/// Shows the card: its title and text on the card's button, not picked.
	/// </summary>
	void Show(CardCmd eCmd, string strTitle, string strDesc, ItemType eType = ItemType.eNone, object obj = null)
	{
		this.eCmd = eCmd;
		eSelectType = eType;
		objSelect = obj;
		isClick = false;
		gameObject.SetActive(true);
		btnCard.GetComponent<Text>().text = strDesc == "" ? strTitle : strTitle + "\n" + strDesc;
	}

	public RectTransform rtTransform
	{
		get { return transform as RectTransform; }
	}

	// The badge of a card got today.
	public void isNew(bool bNew)
	{
		goNew.SetActive(bNew);
	}

	/// <summary>
	/// Picks the card: the others are let go, the page selects what it gives and offers to confirm; a second
	/// click lets it go. The compose, equipment swap, special modification and torture screens take their
	/// picks their own way.
	/// </summary>
	public void OnClick()
	{
		if (!btnCard.enabled || !btnCard.interactable)
			return;
		// A card of the card list popup shows its tooltip there.
		if (UIMgr.focused is PopupCardList popupList)
		{
			popupList.OnClick(this);
			return;
		}
		pageDefence page = pageDefence.obj;
		switch (eCmd)
		{
			// A result of the choice compose is chosen on the compose screen itself.
			case CardCmd.eMonComposeChoice:
				page.AllCardUnClick();
				isClick = true;
				page.SelectMonComposeChoice(dataPlayerMonster, true);
				return;
			case CardCmd.eMonComposeItem:
			case CardCmd.eMWComposeItem:
				PickMaterial(page);
				return;
			// The equipment swap takes two monsters; a chosen one is let go from its slot.
			case CardCmd.eEquipChangeItem:
				page.SelectEquipmentChangeUnit(dataPlayerMonster);
				return;
			// A material goes to the first empty slot that asks for its kind.
			case CardCmd.eMonModiMaterial:
				SpecialModiSlot slot = page.itemSpecialMonsterModi.listMaterialItem.Find(item => item.uSelectID == 0 && item.sUnitID == dataPlayerMonster.sID);
				if (slot != null)
					slot.uSelectID = dataPlayerMonster.uID;
				page.RefreshSpecialMonsterModiMaterial();
				return;
			case CardCmd.eMaterialPrisoner:
				page.SelectTorturePrisoner(uPrisonerUID, isClick);
				return;
			case CardCmd.eMaterialTortureTool:
				page.SelectTortureTool(eTortureTool, isClick);
				return;
			case CardCmd.eMaterialTortureMonster:
				page.SelectTortureMosnter(dataPlayerMonster.uID, isClick);
				return;
		}
		if (this == page.itemEquipChangeFirst || this == page.itemEquipChangeSecond)
		{
			page.RemoveEquipmentChangeUnit(this);
			return;
		}
		// A card of the card selector is picked with its own command, which the confirm runs (a battle reward deals
		// rooms, eggs, composes and more in one selector); elsewhere a card that only shows something picks nothing.
		if (page.listCardSelectItem.Contains(gameObject))
			page.eCardSelectCmd = eCmd;
		else if (eSelectType == ItemType.eNone)
			return;
		// Each card screen has its own confirm button.
		GameObject goConfirm = GC.eDungeonUIType == UIActionType.eCompareAndList ? page.goMWComposeConfirm
			: GC.eDungeonUIType == UIActionType.eViewCardList ? page.goPlayerCardListSelect : page.goCardSelectSave;
		if (isClick)
		{
			isClick = false;
			page.SetSelectItem(eSelectType, null, true);
			goConfirm.SetActive(false);
			return;
		}
		page.AllCardUnClick();
		isClick = true;
		page.SetSelectItem(eSelectType, objSelect);
		goConfirm.SetActive(true);
	}

	/// <summary>
	/// A compose material is picked, or let go: two at most; the confirm shows when the materials are complete.
	/// </summary>
	void PickMaterial(pageDefence page)
	{
		List<PlayerMonsterData> list = page.listComposeMon;
		if (list.Contains(dataPlayerMonster))
			list.Remove(dataPlayerMonster);
		else if (list.Count < 2)
			list.Add(dataPlayerMonster);
		isClick = list.Contains(dataPlayerMonster);
		bool bMonster = eCmd == CardCmd.eMonComposeItem;
		page.SetTopDesc(true, BData.GetStrings(bMonster ? "UI0148" : "UI0155").Replace("[V1]", list.Count.ToString()).Replace("[V2]", "2"));
		if (bMonster)
		{
			page.SortMonsterComposeList(true);
			page.goMonsterComposeSelect.SetActive(list.Count == 2);
		}
		else
			page.goMWComposeConfirm.SetActive(list.Count > 0);
	}

	public void OnUnClick()
	{
		isClick = false;
	}

	public void InitUnitCard(CardCmd eCmd, PlayerMonsterData data, object objBefore = null, bool bCompare = false, int nLvDiff = 0, int nHpDiff = 0, int nAtkDiff = 0, int nDefDiff = 0, float fExp = -1f, float fScale = 1f, PlayerEquipmentData dataNewEquip = null, List<SkillKey> listNewSkill = null)
	{
		dataPlayerMonster = data;
		strTooltip = string.Join(",", data.listSkill.ConvertAll(e => "SkillKey" + e));
		BattleStat stat = GC.GetBaseStat(data, data.bUpgrade, data.nUpgrade, data == GC.current.dataMW);
		Show(eCmd, BData.GetStrings(BData.GetUnit(data.sID).strName) + " Lv" + data.nLevel, "HP " + Mathf.CeilToInt(stat.fCalcHP) + " ATK " + Mathf.CeilToInt(stat.fCalcAtk) + " DEF " + Mathf.CeilToInt(stat.fCalcDef), ItemType.eUnit, data);
	}

	public void InitRoomCard(CardCmd eCmd, PlayerAreaData data, bool bCompare = false, int nLvGain = 0, float fExp = 0f, float fScale = 1f)
	{
		RoomData dataRoom = BData.GetRoom(data.eRoomID);
		Show(eCmd, BData.GetStrings(dataRoom.strName) + " Lv" + data.nLevel, BData.GetStrings(dataRoom.strDesc), ItemType.eRoom, data);
	}

	public void InitPrisonerCard(CardCmd eCmd, short sID, long uID = 0, float fScale = 1f, bool isTorture = false)
	{
		uPrisonerUID = uID;
		Show(eCmd, BData.GetStrings(BData.GetUnit(sID).strName), "", ItemType.eHero, sID);
	}

	public void InitEquipmentCard(CardCmd eCmd, PlayerEquipmentData data)
	{
		EquipmentData dataEquip = BData.GetEquipment(data.sID);
		Show(eCmd, BData.GetStrings(dataEquip.strName), "HP " + dataEquip.nHP + " ATK " + dataEquip.nAttack + " DEF " + dataEquip.nDefence, ItemType.eEquipment, data);
	}

	public void InitRelicCard(CardCmd eCmd, RelicKey eKey, bool bNew = false)
	{
		strTooltip = "RelicKey" + eKey;
		Show(eCmd, BData.GetStrings(BData.GetRelic(eKey).strName), GC.GetRelicDesc(eKey), ItemType.eRelic, eKey);
	}

	public void InitSimpleCard(CardCmd eCmd, string strTitle, string strSub, string strDesc, Sprite img, Vector2 vSize, float fScale = 1f, TortureToolKey eTool = TortureToolKey.eNone)
	{
		eTortureTool = eTool;
		Show(eCmd, strTitle, strSub + (strSub != "" && strDesc != "" ? "\n" : "") + strDesc, eCmd == CardCmd.eEgg ? ItemType.eEgg : ItemType.eNone, (short)1);
	}

	public void InitBookCard(CardCmd eCmd, BookKey eKey)
	{
		Show(eCmd, GC.GetBookName(eKey, true), GC.GetBookDesc(eKey), ItemType.eBook, eKey);
	}

	// The choice of the plain compose, whose result is drawn.
	public void InitMonComposeCard(CardCmd eCmd)
	{
		dataPlayerMonster = null;
		Show(eCmd, BData.GetStrings("ui_mon_compose_random"), "");
	}

	public void InitUnitCardForDic(UnitData data, float fScale = 1f, bool bPrisoner = false, bool bFallen = false, bool bLock = false)
	{
		Show(CardCmd.None, BData.GetStrings(data.strName), "HP " + data.fHPBase + " ATK " + data.fATKBase + " DEF " + data.fDEFBase);
	}

	public void InitRelicCardForDic(RelicKey eKey, bool bLock = false)
	{
		InitRelicCard(CardCmd.None, eKey);
	}

	public void InitRoomCardForDic(RoomKey eKey, float fScale = 1f)
	{
		Show(CardCmd.None, BData.GetStrings(BData.GetRoom(eKey).strName), BData.GetStrings(BData.GetRoom(eKey).strDesc));
	}

	public void InitEquipmentCardForDic(EquipmentData data, float fScale = 1f)
	{
		Show(CardCmd.None, BData.GetStrings(data.strName), "HP " + data.nHP + " ATK " + data.nAttack + " DEF " + data.nDefence);
	}

	// What the card's change makes of it.
	public void SetUnitCompareDesc(PlayerMonsterData dataBefore, PlayerMonsterData dataAfter)
	{
		btnCard.GetComponent<Text>().text += "\nLv" + dataBefore.nLevel + " > Lv" + dataAfter.nLevel;
	}

	public void SetRoomCompareDesc(PlayerAreaData dataBefore, PlayerAreaData dataAfter)
	{
		btnCard.GetComponent<Text>().text += "\nLv" + dataBefore.nLevel + " > Lv" + dataAfter.nLevel;
	}

	/// <summary>
	/// Shows the card got as card nIdx of nCount in a row across the screen, for two seconds.
	/// </summary>
	public void ShowAcquire(int nIdx, int nCount, bool bLeftByGap, float fSize)
	{
		float fGap = bLeftByGap ? fSize : 240f;
		rtTransform.anchoredPosition = new Vector2((nIdx - (nCount - 1) * 0.5f) * fGap, 0f);
		rtTransform.localScale = Vector3.one;
		StartCoroutine(HideAfter(2f));
	}

	IEnumerator HideAfter(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		gameObject.SetActive(false);
	}

	// The relic lost shows a second and goes.
	public void ShowDisappearRelic()
	{
		gameObject.SetActive(true);
		StartCoroutine(HideAfter(1f));
	}

	public void ShowTooltip()
	{
		GC.SetTooltip(strTooltip, rtTransform, rtTransform.parent as RectTransform);
	}
}
