/*
 * Drives the defence page's top menus and its room-building and monster-placement steps. Each top
 * bar handler calls BackupUI once to snapshot which objects are active, the area cursors and two
 * top buttons. It then switches panels, and a second click on the same menu, or OnBack, calls
 * RollbackUI to restore that snapshot and the saved UI mode. Room building works through the head
 * of GC.listDungeonSetData: SetBuildArea prepares set, upgrade and change previews, an
 * OnDungeonRoom handler commits one and pops the queue, and DungeonSettingNextWork picks more
 * building, monster placement or the next scene. Placement lists unplaced monsters through
 * RefreshBatchMonsterListSort, which the other placement methods call after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Linq;

public partial class pageDefence : UIMgr
{
	#region Static RollbackUI Func
	/// <summary>
	/// Restores what BackupUI recorded and clears every top menu flag, so the next menu click opens
	/// from a closed state. dictUIActive keeps the keys it already had, while area cursors and top
	/// buttons come from the lists BackupUI rebuilt. After restoring, only the eMonsterSet and
	/// eCompareAndList modes rebuild their lists.
	/// </summary>
	public void RollbackUI()
	{
		// Clearing this lets the next top menu click call BackupUI again and take a fresh
		// snapshot.
		bUIActiveSave = false;
		bTopActionCardMenu = false;
		bTopDungeonMenu = false;
		bTopPlayerMonMenu = false;
		bTopQuestMenu = false;
		bTopRelicInvenMenu = false;
		bTopPlayerPrisonerMenu = false;

		foreach (var pair in dictUIActive)
		{
			pair.Key.SetActive(pair.Value);
		}

		foreach (var aCursor in dictAreaCursor)
		{
			aCursor.Key.SetActive(aCursor.Value);
		}

		foreach(var top in dictTopButton)
		{
			top.Key.interactable = top.Value;
		}

		// The mode is restored before the switch below, so the switch acts on the saved mode
		// rather than the menu being closed.
		GC.eDungeonUIType = eUIActionBak;
		eCardSelectCmd = eCardSelectCmdBak;

		topMenuRollbackButton.SetActive(false);
		UIMgr.PlaySoundOneShot("DropScroll02");

		switch(GC.eDungeonUIType)
		{
		case CC.UIActionType.eMonsterSet:
			RefreshBatchMonsterListSort(true);
			break;
		case CC.UIActionType.eCompareAndList:
			AllCardUnClick();
			SortCompareMonster(true);
			break;
		}
	}

	public void OnBack()
	{
		RollbackUI();
	}

	/// <summary>
	/// Records state for RollbackUI. dictUIActive only has its values refreshed for keys it already
	/// holds, so objects must be registered in it beforehand. Area cursors and the two top buttons
	/// are cleared and rebuilt each time. The keys are copied to a list first so the loop does not
	/// write to the dictionary while enumerating it.
	/// </summary>
	private void BackupUI(bool bShowRollback = true)
	{
		topMenuRollbackButton.SetActive(bShowRollback);

		List<GameObject> ui = new List<GameObject>(dictUIActive.Keys);
		for(int i = 0; i < ui.Count; i++)
		{
			dictUIActive[ui[i]] = ui[i].activeSelf;
		}

		dictAreaCursor.Clear();
		List<Area> area = new List<Area>(dictArea.Values);
		for (int i = 0; i < area.Count; i++)
		{
			dictAreaCursor.Add(area[i].goBuildChk, area[i].goBuildChk.activeSelf);
		}

		dictTopButton.Clear();
		dictTopButton.Add(btnTopBarActionCard, btnTopBarActionCard.interactable);
		dictTopButton.Add(btnTopBarDungeon, btnTopBarDungeon.interactable);

		bUIActiveSave = true;
		eUIActionBak = GC.eDungeonUIType;
		eCardSelectCmdBak = eCardSelectCmd;
	}
	#endregion

	/// <summary>
	/// Stops a running title animation before restarting it, so two coroutines never drive the same
	/// RectTransform. strText is passed through BData.GetStrings as a key, unlike SetTopDesc, which
	/// shows its text unchanged.
	/// </summary>
	public void SetMenuTitle(bool bEnable, string strText)
	{
		if (crMenuTitle != null)
			StopCoroutine(crMenuTitle);

		goMenuTitle.SetActive(bEnable);
		if (!bEnable)
			return;

		txtMenuTitle.text = BData.GetStrings(strText);
		crMenuTitle = StartCoroutine(ShowMenuTitle());
	}

	/// <summary>
	/// Over one second of unscaled time, so it also runs while the time scale is zero, the title
	/// slides from y -166 (fRate 0) to -76 (fRate 1). Its text scales from 0 to 1 at the same time.
	/// </summary>
	IEnumerator ShowMenuTitle()
	{
		float fTime = 0f;
		float fRate = 0f;

		RectTransform rt = goMenuTitle.transform as RectTransform;
		while(fTime < 1f)
		{
			// Clamping makes the last frame land exactly on the end pose and ends the loop.
			fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime, 0f, 1f);
			fRate = Easing.Exponential.Out(fTime);

			rt.anchoredPosition = new Vector2(0f, -166f + (90f * fRate));
			txtMenuTitle.transform.localScale = Vector3.one * fRate;

			yield return null;
		}
	}

	public void SetTopDesc(bool bEnable, string strText = "")
	{
		goTopDesc.SetActive(bEnable);
		if (!bEnable)
			return;

		txtTopDesc.text = strText;
	}

	/// <summary>
	/// Puts the banner at zero width and y -230 before animating. A repeated call stops the
	/// previous animation, so it always restarts from this pose.
	/// </summary>
	public void SetTopWorldDesc(bool bEnable, string strText = "", Sprite imgThumb = null)
	{
		if (crTopWorld != null)
			StopCoroutine(crTopWorld);

		goTopWorldDesc.SetActive(bEnable);
		if (!bEnable)
			return;

		rtTopWorld.localScale = new Vector2(0f, 1f);
		rtTopWorld.anchoredPosition = new Vector2(0f, -230f);
		textTopWorldDesc.text = strText;

		// thumb
		imgTopWorldThumb.sprite = imgThumb;

		crTopWorld = StartCoroutine(ShowTopWorldDesc());
	}

	/// <summary>
	/// Runs in three phases. After a one second WaitForSeconds, which follows scaled time, the
	/// width grows from 0 to 1 in a quarter second of unscaled time. After a 1.5 second wait, the
	/// banner rises by 240 units, from y -230 to 10, over a third of a second with quintic easing.
	/// </summary>
	IEnumerator ShowTopWorldDesc()
	{
		yield return new WaitForSeconds(1f);

		float fTime = 0f;
		while (true)
		{
			fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 4f), 1f);

			rtTopWorld.localScale = new Vector2(fTime, 1f);
			Debug.Log(rtTopWorld.localScale);

			// Mathf.Min caps fTime at exactly 1f, so this equality test is reached.
			if (fTime == 1f)
				break;
			yield return null;
		}

		yield return new WaitForSeconds(1.5f);

		fTime = 0f;
		float fRate = 0f;

		float fDefY = -230f;
		float fMoveY = 240f;

		while (true)
		{
			fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * 3f), 1f);
			fRate = Easing.Quintic.Out(fTime);

			rtTopWorld.anchoredPosition = new Vector2(0f, fDefY + (fMoveY * fRate));

			if (fRate == 1f)
				break;

			yield return null;
		}
	}

	public void SetMiddleDesc(bool bEnable, string strText = "")
	{
		goMiddleDesc.SetActive(bEnable);
		if (!bEnable)
			return;

		txtMiddleDesc.text = strText;
	}

	#region Top Bar Menu Method
	/// <summary>
	/// The dungeon, monster, prisoner and action card handlers share one pattern. They snapshot
	/// only when no snapshot is pending and clear the other menus' flags so one menu is open at a
	/// time. A second click on the open menu rolls back instead. This handler also hides every
	/// area's build cursor and shows the dungeon title.
	/// </summary>
	public void OnClickDungeonMenu()
	{
		if(!bUIActiveSave)
			BackupUI();

		bTopPlayerMonMenu = false;
		bTopActionCardMenu = false;
		bTopQuestMenu = false;
		bTopRelicInvenMenu = false;
		bTopPlayerPrisonerMenu = false;

		if(!bTopDungeonMenu)
		{
			UIMgr.PlaySoundOneShot("DropScroll02");
			List<Area> area = new List<Area>(dictArea.Values);
			for (int i = 0; i < area.Count; i++)
			{
				area[i].goBuildChk.SetActive(false);
			}

			SettingUI(CC.UIActionType.eNone, true);
			SetMenuTitle(true, "UI0089");

			bTopDungeonMenu = true;
		}
		else
		{
			RollbackUI();
		}
	}

	public void OnClickMonsterListMenu()
	{
		if(!bUIActiveSave)
			BackupUI();

		bTopDungeonMenu = false;
		bTopActionCardMenu = false;
		bTopQuestMenu = false;
		bTopRelicInvenMenu = false;
		bTopPlayerPrisonerMenu = false;

		// The scroll returns to its start on every click, including the click that closes the
		// menu.
		srTopbarMonListScroll.horizontalNormalizedPosition = 0f;

		if(!bTopPlayerMonMenu)
		{
			UIMgr.PlaySoundOneShot("DropScroll02");
			SettingUI(CC.UIActionType.eTopbarViewCard);
			InitMonsterList();

			bTopPlayerMonMenu = true;
		}
		else
		{
			RollbackUI();
		}
	}

	/// <summary>
	/// Uses the same scroll view and UI mode as the monster list, filled by InitPrisonerList
	/// instead.
	/// </summary>
	public void OnClickPrisonerListMenu()
	{
		if (!bUIActiveSave)
			BackupUI();

		bTopDungeonMenu = false;
		bTopActionCardMenu = false;
		bTopQuestMenu = false;
		bTopRelicInvenMenu = false;
		bTopPlayerMonMenu = false;

		srTopbarMonListScroll.horizontalNormalizedPosition = 0f;

		if (!bTopPlayerPrisonerMenu)
		{
			UIMgr.PlaySoundOneShot("DropScroll02");
			SettingUI(CC.UIActionType.eTopbarViewCard);
			InitPrisonerList();

			bTopPlayerPrisonerMenu = true;
		}
		else
		{
			RollbackUI();
		}
	}

	public void OnClickActionCardMenu()
	{
		if (!bUIActiveSave)
			BackupUI();

		bTopDungeonMenu = false;
		bTopPlayerMonMenu = false;
		bTopQuestMenu = false;
		bTopRelicInvenMenu = false;
		bTopPlayerPrisonerMenu = false;

		if (!bTopActionCardMenu)
		{
			UIMgr.PlaySoundOneShot("DropScroll02");
			SettingUI(CC.UIActionType.eMiniMap);

			bTopActionCardMenu = true;
		}
		else
		{
			RollbackUI();
		}
	}

	/// <summary>
	/// Picks a page by battle mode: the difficulty popup for eNone and eQuest, the challenge view
	/// for eChallenge. Other modes open nothing. The second Init argument is true when
	/// dictHeroUpgrade has any entry.
	/// </summary>
	public void OnClickDifficultMenu()
	{
		PopupDifficult pd;
		if(GC.current.eBattleMode == CC.BattleMode.eNone || GC.current.eBattleMode == CC.BattleMode.eQuest)
		{
			pd = UIMgr.AddPage("PopupDifficult") as PopupDifficult;
			pd.Init(GC.nDifficult, GC.current.dictHeroUpgrade.Count > 0);
		}
		else if(GC.current.eBattleMode == CC.BattleMode.eChallenge)
		{
			PopupChallengeBattle cb = UIMgr.AddPage("PopupChallengeBattle") as PopupChallengeBattle;
			cb.InitViewChallenge(GC.current.eChallengeBatteKey, GC.current.nChallengeBattleDiff);
		}
	}

	public void OnClickRelicInvenMenu()
	{
		UIMgr.AddPage("PopupRelicInven");
	}

	public void OnClickQuestInvenMenu()
	{
		UIMgr.AddPage("PopupQuest");
	}

	public void OnClickRecipeMenu()
	{
		UIMgr.AddPage("PopupRecipe");
	}
	#endregion

	/// <summary>
	/// Throws KeyNotFoundException when no room is registered for the index, so callers must pass a
	/// built area.
	/// </summary>
	public Room GetRoom(long uAreaIdx)
	{
		return dictRoom[uAreaIdx];
	}

	#region OPTION FIELD
	/// <summary>
	/// Mute forces both sources to zero without touching the stored volumes, so unmuting brings
	/// back the saved levels.
	/// </summary>
	public void SetOptionValue()
	{
		if (GC.option.bMute)
		{
			aBgmAudio.volume = 0f;
			aEffectAudio.volume = 0f;
		}
		else
		{
			aBgmAudio.volume = GC.option.fBgmVolume;
			aEffectAudio.volume = GC.option.fEffectVolume;
		}
	}
    #endregion

    #region GAMEOVER FIELD
    /// <summary>
    /// Battle speed becomes the last index of listAttackSpd, the final entry of that list.
    /// </summary>
    public void GameOver()
	{
		bGameOver = true;
		fBattleSpeed = listAttackSpd.Count - 1;

		PopupGameOver po = UIMgr.AddPage("PopupGameOver") as PopupGameOver;
		po.Init(false);
	}
    #endregion

    public void CallDungeonInfo()
    {
        UIMgr.AddPage("PopupDungeonInfo");
    }

    #region ETC FIELD
    /// <summary>
    /// Messages are dropped unless the UI is in battle mode.
    /// </summary>
    void ShowGameMsg(string strMsg)
	{
		if (!GC.eDungeonUIType.Equals(CC.UIActionType.eBattle))
			return;

		GetGameMsgBox().InitMsg(strMsg);
	}

	/// <summary>
	/// Returns the first pooled box whose object is inactive in the hierarchy. When every box is in
	/// use, it clones the first one under the same parent with the same scale and adds it to the
	/// pool, so the pool only grows. listGameMsgBox must hold at least one box.
	/// </summary>
	GameMsgBox GetGameMsgBox()
	{
		GameMsgBox gmb = null;
		for(int i = 0; i < listGameMsgBox.Count; i++)
		{
			if (!listGameMsgBox[i].gameObject.activeInHierarchy)
				return listGameMsgBox[i];
		}

		if(gmb == null)
		{
			GameObject go = Instantiate(listGameMsgBox[0].gameObject);
			RectTransform rt = go.transform as RectTransform;
			rt.SetParent(listGameMsgBox[0].transform.parent, false);
			rt.localScale = listGameMsgBox[0].transform.localScale;

			gmb = go.transform.GetComponent<GameMsgBox>();
			listGameMsgBox.Add(gmb);
		}

		return gmb;
	}
	#endregion

	#region Portal Open
	public Area OpenPortal()
	{
		return null;
	}
    #endregion

    #region MonsterSet
    /// <summary>
    /// Rebuilds the placement list. Rooms below nMaxBatchMonster show their cursor, every shown
    /// item is hidden, and then each sorted monster that is unplaced (uBattleArea 0) and not
    /// isTorture gets an item. Selection prefers a uID match with nSelectBatchMonsterUID, then
    /// position nSelectBatchMonsterPos, then the first item. For example, with no uID match and
    /// position 2, item 0 is picked first and item 2 replaces it. The uID is reset to 0, so it
    /// applies once.
    /// </summary>
    public void RefreshBatchMonsterListSort(bool isInit = true)
	{
		List<Room> room = new List<Room>(dictRoom.Values);
		for (int i = 0; i < room.Count; i++)
		{
			room[i].scArea.srBuildChk.color = new Color(0.44f, 0f, 0f);
			// The cursor shows only while the room has a free slot: a room with max 3 holding 2
			// shows it, and one holding 3 hides it.
			room[i].scArea.goBuildChk.SetActive(room[i].nMaxBatchMonster > room[i].nMonsterCntInRoom);
		}

		listNonLocPlayerMon.Clear();
		for (int j = 0; j < listBatchMonItem.Count; j++)
		{
			if (listBatchMonItem[j].gameObject.activeSelf)
			{
				listBatchMonItem[j].isClick = false;
				listBatchMonItem[j].gameObject.SetActive(false);
			}
		}

		int nBatchCnt = 0;

		List<CC.PlayerMonsterData> data = GC.GetPlayerMonsterList(true);
		mgrSortMonsterSet.Sort(data);

		ScrollItemPlayerMonster itmSelect = null;
		for (int i = 0; i < data.Count; i++)
		{
			if (data[i].uBattleArea != 0)
				continue;

			if (data[i].isTorture)
				continue;

			ScrollItemPlayerMonster itm = GetBatchMon();
			itm.InitItem(data[i], nBatchCnt);
			itm.isClick = false;

			if(nSelectBatchMonsterUID == data[i].uID)
				itmSelect = itm;
			else if(nSelectBatchMonsterPos == nBatchCnt && (itmSelect == null || itmSelect.data.uID != nSelectBatchMonsterUID))
				itmSelect = itm;

			if(itmSelect == null)
				itmSelect = itm;

			nBatchCnt++;
			listNonLocPlayerMon.Add(data[i]);
		}

		if(itmSelect != null)
			itmSelect.SetBattleDisposition(false);

		SettingLeftCard(CC.ItemType.eUnit, (itmSelect != null ? itmSelect.data : null));
		nSelectBatchMonsterUID = 0;
		UIMgr.PlaySoundOneShot("DropScroll02");
	}

	/// <summary>
	/// Moves to the next sort mode, then rebuilds the list in that order.
	/// </summary>
	public void SortMonsterBatch()
	{
		mgrSortMonsterSet.Next();
		RefreshBatchMonsterListSort(false);
	}

	/// <summary>
	/// Without bSkip it only raises the MonRebatch prompt and returns, so a caller must pass true
	/// for anything to change. It then unplaces every placed monster, empties each affected room
	/// while keeping MWUnit in MWRoom, and hides all units except those flagged isMW. It clears the
	/// unit lists and rebuilds the placement list from position 0.
	/// </summary>
	public void PlayerMonsterReBatch(bool bSkip = false)
	{
		if(!bSkip)
		{
			UIMgr.SetYesOrNo("MonRebatch", BData.GetStrings("ui_rebatch_desc"));
			return;
		}

		List<CC.PlayerMonsterData> data = GC.GetPlayerMonsterList(true);
		for (int i = 0; i < data.Count; i++)
		{
			long uAreaID = data[i].uBattleArea;
			if (uAreaID == 0)
				continue;

			// The area is cleared on the monster before its room is emptied. A room holding
			// several monsters is emptied and refreshed once per monster.
			data[i].uBattleArea = 0;

			if (dictRoom[uAreaID].listMonster.Count > 0)
				dictRoom[uAreaID].listMonster.Clear();

			if (MWRoom == dictRoom[uAreaID])
				dictRoom[uAreaID].listMonster.Add(MWUnit);

			dictRoom[uAreaID].RefreshFightPosForMonster();
		}

		for (int i = 0; i < listAllUnit.Count; i++)
		{
			if(!listAllUnit[i].isMW) listAllUnit[i].gameObject.SetActive(false);
		}

		nSelectBatchMonsterPos = 0;
		listAllUnit.Clear();
		listAllHero.Clear();
		listAllMonster.Clear();

		RefreshBatchMonsterListSort(true);
	}

	/// <summary>
	/// Fills fight rooms that allow placement in rounds: each pass calls OnAutoMonsterBatch once
	/// for every open room and counts from its nMonsterCntInRoom. Rooms that have reached
	/// nMaxBatchMonster are dropped. There are at most as many passes as unplaced monsters, and the
	/// loop stops early when no room is left. Example: one room with max 3 holding 1 and two
	/// monsters; pass one brings it to 2, pass two to 3, then the loop ends.
	/// </summary>
	public void AutoMonsterBatch()
	{
		List<Area> lstArea = new List<Area>(dictArea.Values);
		Dictionary<Area, int> dictBatchArea = new Dictionary<Area, int>();
		for(int i = 0; i < lstArea.Count; i++)
		{
			if (lstArea[i].scRoom == null)
				continue;

			CC.RoomData room = BData.GetRoom(lstArea[i].scRoom.eRoom);
			if (room.eRoomKey == CC.RoomKey.eNone)
				continue;
			if (room.eRoomType != CC.RoomType.eFight)
				continue;
			if(lstArea[i].scRoom.isPossibleBatch)
				dictBatchArea.Add(lstArea[i], lstArea[i].scRoom.nMonsterCntInRoom);
		}

		// The pass count comes from listNonLocPlayerMon, filled by the most recent
		// RefreshBatchMonsterListSort.
		int nBatchMonCnt = listNonLocPlayerMon.Count;
		if (dictBatchArea.Count == 0 || nBatchMonCnt == 0)
			return;

		List<Area> lstBatchArea = new List<Area>(dictBatchArea.Keys);
		for (int j = 0; j < nBatchMonCnt; j++)
		{
			List<Area> overArea = new List<Area>();
			for (int i = 0; i < lstBatchArea.Count; i++)
			{
				if (lstBatchArea[i].scRoom.nMaxBatchMonster <= dictBatchArea[lstBatchArea[i]])
				{
					overArea.Add(lstBatchArea[i]);
					continue;
				}

				nSelectBatchMonsterPos = 0;
				lstBatchArea[i].OnAutoMonsterBatch();

				dictBatchArea[lstBatchArea[i]] += 1;
			}

			// Full rooms are removed after the pass rather than inside it, so the index loop above
			// is not shifted mid-iteration.
			for(int i = 0; i < overArea.Count; i++)
			{
				lstBatchArea.Remove(overArea[i]);
				dictBatchArea.Remove(overArea[i]);
			}

			if (lstBatchArea.Count == 0)
				break;
		}

		nSelectBatchMonsterPos = 0;
		RefreshBatchMonster();
		RefreshBatchMonsterListSort();
	}

	/// <summary>
	/// Shows build choices for area uID against the head of GC.listDungeonSetData. An empty area
	/// gets one Set preview. A built area gets Upgrade, which adds the head card's accumulated exp
	/// to the current room, and Change, which puts the head room there carrying the current room's
	/// exp. Both previews are levelled by AutoLevelUpRoom before their cards are filled. With an
	/// empty queue every button and card stays hidden.
	/// </summary>
	public void SetBuildArea(long uID)
	{
		if (uBuildAreaUID > 0)
			dictArea[uBuildAreaUID].goBuildChk.SetActive(false);

		uBuildAreaUID = uID;

		List<Area> area = new List<Area>(dictArea.Values);
		for (int i = 0; i < area.Count; i++)
		{
			area[i].goBuildChk.SetActive(false);
		}

		CC.PlayerAreaData data = GC.GetPlayerAreaData(uBuildAreaUID);
		btnDungeonSet.gameObject.SetActive(false);
		btnDungeonUpg.gameObject.SetActive(false);
		btnDungeonChn.gameObject.SetActive(false);

		itemDungeonSet.gameObject.SetActive(false);
		itemDungeonUpg.gameObject.SetActive(false);
		itemDungeonChn.gameObject.SetActive(false);

		itemLeftCard.gameObject.SetActive(false);
		itemRightCard.gameObject.SetActive(false);

		if (GC.listDungeonSetData.Count < 1)
			return;

		CC.PlayerAreaData chdata = GC.listDungeonSetData[0];

		#region 룸 강화 유물 적용
		bool bRoomUpgradeRelic = false;
		// The relic is consumed as soon as a preview is built, before any choice is committed, and
		// its flag is applied to every prepared copy.
		if(GC.CheckRelic(CC.RelicKey.eUnknowRelic3))
		{
			bRoomUpgradeRelic = true;
			GC.InActiveRelic(CC.RelicKey.eUnknowRelic3);
		}
		#endregion

		if(data.eRoomID == CC.RoomKey.eNone)
		{
			txtDungeonSet.text = BData.GetStrings("UI0158");
			btnDungeonSet.gameObject.SetActive(true);

			// The copy of the queued room takes this area's uID, so committing it builds the
			// queued room in this area.
			dataDungeonSet = chdata.copy;
			dataDungeonSet.uID = data.uID;
			dataDungeonSet.bRoomUpgrade = dataDungeonSet.bRoomUpgrade ? dataDungeonSet.bRoomUpgrade : bRoomUpgradeRelic;	// 이번, 이전 적용
			itemDungeonSet.InitRoomCard(CC.CardCmd.eRoomDetail, dataDungeonSet);
		}
		else
		{
			txtDungeonUpg.text = BData.GetStrings("UI0159");
			btnDungeonUpg.gameObject.SetActive(true);

			txtDungeonChn.text = BData.GetStrings("UI0160");
			btnDungeonChn.gameObject.SetActive(true);

			dataDungeonUpg = data.copy;
			dataDungeonUpg.nNewExp += GC.GetAccuRoomExp(chdata);
			dataDungeonUpg.bRoomUpgrade = dataDungeonUpg.bRoomUpgrade ? dataDungeonUpg.bRoomUpgrade : bRoomUpgradeRelic;	// 이번, 이전 적용

			dataDungeonChn = chdata.copy;
			dataDungeonChn.uID = data.uID;
			dataDungeonChn.nNewExp += GC.GetAccuRoomExp(data);
			dataDungeonChn.bRoomUpgrade = dataDungeonChn.bRoomUpgrade ? dataDungeonChn.bRoomUpgrade : bRoomUpgradeRelic;	// 이번, 이전 적용

			GC.AutoLevelUpRoom(dataDungeonChn);
			GC.AutoLevelUpRoom(dataDungeonUpg);

			// Example: a room at level 2 that auto-levels to 4 shows a gain of 2 levels on its
			// card.
			int nRoomUpgradeLevel = dataDungeonUpg.nLevel - data.nLevel;
			int nRoomChangeLevel = dataDungeonChn.nLevel - chdata.nLevel;

			// The ratio divides by the exp needed at the new level, which the guard checks first.
			float fUpgExp = (dataDungeonUpg.nNewExp > 0 && GC.CalcNeedExpRoom(dataDungeonUpg.eRoomID, dataDungeonUpg.nLevel) > 0)
				? (float)dataDungeonUpg.nNewExp / (float)GC.CalcNeedExpRoom(dataDungeonUpg.eRoomID, dataDungeonUpg.nLevel) : 0f;
			float fChnExp = (dataDungeonChn.nNewExp > 0 && GC.CalcNeedExpRoom(dataDungeonChn.eRoomID, dataDungeonChn.nLevel) > 0)
				? (float)dataDungeonChn.nNewExp / (float)GC.CalcNeedExpRoom(dataDungeonChn.eRoomID, dataDungeonChn.nLevel) : 0f;

			// The cards get unlevelled copies, with the level gain and exp ratio passed as
			// separate arguments.
			itemDungeonUpg.InitRoomCard(CC.CardCmd.eRoomDetail, data.copy, true, nRoomUpgradeLevel, fUpgExp);
			itemDungeonChn.InitRoomCard(CC.CardCmd.eRoomDetail, chdata.copy, true, nRoomChangeLevel, fChnExp);
		}
	}

	/// <summary>
	/// The three commit handlers share one sequence. They create the room from the prepared copy,
	/// drop the head card's dictSaveRoom entry only when its value is 1, and pop the queue head.
	/// They then refresh the dungeon and let DungeonSettingNextWork choose the next step. The
	/// popped head must be the card SetBuildArea used to build the copies.
	/// </summary>
	public void OnDungeonRoomUpg()
	{
		GC.CreateNewPlayerRoom(dataDungeonUpg.uID, dataDungeonUpg);
		if (GC.current.dictSaveRoom.ContainsKey(GC.listDungeonSetData[0]))
		{
			if (GC.current.dictSaveRoom[GC.listDungeonSetData[0]] == 1)
				GC.current.dictSaveRoom.Remove(GC.listDungeonSetData[0]);
		}

		GC.listDungeonSetData.RemoveAt(0);

		RefreshDungeon();
		UIMgr.PlaySoundOneShot("PowerUp04_culture");

		DungeonSettingNextWork(dataDungeonUpg);
		GC.AddLong(CC.ValueKey.eRoomRein);
	}

	/// <summary>
	/// The old room key is read before CreateNewPlayerRoom replaces it. If the old room was a fight
	/// room, the next step forces monster placement.
	/// </summary>
	public void OnDungeonRoomChn()
	{
		CC.RoomKey prevRoom = GC.GetPlayerAreaData(dataDungeonChn.uID).eRoomID;
		GC.CreateNewPlayerRoom(dataDungeonChn.uID, dataDungeonChn);
		if (GC.current.dictSaveRoom.ContainsKey(GC.listDungeonSetData[0]))
		{
			if (GC.current.dictSaveRoom[GC.listDungeonSetData[0]] == 1)
				GC.current.dictSaveRoom.Remove(GC.listDungeonSetData[0]);
		}

		GC.listDungeonSetData.RemoveAt(0);

		RefreshDungeon();
		UIMgr.PlaySoundOneShot("DropScroll02");

		DungeonSettingNextWork(dataDungeonChn, BData.GetRoom(prevRoom).eRoomType == CC.RoomType.eFight);

		if (GC.CheckRelic(CC.RelicKey.eUnknowRelic5))
			GC.AddFloat(CC.ValueKey.eMonsterHP, GC.GetRelicValue01(CC.RelicKey.eUnknowRelic5));

		GC.AddLong(CC.ValueKey.eRoomChange);

		if (BData.GetRoom(dataDungeonChn.eRoomID).eRoomType == CC.RoomType.eFunction)
			GC.SetQuestFail(CC.QuestType.eNoBuildFunctionSurvival);
	}

	public void OnDungeonRoomSet()
	{
		GC.CreateNewPlayerRoom(dataDungeonSet.uID, dataDungeonSet);
		if (GC.current.dictSaveRoom.ContainsKey(GC.listDungeonSetData[0]))
		{
			if (GC.current.dictSaveRoom[GC.listDungeonSetData[0]] == 1)
				GC.current.dictSaveRoom.Remove(GC.listDungeonSetData[0]);
		}

		GC.listDungeonSetData.RemoveAt(0);

		RefreshDungeon();
		DungeonSettingNextWork(dataDungeonSet);

		if (BData.GetRoom(dataDungeonSet.eRoomID).eRoomType == CC.RoomType.eFunction)
			GC.SetQuestFail(CC.QuestType.eNoBuildFunctionSurvival);
	}

	/// <summary>
	/// Chooses the next step. With cards still queued, it returns to building and sets
	/// bDungeonSetToMonSet when the area's placed count differs from the room's nBatchMonster. With
	/// the queue empty, it opens placement when forced or when those counts differ. Otherwise it
	/// shows the room and calls NextScene after 1.5 seconds. Example: empty queue, room needs 2 and
	/// holds 2, not forced, so the third branch runs.
	/// </summary>
	public void DungeonSettingNextWork(CC.PlayerAreaData data, bool bMonsterBatch = false)
	{
		int nCurrentCnt = GC.GetBatchMonsterByArea(data.uID).Count;

		if (GC.listDungeonSetData.Count > 0)
		{
			if (nCurrentCnt != BData.GetRoom(data.eRoomID).nBatchMonster)
				GC.bDungeonSetToMonSet = true;

			SettingUI(CC.UIActionType.eDungeonSet);
			StartCoroutine(ViewBatchRoomMonster(true, 1.5f));
		}
		else if (bMonsterBatch || (GC.listDungeonSetData.Count == 0 && (nCurrentCnt != BData.GetRoom(data.eRoomID).nBatchMonster)))
		{
			SettingUI(CC.UIActionType.eMonsterSet);
			StartCoroutine(ViewBatchRoomMonster(true, .3f));
		}
		else
		{
			StartCoroutine(ViewBatchRoomMonster(false, 1.5f));
			WaitAndActionEnter(1.5f, "NextScene");
		}
	}

	/// <summary>
	/// Without bSave, if any built room holds fewer monsters than its nBatchMonster while unplaced
	/// monsters remain, it raises the MonsterBatch prompt and stops. Otherwise, or with bSave true,
	/// it hides cursors, calls ClearSuccMonster except in challenge mode, resets
	/// bFinishMonsterCompose and advances the scene.
	/// </summary>
	public void SaveMonsterBatch(bool bSave = false)
	{
		List<Area> area = new List<Area>(dictArea.Values);

		if(!bSave)
		{
			// bAllRoomFull stays true only when every built room already holds its full batch count.
			bool bAllRoomFull = true;
			for (int i = 0; i < area.Count; i++)
			{
				if (area[i].scRoom == null)
					continue;

				if(BData.GetRoom(area[i].scRoom.eRoom).nBatchMonster > area[i].scRoom.listMonster.Count)
				{
					bAllRoomFull = false;
					break;
				}
			}

			if (!bAllRoomFull && listNonLocPlayerMon.Count > 0)
			{
				UIMgr.SetYesOrNo("MonsterBatch", BData.GetStrings("UI0169"));
				return;
			}
		}

		for (int i = 0; i < area.Count; i++)
		{
			area[i].goBuildChk.SetActive(false);
		}
		// The confirm sound plays only on the unprompted path.
		if (!bSave)
			UIMgr.PlaySoundOneShot("Sword confirm");
		if(GC.current.eBattleMode != CC.BattleMode.eChallenge)
			GC.ClearSuccMonster();

		GC.current.bFinishMonsterCompose = false;
		NextScene(true);
	}

	public void SkipBuild()
	{
		UIMgr.GetMsg().SetYesNo("SkipBuild", BData.GetStrings("UI0162"));
	}

	/// <summary>
	/// Discards the head card without building, using the same dictSaveRoom rule as the commit
	/// handlers. It then returns to building if more cards wait, or moves to the next scene.
	/// </summary>
	public void RealSkipBuild()
	{
		itemRightCard.gameObject.SetActive(false);

		if (GC.listDungeonSetData.Count > 0)
		{
			CC.PlayerAreaData chdata = GC.listDungeonSetData[0];
			GC.listDungeonSetData.RemoveAt(0);

			if (GC.current.dictSaveRoom.ContainsKey(chdata))
			{
				if (GC.current.dictSaveRoom[chdata] == 1)
					GC.current.dictSaveRoom.Remove(chdata);
			}
		}

		if (GC.listDungeonSetData.Count > 0)
		{
			SettingUI(CC.UIActionType.eDungeonSet);
		}
		else
		{
			NextScene(true);
		}
	}

	public void UIDataCancel()
	{

	}
	#endregion

	/// <summary>
	/// Reuses an inactive pooled monster, skipping inactive entries still listed in
	/// listDeadMonster. Otherwise it clones the first pool entry under the same parent at zero
	/// position and unit scale and adds it to the pool. The pool must be non-empty, and the clone
	/// must carry a Monster component.
	/// </summary>
	public Unit GetMonsterPrefab()
	{
		for(int i = 0; i < listMonsterPool.Count; i++)
		{
			if (!listMonsterPool[i].gameObject.activeSelf
				&& !listDeadMonster.Contains(listMonsterPool[i]))
				return listMonsterPool[i];
		}

		GameObject go = Instantiate(listMonsterPool[0].gameObject);
		go.transform.SetParent(listMonsterPool[0].transform.parent, false);
		go.transform.localScale = Vector2.one;
		go.transform.localPosition = Vector2.zero;

		Unit pm = go.GetComponent<Monster>();
		listMonsterPool.Add(pm);

		return pm;
	}
}
