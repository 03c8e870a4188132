/*
 * Builds the card-driven screens of the defence page and reports what happened after a battle.
 * InitSelector fills the selection panel for one CardCmd and stores that command and count in
 * fields. InitBattleResult applies battle experience to the player's main unit, every listed
 * monster and every room, fills the result texts, and starts BattleResultAnimation to slide the
 * title in and grow the exp bar. The Show methods take cards from NextShowCard and pass their
 * RectTransforms to animation coroutines. The rest refreshes mana, tracks the selected and
 * last-clicked power, and caches power description text in dictPowerDesc.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using CC;
using GameAnalyticsSDK;

public partial class pageDefence : UIMgr
{
	#region Select Card

	/// <summary>
	/// Stores the command and count so later code can read which selection is active. Save starts
	/// hidden and skip starts shown for every command; only the dungeon case hides skip.
	/// </summary>
	public void InitSelector(CardCmd _eCmd, int _nCardCnt)
	{
		eCardSelectCmd = _eCmd;
		nCardSelectCnt = _nCardCnt;
        
		goCardSelectSave.SetActive(false);
		goCardSkip.SetActive(true);

		// Runs before any case adds cards, so the panel is rebuilt from scratch on each call.
		RemoveSelectItemCards();

		switch (_eCmd)
		{
			case CardCmd.eRoom:
				SetRandomRoomCard();
				SetTopDesc(true, BData.GetStrings("UI0258"));
				break;

			case CardCmd.eRelic:
			case CardCmd.eRareRelic:
				SetRandomRelic(_eCmd);
				break;

			case CardCmd.eBattleReward:
				SetRandomBattleReward();
				goTutorialButton.SetActive(true);
				nowTutorialKind = TutorialKinds.eBattleReward;
				// The PlayerPrefs flag reads 0 until the tutorial has opened once and is then set
				// to 1. Later battle rewards only show the tutorial button.
				if (PlayerPrefs.GetInt("TutorialBattleReward", 0) == 0)
				{
					ShowTutorial(TutorialKinds.eBattleReward);
					PlayerPrefs.SetInt("TutorialBattleReward", 1);
				}
				break;

			case CardCmd.eCulture:
				SetCultureMonster();
				SetTopDesc(true, BData.GetStrings("UI0257"));
				break;

			case CardCmd.eDungeon:
				goCardSkip.SetActive(false);
				goCardSelectSave.SetActive(false);
				goTutorialButton.SetActive(true);
				nowTutorialKind = TutorialKinds.eDungeon;
				if (PlayerPrefs.GetInt("TutorialDungeon", 0) == 0)
				{
					ShowTutorial(TutorialKinds.eDungeon);
					PlayerPrefs.SetInt("TutorialDungeon", 1);
				}
				SetDungeonAction();
				break;

			case CardCmd.eEgg:
				SetRandomEgg();
				break;

			case CardCmd.eEquipment:
				// Each CreateNewPlayerEquipment call receives the ids already created in this
				// loop. The first of the three cards gets an empty list and the third gets two
				// ids. The rare case below passes no list.
				List<short> createdEquipmentIds = new List<short>();
				for (int i = 0; i < 3; i++)
				{
					PlayerEquipmentData randomEquipment = GC.CreateNewPlayerEquipment(false, createdEquipmentIds);
					GetCardSelectItem().InitEquipmentCard(eCardSelectCmd, randomEquipment);
					createdEquipmentIds.Add(randomEquipment.sID);
				}
				break;

			case CardCmd.eRareEquipment:
				for (int i = 0; i < 3; i++)
				{
					PlayerEquipmentData randomEquipment = GC.CreateNewPlayerEquipment(true);
					GetCardSelectItem().InitEquipmentCard(eCardSelectCmd, randomEquipment);
				}
				break;
            
			default:
				// Any command without a case shows a message and adds no cards.
				SetMsg(BData.GetStrings("UI0072"), true);
				break;
		}
	}

	#endregion

	#region Battle Result

	public void InitBattleResult()
	{
		// Resets the tap counter used by the result screen.
		nResultTouch = 0;

		SettingUI(UIActionType.eBattleResult, true);

		goBattleResultDecide.SetActive(false);

		// 이전 몬스터 레벨
		int nOldLevel = GC.current.dataMW.nLevel;
		int nNewLevel = 0;

		// 서재
		long nAddMonExp = (long)(((int)nBattleUnitExp) * (1 + GC.GetBookReadValue(BookKey.eArtOfWar)));

		// The main unit uses its own multiplier and rooms use nBattleExp with the facility bonus,
		// so the three gains are computed separately.
		long nAddMWExp = (long)(((int)nBattleUnitExp) * GC.fMonsterExpBonus);

		long nAddRoomExp = (long)(((int)nBattleExp) * GC.fFacilityExpBonus);

		// The keys are copied into a list before the loop, so the loop does not walk the
		// dictionary directly.
		List<long> listRoomID = new List<long>(dictRoom.Keys);

		List<PlayerMonsterData> listMonsters = GC.GetPlayerMonsterList(true);

		/// 경험치 증가 전 몬스터 레벨
		float fNowMWExp = (float)GC.current.dataMW.nNewExp / GC.CalcNeedExpMonster(GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);

		// fNowMWExp is captured before this call and becomes the bar's starting fill when no
		// level-up happens.
		GC.AddExpPlayerMonster(GC.current.dataMW, nAddMWExp);
		GC.AutoLevelUpMonster(GC.current.dataMW);

        // 경험치 증가 후 몬스터 레벨
        nNewLevel = GC.current.dataMW.nLevel;

        // Counts level-ups rather than exp. These counts are what the Mon/Room result texts
        // display below.
        int nMonLvUpCount = 0;
		for (int i = 0; i < listMonsters.Count; i++)
		{
			GC.AddExpPlayerMonster(listMonsters[i], nAddMonExp);
			bool bMonLvUp = GC.AutoLevelUpMonster(listMonsters[i], true);
			nMonLvUpCount += (bMonLvUp ? 1 : 0);
		}

		int nRoomLvUpCount = 0;
        
		for (int i = 0; i < listRoomID.Count; i++)
		{
			PlayerAreaData dataArea = GC.GetPlayerAreaData(listRoomID[i]);
			// Areas with no room are skipped, so they get no exp and no level-up count.
			if(dataArea.eRoomID == RoomKey.eNone)
			{
				continue;
			}

			GC.AddExpPlayerRoom(dataArea, nAddRoomExp);
			bool bLevelUp = GC.AutoLevelUpRoom(dataArea);

			nRoomLvUpCount += bLevelUp ? 1 : 0;
		}
        
		long nAfterMWExp = GC.current.dataMW.nNewExp;
		long nMaxMWExp = GC.CalcNeedExpMonster(GC.current.dataMW.nLevel, GC.current.dataMW.byGrade);

		imgBattleResultMWSym.sprite = ResourceMgr.GetEtcSprite("mi" + GC.current.dataMW.sID);

		textBattleResultMWName.text = BData.GetUnit(GC.current.dataMW.sID).strName;
		textBattleResultMWName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattleResultMWName.preferredWidth);
		textBattleResultMonExp.text = nMonLvUpCount.ToString("N0");
		textBattleResultRoomExp.text = nRoomLvUpCount.ToString("N0");

		// At level 9998 or higher the text shows "Max" instead of an exp line.
		if (nNewLevel >= 9998)
		{
			textBattleResultMWExp.text = "Max";
		}
		else
		{
			// With 50 exp after the gain and 200 needed, this reads "+<gain>exp(25%)". P0 rounds
			// to a whole percent.
			textBattleResultMWExp.text = "+" + nAddMWExp.ToString("N0") + "exp(" + ((nAfterMWExp * 1.0f) / nMaxMWExp).ToString("P0") + ")";
		}

		// Target fill for the animated bar, measured against the exp needed at the new level.
		float fFill = (float)nAfterMWExp / nMaxMWExp;
		// After a level-up the old fraction belongs to the previous level, so both bars restart at
		// 0. Otherwise they start at the pre-gain fraction and the coroutine grows them to fFill.
		if (nNewLevel - nOldLevel > 0)
		{
			imgBattleResultMWExpFill.fillAmount = imgBattleResultMWExpFillInc.fillAmount =  0;
		}
		else
		{
			imgBattleResultMWExpFill.fillAmount = imgBattleResultMWExpFillInc.fillAmount =  fNowMWExp;
		}

		// The level is shown plus one, so nLevel 4 reads "Lv.5". A gain of 2 appends an orange
		// "(▲2)" and no gain appends a gray "(-)".
		textBattleResultMWLevel.text = "Lv." + (nNewLevel+1).ToString("N0") + ((nNewLevel - nOldLevel > 0) ? ("<color=orange>(▲" + (nNewLevel - nOldLevel) + ")</color>") : ("<color=gray>(-)</color>"));
		textBattleResultMWLevel.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textBattleResultMWLevel.preferredWidth);

		// The skin's controller is used only when a skin is set and GC.IsSkinMatch accepts it for
		// this unit. Otherwise the unit's own controller is used. Both get the "_UI" suffix.
		if (GC.current.dataMW.eSkinKey != UnitSkinKey.eNone && GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID))
		{
			aniBattleResultMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).strController + "_UI");
		}
		else
		{
			aniBattleResultMW.runtimeAnimatorController = ResourceMgr.GetUnitController(BData.GetUnit(GC.current.dataMW.sID).strController + "_UI");
		}
        
		InitBattleRewardUI();
        
		// Stops any previous run first, so two coroutines never drive the title position and the
		// fill at once.
		if (crBattleResultAni != null)
		{
			StopCoroutine(crBattleResultAni);
		}
		// fFill becomes the target that the increment bar grows to.
		crBattleResultAni = StartCoroutine(BattleResultAnimation(nAddMonExp, nAddRoomExp, fFill));

		// With the DragonEgg relic and uHitMW above 100, the egg is swapped for BrokenEgg. The
		// message fills [V1] and [V2] with the two relic names.
		if (GC.CheckRelic(RelicKey.eDragonEgg) && (uHitMW > 100))
		{
			GC.RemoveRelic(RelicKey.eDragonEgg);
			GC.AddRelic(RelicKey.eBrokenEgg);
			SetMsg(BData.GetStrings("ui_relic_change").Replace("[V1]", "<color=yellow>" + BData.GetRelic(RelicKey.eDragonEgg).strName + "</color>").Replace("[V2]", "<color=yellow>" + BData.GetRelic(RelicKey.eBrokenEgg).strName + "</color>"), true);
		}
    }
    
	/// <summary>
	/// Slides the title from x -300 to 30 with a cubic ease-out over about 0.4 s of unscaled time,
	/// then waits 0.1 s. It then fills the increment bar linearly from its current amount to
	/// fMWExpInc over about 0.33 s.
	/// </summary>
	IEnumerator BattleResultAnimation(long uUnitExp, long uRoomExp, float fMWExpInc)
	{
		float fTime = 0;

		// Reads the starting fill that InitBattleResult just set: 0 after a level-up, otherwise
		// the pre-gain fraction.
		float fDefMWExpPer = imgBattleResultMWExpFillInc.fillAmount;
		float fDefMWExpIncPer = fMWExpInc - fDefMWExpPer;

		float fRate = 0;

		{
			fTime = 0;

			txtBattleResultTitle.rectTransform.anchoredPosition = new Vector2(-300, 0);

			while (true)
			{
				// Clamping to 1 makes the equality check below reachable, which ends the loop.
				// Unscaled time keeps the slide moving when Time.timeScale is 0.
				fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1f);

				fRate = Easing.Cubic.Out(fTime);

				txtBattleResultTitle.rectTransform.anchoredPosition = new Vector2(-300 + 330 * fRate, 0);

				if (fTime == 1)
				{
					break;
				}

				yield return null;
			}

			yield return new WaitForSeconds(0.1f);

			fTime = 0;
			while (true)
			{
				fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1f);

				imgBattleResultMWExpFillInc.fillAmount = fDefMWExpPer + fDefMWExpIncPer * fTime;

				if (fTime == 1)
				{
					break;
				}

				yield return null;
			}

			// Sets the exact target after the loop.
			imgBattleResultMWExpFillInc.fillAmount = fMWExpInc;

			yield break;
		}
	}
	#endregion

	#region Card Show

	public void ShowDisappearRoom(PlayerAreaData data)
	{
		ScrollItemCard cardItem = NextShowCard;

		cardItem.InitRoomCard(CardCmd.eRoomDestroy, data);
		RectTransform rtCard = cardItem.rtTransform;
		// Moves anchors and pivot to the top-right corner before the disappear animation starts.
		rtCard.anchorMax = rtCard.anchorMin = rtCard.pivot = new Vector2(1, 1);

		StartCoroutine(DisappearCardAnimaion(cardItem.rtTransform));
	}

	public void ShowDisappearMonster(PlayerMonsterData data)
	{
		ScrollItemCard cardItem = NextShowCard;

        cardItem.InitUnitCard(CardCmd.eMonDestroy, data);

		RectTransform rtCard = cardItem.rtTransform;
		rtCard.anchorMax = rtCard.anchorMin = rtCard.pivot =  new Vector2(1, 1);

		StartCoroutine(DisappearCardAnimaion(cardItem.rtTransform));
	}

	public void ShowDisappearPrisoner(PlayerPrisonerData data)
	{
		ScrollItemCard cardItem = NextShowCard;

		cardItem.InitPrisonerCard(CardCmd.ePrisonerDestroy, data.sID, 0, 1);

		RectTransform rtCard = cardItem.rtTransform;
		rtCard.anchorMax = rtCard.anchorMin = rtCard.pivot =  new Vector2(1, 1);

		StartCoroutine(DisappearCardAnimaion(cardItem.rtTransform));
	}

	public void ShowDisappearRelic(RelicKey eKey)
	{
		ScrollItemCard cardItem = NextShowCard;

		cardItem.InitRelicCard(CardCmd.eRelicDestroy, eKey, true);

		// Relic cards run their own disappear effect instead of the page's DisappearCardAnimaion
		// coroutine.
		cardItem.ShowDisappearRelic();
	}

	/// <summary>
	/// Wraps the single item in a list so the list overload does the layout.
	/// </summary>
	public void ShowAcquireRoom(PlayerAreaData data)
	{
		List<PlayerAreaData> list = new List<PlayerAreaData>();
		list.Add(data);
		ShowAcquireRoom(list);
	}

	public void ShowAcquireRoom(List<PlayerAreaData> list)
	{
		ScrollItemCard[] arrScrollItemCard = new ScrollItemCard[list.Count];

		// Each card's enlarge size is its share of the screen minus 10. On a 1080-wide screen, 3
		// cards give 350. bLeftByGap turns true once 240 per card reaches the width: 5 cards give
		// 1200, which is at least 1080. An empty list creates no cards.
		float newEnlargeSize = (GC.fScreenWidth / list.Count) - 10;

		bool bLeftByGap = (240 * list.Count) >= GC.fScreenWidth;

		for (int i = 0; i < list.Count; i++)
		{
			arrScrollItemCard[i] = NextShowCard;
			arrScrollItemCard[i].InitRoomCard(CardCmd.eRoomDetail, list[i]);
			arrScrollItemCard[i].ShowAcquire(i, list.Count, bLeftByGap, newEnlargeSize);
		}
	}

	public void ShowAcquireMonster(PlayerMonsterData data)
	{
		List<PlayerMonsterData> list = new List<PlayerMonsterData>();
		list.Add(data);
		ShowAcquireMonster(list);
	}

	public void ShowAcquireMonster(List<PlayerMonsterData> list)
	{
		ScrollItemCard[] arrScrollItemCard = new ScrollItemCard[list.Count];

		float newEnlargeSize = (GC.fScreenWidth / list.Count) - 10;

		bool bLeftByGap = (240 * list.Count) >= GC.fScreenWidth;

		for (int i = 0; i < list.Count; i++)
		{
			arrScrollItemCard[i] = NextShowCard;
			arrScrollItemCard[i].InitUnitCard(CardCmd.ePlayerMonsterDetail, list[i]);
			arrScrollItemCard[i].ShowAcquire(i, list.Count, bLeftByGap, newEnlargeSize);
		}
	}

	public void ShowAcquirePrisoner(PlayerPrisonerData data)
	{
		List<PlayerPrisonerData> list = new List<PlayerPrisonerData>();
		list.Add(data);
		ShowAcquirePrisoner(list);
	}

	public void ShowAcquirePrisoner(List<PlayerPrisonerData> list)
	{
		ScrollItemCard[] arrScrollItemCard = new ScrollItemCard[list.Count];

		float newEnlargeSize = (GC.fScreenWidth / list.Count) - 10;

		bool bLeftByGap = (240 * list.Count) >= GC.fScreenWidth;

		for (int i = 0; i < list.Count; i++)
		{
			arrScrollItemCard[i] = NextShowCard;
			arrScrollItemCard[i].InitPrisonerCard(CardCmd.ePlayerPrisonerView, list[i].sID, list[i].uID, 1);
			arrScrollItemCard[i].ShowAcquire(i, list.Count, bLeftByGap, newEnlargeSize);
		}
	}

	public void ShowChangeMonster(PlayerMonsterData dataBefore, PlayerMonsterData dataAfter)
	{
		List<PlayerMonsterData> listBefore = new List<PlayerMonsterData>();
		List<PlayerMonsterData> listAfter = new List<PlayerMonsterData>();
		listBefore.Add(dataBefore);
		listAfter.Add(dataAfter);
		ShowChangeMonster(listBefore, listAfter);
	}

	/// <summary>
	/// Pairs are matched by index, so listAfter needs at least as many entries as listBefore.
	/// Before and after cards are taken alternately from NextShowCard.
	/// </summary>
	public void ShowChangeMonster(List<PlayerMonsterData> listBefore, List<PlayerMonsterData> listAfter)
	{
		List<RectTransform> listBeforePrefab = new List<RectTransform>();
		List<RectTransform> listAfterPrefab = new List<RectTransform>();
		for (int i = 0; i < listBefore.Count; i++)
		{
			ScrollItemCard scrollItemBefore = NextShowCard;
			scrollItemBefore.InitUnitCard(CardCmd.ePlayerMonsterDetail, listBefore[i]);

			listBeforePrefab.Add(scrollItemBefore.rtTransform);

			ScrollItemCard scrollItemAfter = NextShowCard;
			scrollItemAfter.InitUnitCard(CardCmd.ePlayerMonsterDetail, listAfter[i]);

			listAfterPrefab.Add(scrollItemAfter.rtTransform);
		}

		StartCoroutine(ChangeCardAnimation(listBeforePrefab, listAfterPrefab));
	}

	public void ShowChangeMonsterFromPrisoner(PlayerPrisonerData dataBefore, PlayerMonsterData dataAfter, bool bShowBG = false)
	{
		List<PlayerPrisonerData> listBefore = new List<PlayerPrisonerData>();
		List<PlayerMonsterData> listAfter = new List<PlayerMonsterData>();
		listBefore.Add(dataBefore);
		listAfter.Add(dataAfter);
		ShowChangeMonsterFromPrisoner(listBefore, listAfter, bShowBG);
	}

	public void ShowChangeMonsterFromPrisoner(List<PlayerPrisonerData> listBefore, List<PlayerMonsterData> listAfter, bool bShowBG = false)
	{
		List<RectTransform> listBeforePrefab = new List<RectTransform>();
		List<RectTransform> listAfterPrefab = new List<RectTransform>();
		for (int i = 0; i < listBefore.Count; i++)
		{
			ScrollItemCard scrollItemBefore = NextShowCard;
			// The prisoner card is built with the monster-detail command and a uID of 0.
			scrollItemBefore.InitPrisonerCard(CardCmd.ePlayerMonsterDetail, listBefore[i].sID, 0, 1);

			listBeforePrefab.Add(scrollItemBefore.rtTransform);

			ScrollItemCard scrollItemAfter = NextShowCard;
			scrollItemAfter.InitUnitCard(CardCmd.ePlayerMonsterDetail, listAfter[i]);

			listAfterPrefab.Add(scrollItemAfter.rtTransform);
		}

		StartCoroutine(ChangeCardAnimation(listBeforePrefab, listAfterPrefab, bShowBG));
	}

	public void ShowChangeMonsterToEquipment(PlayerMonsterData dataBefore, PlayerEquipmentData dataAfter, bool bShowBG = false)
	{
		List<PlayerMonsterData> listBefore = new List<PlayerMonsterData>();
		List<PlayerEquipmentData> listAfter = new List<PlayerEquipmentData>();
		listBefore.Add(dataBefore);
		listAfter.Add(dataAfter);
		ShowChangeMonsterToEquipment(listBefore, listAfter, bShowBG);
	}

	public void ShowChangeMonsterToEquipment(List<PlayerMonsterData> listBefore, List<PlayerEquipmentData> listAfter, bool bShowBG = false)
	{
		List<RectTransform> listBeforePrefab = new List<RectTransform>();
		List<RectTransform> listAfterPrefab = new List<RectTransform>();
		for (int i = 0; i < listBefore.Count; i++)
		{
			ScrollItemCard scrollItemBefore = NextShowCard;
			// The target equipment is passed as the final argument of the monster card, alongside
			// the equipment card built next.
			scrollItemBefore.InitUnitCard(CardCmd.ePlayerMonsterDetail, listBefore[i], null, false, 0, 0, 0, 0, -1, 1, listAfter[i]);

			listBeforePrefab.Add(scrollItemBefore.rtTransform);

			ScrollItemCard scrollItemAfter = NextShowCard;
			scrollItemAfter.InitEquipmentCard(CardCmd.eEquipmentDetail, listAfter[i]);

			listAfterPrefab.Add(scrollItemAfter.rtTransform);
		}

		StartCoroutine(ChangeCardAnimation(listBeforePrefab, listAfterPrefab, bShowBG));
	}

	public void ShowUpgradeRoom(PlayerAreaData data)
	{
		List<PlayerAreaData> list = new List<PlayerAreaData>();
		list.Add(data);
		ShowUpgradeRoom(list);
	}

	public void ShowUpgradeRoom(List<PlayerAreaData> list)
	{
		List<RectTransform> listPrefab = new List<RectTransform>();

		// With several cards, they are centred 300 apart: two sit at -150 and 150, three at -300,
		// 0 and 300. A null entry is skipped, but positions still use the index and list.Count, so
		// its slot stays empty.
		bool bShowTwo = list.Count > 1;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
			{
				continue;
			}

			ScrollItemCard scrollItem = NextShowCard;
			scrollItem.InitRoomCard(CardCmd.eRoomDetail, list[i]);

			if (bShowTwo)
			{
				scrollItem.rtTransform.anchoredPosition = new Vector2(-150f * (list.Count - 1) + 300f * i, 0);
			}
			else
			{
				scrollItem.rtTransform.anchoredPosition = Vector2.zero;
			}
			listPrefab.Add(scrollItem.rtTransform);
		}

		StartCoroutine(UpgradeAnimation(listPrefab));
	}

	public void ShowUpgradeMonster(PlayerMonsterData data)
	{
		List<PlayerMonsterData> list = new List<PlayerMonsterData>();
		list.Add(data);
		ShowUpgradeMonster(list);
	}

	public void ShowUpgradeMonster(List<PlayerMonsterData> list)
	{
		List<RectTransform> listPrefab = new List<RectTransform>();

		bool bShowTwo = list.Count > 1;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
			{
				continue;
			}

			ScrollItemCard scrollItem = NextShowCard;
			scrollItem.InitUnitCard(CardCmd.ePlayerMonsterDetail, list[i]);

			if (bShowTwo)
			{
				scrollItem.rtTransform.anchoredPosition = new Vector2(-150f * (list.Count - 1) + 300f * i, 0);	
			}
			else
			{
				scrollItem.rtTransform.anchoredPosition = Vector2.zero;
			}

			listPrefab.Add(scrollItem.rtTransform);
		}
		// Only non-null entries reach UpgradeAnimation.
		StartCoroutine(UpgradeAnimation(listPrefab));
	}

	public void ShowCombineRooms(PlayerAreaData[] arrData, PlayerAreaData pData)
	{
		List<PlayerAreaData> list = new List<PlayerAreaData>();
		for(int i = 0; i < arrData.Length; i++)
		{
			list.Add(arrData[i]);
		}
		ShowCombineRooms(list, pData);
	}

	public void ShowCombineRooms(List<PlayerAreaData> list, PlayerAreaData pData)
	{
		List<RectTransform> listPrefab = new List<RectTransform>();

		// The combine sound plays once, before any card is made.
		UIMgr.PlaySoundOneShot("se_051_monCom");

		for (int i = 0; i < list.Count; i++)
		{
			ScrollItemCard scrollItem = NextShowCard;
			scrollItem.InitRoomCard(CardCmd.ePlayerRoomDetail, list[i]);

			listPrefab.Add(scrollItem.rtTransform);
		}

		// The result card is taken after all source cards and is passed to CombineAnimation
		// separately from them.
		ScrollItemCard scrollItemFin = NextShowCard;
        scrollItemFin.InitRoomCard(CardCmd.ePlayerRoomDetail, pData);

		StartCoroutine(CombineAnimation(listPrefab, scrollItemFin.rtTransform));
	}

	public void ShowCombineMonsters(PlayerMonsterData[] arrData, PlayerMonsterData pData)
	{
		List<PlayerMonsterData> list = new List<PlayerMonsterData>();
		for (int i = 0; i < arrData.Length; i++)
		{
			list.Add(arrData[i]);
		}
		ShowCombineMonsters(list, pData);
	}

	public void ShowCombineMonsters(List<PlayerMonsterData> list, PlayerMonsterData pData)
	{
		List<RectTransform> listPrefab = new List<RectTransform>();

		UIMgr.PlaySoundOneShot("se_051_monCom");

		for (int i = 0; i < list.Count; i++)
		{
			ScrollItemCard scrollItem = NextShowCard;
			scrollItem.InitUnitCard(CardCmd.ePlayerMonsterDetail, list[i]);

			listPrefab.Add(scrollItem.rtTransform);
		}

		ScrollItemCard scrollItemFin = NextShowCard;
		scrollItemFin.InitUnitCard(CardCmd.ePlayerMonsterDetail, pData);

		StartCoroutine(CombineAnimation(listPrefab, scrollItemFin.rtTransform));
	}

	public void ShowUpgradeParticle(Vector2 vPos)
	{
		psUpgrade.Play(vPos);
	}
	#endregion
	
	#region Room Destroy/Monster Catch
	/// <summary>
	/// 경험치 얻을 때 일괄 연출
	/// </summary>
	public IEnumerator ViewBatchRoomMonster(bool bRollBack = true, float fWait = 1.5f)
	{
		// Saves the current UI state before hiding it, so RollbackUI can restore it afterwards.
		BackupUI(false);

		AllUIViewOff();

		// Each area gets a sound and one frame. Particles spawn only while isFocusedMain is true.
		for (int i = 0; i < listBatchParticleArea.Count; i++)
		{
			PlaySoundOneShot("CraftingWood01_build");

			if (isFocusedMain)
			{
				ParticleMgr.Play("Spawn", dictArea[listBatchParticleArea[i]].transform.position);
			}

			yield return null;
		}
		yield return new WaitForSeconds(fWait);

		// Without rollback, bUIActiveSave is cleared instead of restoring the saved UI.
		if (bRollBack)
		{
			RollbackUI();
		}
		else
		{
			bUIActiveSave = false;
		}

		// Empties the batch so the next call starts with no queued areas.
		listBatchParticleArea.Clear();
	}
	#endregion


	#region Active Power

	public void RefreshMana()
	{
		textManaTotalCnt.text = "/" + GC.nMaxMana.ToString("N0");
		textManaCnt.text = Mathf.FloorToInt(GC.fMana).ToString("N0");
		// For example, 30 mana of 120 gives a fill of 0.25. The count text floors the fractional
		// mana.
		imgMana.fillAmount = GC.fMana / GC.nMaxMana;

		for (int i = 0; i < listPower.Count; i++)
		{
			listPower[i].RefreshManaCost();
		}

		// Auto-attack turns on only when the main unit's auto mode is set, a last power exists,
		// mana covers its cost, and at least one hero is present. This method never turns it off.
		if (bMWAutoAtk && eLastClickPower != PowerKey.eNone && GC.fMana >= GC.GetPowerCost(eLastClickPower) && listAllHero.Count > 0)
		{
			bAutoAtk = true;
		}
	}

	public void OnReadyPower(PowerKey eID)
	{
		eSelectedPower = eID;

		// GC.eLastPower takes priority. The newly selected power is used only when GC.eLastPower
		// is eNone.
		if(GC.eLastPower != PowerKey.eNone)
			eLastClickPower = GC.eLastPower;
		else
			eLastClickPower = eSelectedPower;
	}

	/// <summary>
	/// Outside battle, units are always touchable. In battle they are touchable only when no power
	/// is selected or the selected power targets an ally or an enemy.
	/// </summary>
	public bool isUnitTouchable
	{
		get
		{
			if (!GC.eDungeonUIType.Equals(UIActionType.eBattle))
			{
				return true;
			}
			TargetFindType eTargetType = TargetFindType.eNone;
			if (eSelectedPower != PowerKey.eNone)
			{
				eTargetType = BData.GetPower(eSelectedPower).eTarget;
			}

			return (eSelectedPower == PowerKey.eNone ||
				eTargetType.Equals(TargetFindType.eAlly) ||
				eTargetType.Equals(TargetFindType.eEnemy));
		}
	}

	public void OnClickBackground()
	{
		if (GC.eDungeonUIType != UIActionType.eBattle)
		{
			return;
		}

		// A background tap in battle fires the selected power at unitCloseMW, then hides the buff
		// description and clears the picked buff highlight.
		OnActivePower(eSelectedPower, unitCloseMW);

		if (itemBuffDesc.gameObject.activeSelf)
		{
			itemBuffDesc.gameObject.SetActive(false);
		}

		if (itemSelectBuff != null)
		{
			itemSelectBuff.imgPick.gameObject.SetActive(false);
			itemSelectBuff = null;
		}
	}

	#endregion

	#region PowerDesc

	private string GetPowerDesc(PowerKey eID)
	{
		// The text is built once per power using the current MWUnit.fFixAtk. Later calls return
		// the cached string, even if that value has changed since.
		if (!dictPowerDesc.ContainsKey(eID))
		{
			dictPowerDesc.Add(eID, GC.GetPowerDesc(eID, MWUnit.fFixAtk));
		}
		return dictPowerDesc[eID];
	}

	#endregion
}
