/*
 * A dictionary popup that shows one category of game data at a time (monsters, heroes, relics,
 * rooms, equipment, fallen heroes or worlds), read from BData and checked against the current save
 * in GC.current. A tab click sets nowKind and calls SettingList, which highlights the matching
 * button and tab, switches between the normal and world layouts, and calls that category's Set
 * method. Each Set method first hides every pooled entry through ResetList. It then takes entries
 * back out through GetDicItem or nextWorld, which reuse inactive objects and clone the first one
 * when none are free. Clicking an entry opens a detail card through the Show methods, which share
 * sSelectUnitID and bSelectPrisoner with ShowPrionser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupDic : UIPage
{
	/// <summary>
	/// Assigned in Awake, so it holds whichever instance awoke last.
	/// </summary>
	public static PopupDic obj;
	/// <summary>
	/// Entry pool for every non-world category; an inactive entry counts as free. It must hold at
	/// least one element, because GetDicItem clones element 0 when the pool runs out.
	/// </summary>
	public List<DicItem> listDicItem;
	public GameObject bgDetail;
	public ScrollItemCard cardItem;
	public RectTransform rectTranitems;
	/// <summary>
	/// Indexed in step with goTabs: 0 monster, 1 hero, 2 relic, 3 room, 4 equipment, 5 fallen hero,
	/// 6 world. goTabs needs at least btList.Count elements.
	/// </summary>
	public List<Button> btList;
	public List<GameObject> goTabs;
	public Color ColorkindButtonOn;
	public Color ColorkindButtonOff;
	/// <summary>
	/// Category on screen; its value at Start decides the first list built, and each Onclick
	/// handler does nothing when asked for this same kind.
	/// </summary>
	public DicKinds nowKind;
	public Tooltip tooltip;

	public Text textTitle;
	public Text textCateMonster;
	public Text textCateHero;
	public Text textCateRelic;
	public Text textCateRoom;
	public Text textCateEquip;
	public Text textCateFallenHero;
	public Text textCateWorld;

	public Button btnPrisoner;

	public GameObject goNormalDic;
	public GameObject goNormalScrollPick;
	public GameObject goWorldDic;
	public GameObject goWorldScrollPick;

	/// <summary>
	/// World entry pool, with the same inactive-means-free rule as listDicItem.
	/// </summary>
	public List<ScrollItemWorld> listWorld;

	/// <summary>
	/// True while the detail card shows the prisoner version; ShowPrionser flips it and CloseDetail
	/// clears it.
	/// </summary>
	bool bSelectPrisoner;
	/// <summary>
	/// Hero shown in the detail panel, with 0 meaning none, which makes ShowPrionser return early.
	/// </summary>
	short sSelectUnitID;

	/// <summary>
	/// Returns the first inactive pooled world entry, or clones listWorld[0] and appends the clone.
	/// Handing out an entry does not mark it used, so if the caller leaves it inactive, the next
	/// call returns the same entry.
	/// </summary>
	public ScrollItemWorld nextWorld {
		get {
			for(int i=0;i<listWorld.Count;i++) {
				if(listWorld[i].gameObject.activeSelf ==false) {
					return listWorld[i];
				}
			}

			// 없을경우
			GameObject instant = Instantiate(listWorld[0].gameObject);
			// Passing false keeps the clone's local values, which are then copied from the
			// template so the layout treats it like the original.
			instant.transform.SetParent(listWorld[0].transform.parent, false);
			instant.transform.localScale = Vector2.one;
			instant.transform.localPosition = listWorld[0].transform.localPosition;

			ScrollItemWorld itemWorld = instant.GetComponent<ScrollItemWorld>();
			listWorld.Add(itemWorld);
			
			return itemWorld;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		obj = this;
	}

	protected override void Start ()
	{
		base.Start();
		// Builds the list for the initial nowKind before the tab labels are filled in.
		ResetAll();

		textCateMonster.text = BData.GetStrings("UI0012");
		textCateHero.text = BData.GetStrings("UI0103");
		textCateRelic.text = BData.GetStrings("UI0010");
		textCateRoom.text = BData.GetStrings("UI0071");
		textCateEquip.text = BData.GetStrings("UI0156");
		textTitle.text = BData.GetStrings("UI0118");
		textCateFallenHero.text = BData.GetStrings("ui_fallen_hero");
		textCateWorld.text = BData.GetStrings("ui_world");
	}

	protected override void Update()
	{
		base.Update();
		// Escape only closes this page while UIMgr reports it as focused, so a page opened above
		// it is left alone.
		if (Input.GetKeyDown(KeyCode.Escape) && UIMgr.focused == this)
		{
			OnClose();
		}
	}

	public void ResetAll() {
		bgDetail.SetActive(false);
		ResetList();
		SettingList();
	}
	/// <summary>
	/// Moves the scroll content back to the origin, fades every tab button to alpha 0 while keeping
	/// its colour, and hides every tab before re-showing the selected one. The scroll sound plays
	/// on every call, including the one from Start.
	/// </summary>
	void SettingList() {
		rectTranitems.localPosition = Vector3.zero;
		for (int i=0;i<btList.Count;i++)
		{
			btList[i].image.color = new Color(btList[i].image.color.r, btList[i].image.color.g, btList[i].image.color.b, 0);
			goTabs[i].SetActive(false);
		}
		if(nowKind == DicKinds.eWorld) {
			goNormalDic.SetActive(false);
			goWorldDic.SetActive(true);
			goNormalScrollPick.gameObject.SetActive(false);
			goWorldScrollPick.gameObject.SetActive(true);
		} else {
			goWorldDic.SetActive(false);
			goNormalDic.SetActive(true);
			goNormalScrollPick.gameObject.SetActive(true);
			goWorldScrollPick.gameObject.SetActive(false);
		}

		switch(nowKind)
		{
			case DicKinds.eMonster:
				btList[0].image.color = new Color(btList[0].image.color.r, btList[0].image.color.g, btList[0].image.color.b, 1);
				goTabs[0].SetActive(true);
				SetMonster();
				break;
			case DicKinds.eHero:
				btList[1].image.color = new Color(btList[1].image.color.r, btList[1].image.color.g, btList[1].image.color.b, 1);
				goTabs[1].SetActive(true);
				SetHero();
				break;
			case DicKinds.eRelic:
				btList[2].image.color = new Color(btList[2].image.color.r, btList[2].image.color.g, btList[2].image.color.b, 1);
				goTabs[2].SetActive(true);
				SetRelic();
				break;
			case DicKinds.eRoom:
				btList[3].image.color = new Color(btList[3].image.color.r, btList[3].image.color.g, btList[3].image.color.b, 1);
				goTabs[3].SetActive(true);
				SetRoom();
				break;
			case DicKinds.eEquipment:
				btList[4].image.color = new Color(btList[4].image.color.r, btList[4].image.color.g, btList[4].image.color.b, 1);
				goTabs[4].SetActive(true);
				SetEquipment();
				break;
			case DicKinds.eFallenHero:
				btList[5].image.color = new Color(btList[5].image.color.r, btList[5].image.color.g, btList[5].image.color.b, 1);
				goTabs[5].SetActive(true);
				SetFallenHero();
				break;
			case DicKinds.eWorld:
				btList[6].image.color = new Color(btList[6].image.color.r, btList[6].image.color.g, btList[6].image.color.b, 1);
				goTabs[6].SetActive(true);
				SetWorld();
				break;
		}
		UIMgr.PlaySoundOneShot("DropScroll02");
	}
	public void SetWorld() {
		ResetList();

		// Worlds appear in the dictionary's key enumeration order; no sort is applied.
		List<WorldKey> listWorldKey = new List<WorldKey>(BData.dictWorld.Keys);
		for(int i=0;i<listWorldKey.Count;i++) {
			WorldKey eWorld = listWorldKey[i];
			ScrollItemWorld world = nextWorld;
			// The flag passed is true only when the world is neither in dictLogWorld nor the
			// current eNowWorld.
			world.Init(eWorld, !(GC.current.dictLogWorld.ContainsKey(eWorld) || GC.current.eNowWorld == eWorld));
		}
	}
	public void SetFallenHero()
	{
		ResetList();

		List<UnitData> listUnit = new List<UnitData>(BData.dictUnit.Values);
		List<UnitData> listFallenHero = new List<UnitData>();
		for (int i=0;i<listUnit.Count;i++)
		{
			if(listUnit[i].eUnitType == UnitType.eHeroFallen)
				listFallenHero.Add(listUnit[i]);
		}

		// 등급순으로 소팅
		listFallenHero.Sort((UnitData x, UnitData y) =>
		{
			// Sorts ascending by grade and then by sID; the Reverse after it gives highest grade
			// first, with higher sID first within a grade. Example: (grade 1, id 4), (grade 3, id
			// 2), (grade 3, id 5) end as id 5, id 2, id 4.
			return x.byGrade != y.byGrade ? x.byGrade.CompareTo(y.byGrade) : x.sID.CompareTo(y.sID);
		});
		listFallenHero.Reverse();

		for (int i=0;i<listFallenHero.Count;i++)
		{
			if(listFallenHero[i].bShowDic)
			{
				DicItem item = GetDicItem();
				// Fallen heroes are built with the monster kind and InitMonster.
				item.InitMonster(CC.DicKinds.eMonster, listFallenHero[i], true);
			}
		}
	}
	public void SetHero()
	{
		ResetList();

		// 모든 캐릭터 불러온다
		List<UnitData> listHero = BData.listHero;

		// 유닛 리스트를 등급순으로 소팅
		listHero.Sort((UnitData x, UnitData y) =>
		{
			return x.byGrade != y.byGrade ? x.byGrade.CompareTo(y.byGrade) : x.sID.CompareTo(y.sID);
		});
		listHero.Reverse();

		for (int i=0;i<listHero.Count;i++)
		{
			DicItem item = GetDicItem();
			item.InitHero(CC.DicKinds.eHero, listHero[i], true);
		}
	}
	public void SetEquipment()
	{
		ResetList();

		// 모든 장비 불러온다
		List<EquipmentData> listEquipment = new List<EquipmentData>(BData.dictEquipment.Values);

		// 장비 리스트를 등급순으로 소팅
		listEquipment.Sort((EquipmentData x, EquipmentData y) =>
		{
			return x.byGrade != y.byGrade ? x.byGrade.CompareTo(y.byGrade) : x.sID.CompareTo(y.sID);
		});
		listEquipment.Reverse();

		for (int i=0;i<listEquipment.Count;i++)
		{
			if(listEquipment[i].bShowDic)
			{
				DicItem item = GetDicItem();
				item.InitEquipment(CC.DicKinds.eEquipment, listEquipment[i], true);
			}
		}
	}
	public void SetMonster()
	{
		ResetList();

		// 모든 유닛 불러온다
		List<UnitData> listUnit = new List<UnitData>(BData.dictUnit.Values);
		List<UnitData> listMonster = new List<UnitData>();
		for (int i=0;i<listUnit.Count;i++)
		{
			// Fallen heroes are excluded here so they appear only on their own tab.
			if(listUnit[i].isMonster && listUnit[i].eUnitType != UnitType.eHeroFallen)
				listMonster.Add(listUnit[i]);
		}

		// 몬스터 리스트를 등급순으로 소팅
		listMonster.Sort((UnitData x, UnitData y) =>
		{
			return x.byGrade != y.byGrade ? x.byGrade.CompareTo(y.byGrade) : x.sID.CompareTo(y.sID);
		});
		listMonster.Reverse();

		for (int i=0;i<listMonster.Count;i++)
		{
			if(listMonster[i].bShowDic)
			{
				DicItem item = GetDicItem();
				item.InitMonster(CC.DicKinds.eMonster, listMonster[i], true);
			}
		}
	}
	public void SetRelic() {
		ResetList();

		List<RelicData> listRelic = new List<RelicData>(BData.dictRelic.Values);

		listRelic.Sort((RelicData x, RelicData y) =>
		{
			// Compares strings made of the grade followed by the key, so grades are ordered as
			// text rather than as numbers. For example, grade 10 sorts before grade 2 because "1"
			// precedes "2". Reverse then puts the largest string first.
			return (x.byGrade + string.Empty + x.eKey).CompareTo(y.byGrade + string.Empty + y.eKey);
		});
		listRelic.Reverse();

		for (int i=0;i<listRelic.Count;i++)
		{
			if(listRelic[i].bShowDic)
			{
				DicItem item = GetDicItem();
				item.InitRelic(CC.DicKinds.eRelic, listRelic[i], true);
			}
		}
	}
	public void SetRoom() {
		ResetList();

		List<RoomData> listRoom = new List<RoomData>(BData.dictRoomKind.Values);

		listRoom.Sort((RoomData x, RoomData y) =>
		{
			// Uses the same text-based grade-and-key ordering as SetRelic.
			return (x.byGrade + string.Empty + x.eRoomKey).CompareTo(y.byGrade + string.Empty + y.eRoomKey);
		});
		listRoom.Reverse();

		for (int i=0;i<listRoom.Count;i++)
		{
			// Rooms with grade 99 or type eNone are left out, along with any not flagged bShowDic.
			if(listRoom[i].byGrade != 99 && listRoom[i].eRoomType != RoomType.eNone && listRoom[i].bShowDic)
			{
				DicItem item = GetDicItem();
				item.InitRoom(CC.DicKinds.eRoom, listRoom[i], true);
			}
		}
	}

	/// <summary>
	/// Hides both pools, so no entry from either layout survives a category switch. Every Set
	/// method calls this first, which is why SettingList does not.
	/// </summary>
	void ResetList()
	{
		for (int i=0;i<listDicItem.Count;i++)
			listDicItem[i].gameObject.SetActive(false);
		for (int i=0;i<listWorld.Count;i++)
			listWorld[i].gameObject.SetActive(false);
	}
	/// <summary>
	/// Returns the first inactive entry, or clones listDicItem[0] under the same parent and adds it
	/// to the pool. The entry it returns stays free until the caller's Init leaves it active.
	/// </summary>
	DicItem GetDicItem()
	{
		DicItem item = null;
		for (int i=0;i<listDicItem.Count;i++)
		{
			if(listDicItem[i].gameObject.activeSelf == false)
				return listDicItem[i];
		}
		
		GameObject instant = Instantiate(listDicItem[0].gameObject);
		RectTransform rtTrans = instant.transform as RectTransform;
		rtTrans.SetParent(listDicItem[0].transform.parent, false);
		rtTrans.localScale = Vector2.one;
		rtTrans.localPosition = listDicItem[0].transform.localPosition;
		
		item = instant.GetComponent<DicItem>();
		listDicItem.Add(item);
		return item;
	}
	
	/// <summary>
	/// Clearing sSelectUnitID makes a later ShowPrionser call a no-op until a hero is shown again.
	/// </summary>
	public void CloseDetail() {
		cardItem.isClick = false;
		bgDetail.SetActive(false);
		sSelectUnitID = 0;
		bSelectPrisoner = false;
	}
	public void OnClose() {
		UIMgr.PlaySoundOneShot("Sword confirm");
		UIMgr.RemoveTop();
	}

	/// <summary>
	/// Builds a comma-terminated key list for the tooltip; starting skills 3 and 7 give
	/// "SkillKey3,SkillKey7,". The prisoner button shows only for a hero that has a unit at its sID
	/// plus 10000 (hero 12 needs unit 10012). It is clickable only when that sID is in
	/// listLogPrisoner.
	/// </summary>
	public void ShowUnitDetail(UnitData data) {
		btnPrisoner.gameObject.SetActive(false);

		bgDetail.SetActive(true);
		cardItem.InitUnitCardForDic(data, 1, false, false, false);
		string strSkillKeys = string.Empty;
		for(int i=0;i<data.listStartSkill.Count;i++) {
			strSkillKeys += "SkillKey" + data.listStartSkill[i] + ",";
		}
		GC.SetTooltip(strSkillKeys, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
		cardItem.isClick = false;
		if(data.isHero) {
			sSelectUnitID = data.sID;
			btnPrisoner.gameObject.SetActive(BData.dictUnit.ContainsKey((short)(data.sID + 10000)));
		}
		btnPrisoner.interactable = GC.current.listLogPrisoner.Contains(data.sID);
	}
	/// <summary>
	/// Hides the prisoner button and uses "RelicKey" plus the relic key as the tooltip key.
	/// </summary>
	public void ShowRelicDetail(RelicData data) {
		btnPrisoner.gameObject.SetActive(false);

		bgDetail.SetActive(true);
		GC.SetTooltip("RelicKey" + data.eKey, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
		cardItem.InitRelicCardForDic(data.eKey, false);
		cardItem.isClick = false;
	}
	/// <summary>
	/// The room's description string is passed to the tooltip directly, not built from keys.
	/// </summary>
	public void ShowRoomDetail(RoomData data) {
		btnPrisoner.gameObject.SetActive(false);

		bgDetail.SetActive(true);
		cardItem.InitRoomCardForDic(data.eRoomKey, 1);
		GC.SetTooltip(data.strDesc, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
		cardItem.isClick = false;

	}
	/// <summary>
	/// Builds the same comma-terminated "SkillKey" list as ShowUnitDetail, taken from the
	/// equipment's skills.
	/// </summary>
	public void ShowEquipmentDetail(EquipmentData data)
	{
		btnPrisoner.gameObject.SetActive(false);

		bgDetail.SetActive(true);
		cardItem.InitEquipmentCardForDic(data, 1);
		string strSkillKeys = string.Empty;
		for(int i=0;i<data.listSkill.Count;i++) {
			strSkillKeys += "SkillKey" + data.listSkill[i] + ",";
		}
		GC.SetTooltip(strSkillKeys, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
		cardItem.isClick = false;
	}

	/// <summary>
	/// Every Onclick tab handler returns when its kind is already shown, which skips the rebuild
	/// and the sound.
	/// </summary>
	public void OnclickShowMonsters()
	{
		if(nowKind == DicKinds.eMonster)
			return;

		nowKind = DicKinds.eMonster;
		SettingList();
	}
	public void OnclickShowHeros()
	{
		if(nowKind == DicKinds.eHero)
			return;

		nowKind = DicKinds.eHero;
		SettingList();
	}
	public void OnclickShowRelics()
	{
		if(nowKind == DicKinds.eRelic)
			return;

		nowKind = DicKinds.eRelic;
		SettingList();
	}
	public void OnclickShowRooms()
	{
		if(nowKind == DicKinds.eRoom)
			return;

		nowKind = DicKinds.eRoom;
		SettingList();
	}
	public void OnclickShowEquipments()
	{
		if(nowKind == DicKinds.eEquipment)
			return;

		nowKind = DicKinds.eEquipment;
		SettingList();
	}
	public void OnclickShowFallenHero() {
		if(nowKind == DicKinds.eFallenHero) {
			return;
		}

		nowKind = DicKinds.eFallenHero;
		SettingList();
	}
	public void OnclickShowWorld() {
		if(nowKind == DicKinds.eWorld) {
			return;
		}

		nowKind = DicKinds.eWorld;
		SettingList();
	}

	/// <summary>
	/// Toggles the detail card between the prisoner card and the normal unit card for the selected
	/// hero. Switching back rebuilds the skill tooltip and card as ShowUnitDetail does; switching
	/// to the prisoner view leaves the tooltip as it was.
	/// </summary>
	public void ShowPrionser()
	{
		if(sSelectUnitID == 0)
			return;

		if(BData.GetUnit(sSelectUnitID).isHero == false)
			return;

		UnitData dataUnit = BData.GetUnit(sSelectUnitID);
		bSelectPrisoner = !bSelectPrisoner;
		if(bSelectPrisoner == true)
		{
			cardItem.InitPrisonerCard(CC.CardCmd.ePlayerPrisonerView, sSelectUnitID, 0, 1, false);
		}
		else
		{
			string strSkillKeys = string.Empty;
			for(int i=0;i<dataUnit.listStartSkill.Count;i++) {
				strSkillKeys += "SkillKey" + dataUnit.listStartSkill[i] + ",";
			}
			GC.SetTooltip(strSkillKeys, cardItem.transform as RectTransform, bgDetail.transform as RectTransform);
			cardItem.InitUnitCardForDic(dataUnit, 1, false, false, false);
		}
	}

	/// <summary>
	/// Entries whose isViewable is false ignore clicks. Otherwise the world's name and description
	/// tooltip is anchored to the entry inside goWorldDic.
	/// </summary>
	public void OnClickWorld(ScrollItemWorld item) {
		if(!item.isViewable) {
			return;
		}

		string strDesc = GC.GetWorldDesc(item.eKey);
		string strName = BData.GetWorld(item.eKey).strName;
		GC.SetSimpleTooltip(strName, strDesc, item.transform as RectTransform, goWorldDic.transform as RectTransform, false, transform as RectTransform);
	}
}
