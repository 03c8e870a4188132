/*
 * Runs the defence page's action steps: swapping equipment between two units, rerolling and
 * removing unit skills, picking hero upgrades, choosing tasks on the action tree, battle rewards,
 * dealer stock and event screens. Choosing a tree card advances the day and hands the task key to
 * LoadActionCard, which seeds the needed random streams and opens the matching UI, scene change or
 * card selector. Shared page state, such as the selected skill rows, the current event data and
 * the sub-scene type, links the init methods to the button callbacks that later read it. Most
 * steps end with SaveData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;
using System.Collections;

public partial class pageDefence : UIMgr
{
	/// <summary>
	/// Needs both entries of dataEquipChangeMonster. Copies of both units are taken before the swap
	/// so the "before" cards show the old equipment and the "after" cards show the swapped data.
	/// </summary>
	public void ChangeUnitEquipment()
	{
		if (dataEquipChangeMonster.Count < 2)
		{ return; }

		// When neither unit has equipment there is nothing to swap, so only a message is shown.
		if (dataEquipChangeMonster[0].listNewEquipment.Count == 0 && dataEquipChangeMonster[1].listNewEquipment.Count == 0)
		{ UIMgr.SetMsg(BData.GetStrings("ui_anyone_no_equip"), true, false); return; }

		PlayerMonsterData dataBefore0 = dataEquipChangeMonster[0].copy;
		PlayerMonsterData dataBefore1 = dataEquipChangeMonster[1].copy;
		GC.ChangeEquipmentUnit(dataEquipChangeMonster[0], dataEquipChangeMonster[1]);

		// Each read of NextShowCard is used for a separate card: two before, two after, and up to
		// two equipment cards.
		ScrollItemCard before0 = NextShowCard;
		before0.InitUnitCard(CardCmd.eUnitDetail, dataBefore0);
		ScrollItemCard before1 = NextShowCard;
		before1.InitUnitCard(CardCmd.eUnitDetail, dataBefore1);

		ScrollItemCard after0 = NextShowCard;
		after0.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[0]);
		ScrollItemCard after1 = NextShowCard;
		after1.InitUnitCard(CardCmd.eUnitDetail, dataEquipChangeMonster[1]);

		ScrollItemCard eq0 = null;
		ScrollItemCard eq1 = null;
		// Equipment cards use the pre-swap first item. A unit with no equipment gets no card, and
		// null transforms are passed to the animation instead.
		if (dataBefore0.listNewEquipment.Count > 0)
		{
			eq0 = NextShowCard;
			eq0.InitEquipmentCard(CardCmd.eEquipmentDetail, dataBefore0.listNewEquipment[0]);
		}

		if (dataBefore1.listNewEquipment.Count > 0)
		{
			eq1 = NextShowCard;
			eq1.InitEquipmentCard(CardCmd.eEquipmentDetail, dataBefore1.listNewEquipment[0]);
		}

		// When either unit has uID 0, the MWUnit stats and the top bar are refreshed after the
		// swap.
		if (dataBefore0.uID == 0 || dataBefore1.uID == 0)
		{
			if (MWUnit != null)
			{
				obj.MWUnit.GetStat();
				obj.RefreshTopBar();
			}
		}

		eNowSceneTypeSub = SceneType.eNone;
		StartCoroutine(ChangeEquipment(before0.rtTransform, before0.imgMonEquipment, eq0 != null ? eq0.rtTransform : null, after0.rtTransform, after0.imgMonEquipment,
			before1.rtTransform, before1.imgMonEquipment, eq1 != null ? eq1.rtTransform : null, after1.rtTransform, after1.imgMonEquipment));

		NextScene();
	}

	#region Unit Skill Change
	/// <summary>
	/// Shows the unit's current skills, one per row. Rows past the unit's skill count are hidden.
	/// Each row is flagged as a starting skill of the unit's base data and as just changed when it
	/// appears in listLastChange.
	/// </summary>
	public void InitUnitSkillChangeUI(PlayerMonsterData data, List<SkillKey> listLastChange = null)
	{
		SetTopDesc(true, BData.GetStrings("UI0270"));
		listSeleCngItem.Clear();
		listSeleRemoveItem.Clear();
		dataSkillCngMon = data;
		itemSkillCngUnit.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataSkillCngMon);
		textChangeUnitSkillPrice.text = "0";
		goSkillCng.SetActive(false);

		List<SkillKey> listStartSkill = new List<SkillKey>();
		listStartSkill.AddRange(BData.GetUnit(data.sID).listStartSkill);
		List<SkillKey> listCurSkill = new List<SkillKey>();
		listCurSkill.AddRange(data.listSkill);
		bool isThisSkillChange = false;
		for (int i = 0; i < listSkillCngItem.Count; i++)
		{
			if (i < listCurSkill.Count)
			{
				isThisSkillChange = false;
				// Each match is removed from the caller's listLastChange, so a skill drawn once
				// marks only one row even if the unit holds it twice.
				if (listLastChange != null)
				{
					isThisSkillChange = listLastChange.Contains(listCurSkill[i]);
					if (isThisSkillChange)
					{ listLastChange.Remove(listCurSkill[i]); }
				}

				listSkillCngItem[i].InitItem(listCurSkill[i], i, listStartSkill.Contains(listCurSkill[i]), isThisSkillChange);
			}
			else
			{ listSkillCngItem[i].gameObject.SetActive(false); }
		}
	}
	/// <summary>
	/// The price covers reroll and remove selections together. The confirm object is shown only
	/// when something is selected and nRefGold is at least that price.
	/// </summary>
	public void SelectChnageSkill(ScrollItemSkill item, bool bRemove = false)
	{
		if (bRemove)
		{ listSeleCngItem.Remove(item); }
		else
		{ listSeleCngItem.Add(item); }

		int nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);
		textChangeUnitSkillPrice.text = (listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) ? nPrice.ToString() : "0";
		goSkillCng.SetActive((listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) && !(GC.nRefGold < nPrice));
	}
	/// <summary>
	/// Same as SelectChnageSkill, but for the removal list, so both lists share one combined price.
	/// </summary>
	public void SelectRemoveSkill(ScrollItemSkill item, bool bRemove = false)
	{
		if (bRemove)
		{ listSeleRemoveItem.Remove(item); }
		else
		{ listSeleRemoveItem.Add(item); }

		int nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);
		textChangeUnitSkillPrice.text = (listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) ? nPrice.ToString() : "0";
		goSkillCng.SetActive((listSeleCngItem.Count > 0 || listSeleRemoveItem.Count > 0) && !(GC.nRefGold < nPrice));
	}

	/// <summary>
	/// Checks gold again before starting. Every row's buttons are turned off before the animation.
	/// </summary>
	public void OnChangeSkill()
	{
		if (GC.nRefGold < GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count))
		{ return; }

		for (int i = 0; i < listSkillCngItem.Count; i++)
		{ listSkillCngItem[i].AllButtonOff(); }

		StartCoroutine(ChangeSkillAni());
	}
	/// <summary>
	/// Seeds the skill-change stream from the stored change counter, then raises that counter by
	/// the number of changed and removed skills. The next change therefore starts from a different
	/// seed.
	/// </summary>
	IEnumerator ChangeSkillAni()
	{
		goSkillCng.SetActive(false);
		List<SkillKey> listLearable = GC.listPossibleSkill;
		GC.SetRandomSeed(RandomKey.eChangeSkill, GC.GetInt(ValueKey.eChangeUnitSkill));
		List<SkillKey> listLast = new List<SkillKey>();

		for (int i = 0; i < listSeleCngItem.Count; i++)
		{
			// Each selected row gets a random learnable skill written into its slot index, and the
			// draws are kept for re-marking. The same skill can be drawn more than once.
			int nRand = GC.GetRandom(0, listLearable.Count);
			SkillKey eChange = listLearable[nRand];
			dataSkillCngMon.listSkill[listSeleCngItem[i].nIdx] = eChange;
			listSeleCngItem[i].SetChange(eChange);
			listLast.Add(eChange);
		}

		int nPrice = GC.GetChangeUnitSkillPrice(listSeleCngItem.Count + listSeleRemoveItem.Count);
		GC.AddInt(ValueKey.eChangeUnitSkill, listSeleCngItem.Count + listSeleRemoveItem.Count);

		for (int i = 0; i < listSeleRemoveItem.Count; i++)
		{ listSeleRemoveItem[i].gameObject.SetActive(false); }

		itemSkillCngUnit.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataSkillCngMon);

		// Rerolled rows animate 0.1 s apart, followed by a one-second pause when any row was
		// rerolled.
		for (int i = 0; i < listSeleCngItem.Count; i++)
		{
			listSeleCngItem[i].Changing();
			yield return new WaitForSeconds(0.1f);
		}

		if (listSeleCngItem.Count > 0)
		{
			yield return new WaitForSeconds(1f);
		}

		// Removal goes from the highest index down, so earlier removals don't shift later slots.
		// For indices 1 and 3, removing 3 and then 1 takes the right skills; removing 1 first
		// would move skill 3 into slot 2.
		listSeleRemoveItem.Sort(delegate (ScrollItemSkill x, ScrollItemSkill y) { return y.nIdx.CompareTo(x.nIdx); });

		for (int i = 0; i < listSeleRemoveItem.Count; i++)
		{
			Debug.Log(listSeleRemoveItem[i].nIdx);
			dataSkillCngMon.listSkill.RemoveAt(listSeleRemoveItem[i].nIdx);
		}

		// Gold is charged only after the animation and the removals, using the price computed from
		// both lists before they were processed.
		GC.nGold -= nPrice;
		textChangeUnitSkillPrice.text = "0";

		eNowSceneTypeSub = SceneType.eNone;
		SaveData();
		// Rebuilds the UI from the changed data and marks the rows that were just rerolled.
		InitUnitSkillChangeUI(dataSkillCngMon, listLast);
	}

	public void CancelChangeUnitSkill()
	{
		InitAstrologer();
	}

	/// <summary>
	/// Resets the skill-change seed and the selection, then shows the player's card list in
	/// astrologer mode.
	/// </summary>
	public void InitAstrologer()
	{
		GC.SetRandomSeed(RandomKey.eChangeSkill, 0);
		SetSelectItem(ItemType.eUnit, null, true);
		SettingUI(UIActionType.eViewCardList, true);
		InitPlayerCardList(CardCmd.eSpAstrologerMon);
	}

	#endregion

	/// <summary>
	/// Hides all upgrade items and then shows three from listRandomHeroUpgrade, which must hold at
	/// least three entries.
	/// </summary>
	public void InitHeroUpgradeCard()
	{
		for (int i = 0; i < listHeroUpgradeItem.Count; i++)
		{ listHeroUpgradeItem[i].gameObject.SetActive(false); }

		List<HeroUpgradeKey> listRandomUpgrade = GC.listRandomHeroUpgrade;
		for (int i = 0; i < 3; i++)
		{ nextHeroUpgradeItem.InitHeroUpgradeCard(listRandomUpgrade[i], rtTopBoard, null, 1, true); }

		goHeroUpgradeConfirm.SetActive(false);
	}

	/// <summary>
	/// Any dealer task picked on the tree fails the eNoDearlerSurvival quest.
	/// </summary>
	public void selectActionTree(TaskKey eKey, int nIdxX, int nIdxY, int loc)
	{
		grTopbar.enabled = false;
		selectActionCard.InitActionCard(CardCmd.eActionSelect, BData.GetAction(GC.current.eTaskTree[nIdxX, nIdxY]), nIdxX, nIdxY, -1, 1, false);

		this.actionTreeCanvas.SelectActionCard();
		this.actionTreeCanvas.moveCards(eKey, nIdxX, nIdxY, loc, this.selectActionCard);

		if(eKey == TaskKey.eDealer || eKey == TaskKey.eMonsterDealer || eKey == TaskKey.eRoomDealer || eKey == TaskKey.eEquipmentDealer)
		{
			GC.SetQuestFail(QuestType.eNoDearlerSurvival);
		}
	}

	/// <summary>
	/// Records the chosen tree point and advances the day before the task loads. N0 formatting adds
	/// group separators, so day 1234 shows as "D+1,234" in an English culture.
	/// </summary>
	public void SelectActionCard(TaskKey eKey, int nIdxX, int nIdxY)
	{
		GC.SetTaskTreePoint(nIdxX, nIdxY);
		GC.current.arrLastActionPoint = new int[,] { { nIdxX, nIdxY } };
		GC.nDay++;
		textDay.text = "D+" + GC.nDay.ToString("N0");
		LoadActionCard(eKey);

		if (eKey == TaskKey.eDungeon)
		{
			// The visit gold is cast to int before multiplying. At 50 gold and 4 prisoners, 200
			// gold is added.
			GC.nGold += (int)GC.nDungeonVisitGold * GC.current.dictPrisoner.Count;
		}
		else if (eKey == TaskKey.eSpecialBattle)
		{
			GC.SetQuestFail(QuestType.eSurvivalNoSpecial);
		}

		if (GC.CheckRelic(RelicKey.eMassageParlor))
		{
			// Integer division by 5 counts full groups of five monsters. With 12 monsters and a
			// relic value rounding to 3, the Mawang heals 2 × 3 = 6.
			GC.HealMawangByNumber(Mathf.FloorToInt(GC.GetPlayerMonsterList(false).Count / 5) * Mathf.RoundToInt(GC.GetRelicValue01(RelicKey.eMassageParlor)));
		}

		SettingActionMiniMap();
		SaveData();
	}

	/// <summary>
	/// Stores the battle type for the battle UI. With bSceneChange the "2_Defence" scene is
	/// reloaded through a coroutine; otherwise only the UI switches.
	/// </summary>
	public void LoadActionBattle(TaskKey eKey, bool bSceneChange = false, float fFadeIn = 1f, float fFadeOut = 1f)
	{
		GC.eBattleType = eKey;
		GC.eDungeonUIType = UIActionType.eBattle;
		if (bSceneChange)
		{
			StartCoroutine(WaitAndChangeScene(0f, "2_Defence", fFadeIn, fFadeOut));
		}
		else
		{
			SettingUI(GC.eDungeonUIType, true);
		}
	}

	/// <summary>
	/// eDarkDealer falls back to a general battle when bHaveAlter is false. The replacement key is
	/// the one stored in eBattleType.
	/// </summary>
	public void LoadActionCard(TaskKey eKey, float fFadeIn = 1f, float fFadeOut = 1f)
	{
		if(eKey == TaskKey.eDarkDealer && !GC.bHaveAlter)
		{
			eKey = TaskKey.eGeneralBattle;
		}

		GC.eBattleType = eKey;
		switch (eKey)
		{
			case TaskKey.eHeroUpgrade:
				GC.SetRandomSeed(RandomKey.eHeroUpgrade, 0);
				SettingUI(UIActionType.eHeroUpgrade, true);
				InitHeroUpgradeCard();
				break;
			case TaskKey.eAstrologer:
				eNowSceneTypeSub = SceneType.eMonsterSkillChange;
				InitAstrologer();
				break;
			case TaskKey.eGeneralBattle:
			case TaskKey.eSpecialBattle:
			case TaskKey.eBossBattle:
				LoadActionBattle(eKey, true);
				break;
			case TaskKey.eDarkDealer:
				SettingUI(UIActionType.eDarkDealer, true);
				SetDarkDealerAction();
                break;
            case TaskKey.eDungeon:
                // Entries added here and in the treasure case must be used by SettingUI before the
                // clear at the end of this method.
                GC.listCardSelector.Add("eDungeon,3");
				SettingUI(UIActionType.eCardSelector, true);
                break;
			case TaskKey.eEvent:
				GC.SetQuestFail(QuestType.eSurvivalNoEvent);
				// Since && binds tighter than ||, a battle happens when the eUnknowRelic6 relic is
				// absent and either the last event was already a battle or no event is pending and
				// the roll is under 15. A roll of 10 with no pending event gives a battle; a roll
				// of 40 gives an event.
				int nRand = GC.GetRandom(0, 100);
				if(!GC.CheckRelic(RelicKey.eUnknowRelic6) && (GC.current.eLastActionEventKey == EventKey.eBattle || GC.current.eLastActionEventKey == EventKey.eNone && nRand < 15))
				{
					GC.current.eLastActionEventKey = EventKey.eBattle;
					LoadActionBattle(TaskKey.eGeneralBattle, true);
				}
				else
				{
                    WaitAndSettingUI(0, fFadeOut, fFadeIn, UIActionType.eActionEvent);
                    GC.listCardSelector.Clear();
					// A pending event key reopens the same event, so a reload does not reroll it.
					InitActionEvent(GC.current.eLastActionEventKey == EventKey.eNone ? BData.GetRandomEvent() : BData.GetEvent(GC.current.eLastActionEventKey));
				}
				break;
			case TaskKey.eTreasure:
				GC.SetRandomSeed(RandomKey.eTreasure, 0);
				GC.listCardSelector.Add("eRelic,3");
				SettingUI(UIActionType.eCardSelector, true);
				break;
			case TaskKey.eDealer:
			case TaskKey.eMonsterDealer:
			case TaskKey.eRoomDealer:
			case TaskKey.eEquipmentDealer:
				eNowSceneTypeMain = SceneType.eDealers;
				InitStoreList(eKey);

				// A remembered store item opens that item at once; otherwise the dealer UI fades
				// in.
				if (GC.current.eLastActionStoreItem != ActionStoreKey.eNone)
				{
					SettingUI(UIActionType.eActionDealer, true);
					LoadActionCardStore(GC.current.eLastActionStoreItem);
				}
				else
				{
					WaitAndSettingUI(0, fFadeOut, fFadeIn, UIActionType.eActionDealer);
                }
                break;
		}

		bRefreshTopbar = true;
		GC.listCardSelector.Clear();
	}

	public UnityEngine.Coroutine WaitAndSettingUIUnder(float fDelay, float fFadeOut, float fWait, float fFadeIn, bool bNextScene, UIActionType eType = UIActionType.eNone)
	{
		return StartCoroutine(SettingUIUnder(fDelay, fFadeOut, fWait, fFadeIn, bNextScene, eType));
	}

	/// <summary>
	/// The top bar layout is disabled during the transition. The overlay fades to opaque over
	/// fFadeOut, but the switch waits fWait, not fFadeOut. It then snaps to opaque and fades out
	/// over fFadeIn.
	/// </summary>
	public IEnumerator SettingUIUnder(float fDelay, float fFadeOut, float fWait, float fFadeIn, bool bNextScene, UIActionType eType)
	{
		grTopbar.enabled = false;

		if (fDelay > 0f)
		{
			yield return new WaitForSeconds(fDelay);
		}

		imgTopUnderScreen.gameObject.SetActive(true);
		imgTopUnderScreen.canvasRenderer.SetAlpha(0f);
		imgTopUnderScreen.CrossFadeAlpha(1f, fFadeOut, false);

		if (fWait > 0f)
		{
			yield return new WaitForSeconds(fWait);
		}

		if (bNextScene)
		{ NextScene(false); }
		else
		{ SettingUI(eType, true); }

		imgTopUnderScreen.canvasRenderer.SetAlpha(1f);
		imgTopUnderScreen.CrossFadeAlpha(0f, fFadeIn, false);

		grTopbar.enabled = true;

		if (fFadeIn > 0f)
		{
			yield return new WaitForSeconds(fFadeIn);
		}

		imgTopUnderScreen.gameObject.SetActive(false);
		// bGetRelicAni is cleared only after the fade-in wait ends.
		bGetRelicAni = false;
	}

	/// <summary>
	/// The UI switch is scheduled after the delay plus the fade-out time given to the shutter.
	/// </summary>
	public void WaitAndSettingUI(float fDelay, float fFadeOut, float fFadeIn, UIActionType eType)
	{
		StartCoroutine(WaitAndSettingUI(fDelay + fFadeOut, eType));
		Shutter.single.Fade(string.Empty, fDelay, fFadeIn, fFadeOut);
	}

	/// <summary>
	/// bNull clears the selection whatever eType is. Each case unboxes objItem, so the boxed type
	/// must match exactly: eHero and eEgg need a short, and a boxed int throws. Unlisted types set
	/// eSeleType but leave objSeleItem as it was.
	/// </summary>
	public void SetSelectItem(ItemType eType, object objItem, bool bNull = false)
	{
		if (bNull)
		{
			eSeleType = ItemType.eNone;
			objSeleItem = null;
			return;
		}

		eSeleType = eType;
		switch (eType)
		{
			case ItemType.eHero:
				objSeleItem = (short)objItem;
				break;
			case ItemType.eMW:
				objSeleItem = (PlayerMonsterData)objItem;
				break;
			case ItemType.eRoom:
				objSeleItem = (PlayerAreaData)objItem;
				break;
			case ItemType.eUnit:
				objSeleItem = (PlayerMonsterData)objItem;
				break;
			case ItemType.eEgg:
				objSeleItem = (short)objItem;
				break;
			case ItemType.eRelic:
				objSeleItem = (RelicKey)objItem;
				break;
			case ItemType.eUID:
				objSeleItem = (long)objItem;
				break;
			case ItemType.eEquipment:
				objSeleItem = (PlayerEquipmentData)objItem;
				break;
			case ItemType.eStoreItem:
				objSeleItem = (ScrollItemActionStore)objItem;
				break;
            case ItemType.eBook:
                objSeleItem = (BookKey)objItem;
                break;

        }
	}
	/// <summary>
	/// Unclicks every other item so at most one upgrade stays selected, then keeps its key for
	/// OnSaveHeroUpgrade.
	/// </summary>
	public void SetSelectHeroUpgrade(ScrollItemHeroUpgrade item)
	{
		for(int i=0; i< listHeroUpgradeItem.Count; i++)
		{
			if (item == listHeroUpgradeItem[i])
			{ continue; }
			if (listHeroUpgradeItem[i].isClick == false)
			{ continue; }

			listHeroUpgradeItem[i].isClick = false;
		}

		this.eHeroUpgradeKey = item.eKey;
		goHeroUpgradeConfirm.SetActive(true);
	}
	public void OnSaveHeroUpgrade()
	{
		// Result 1 refreshes the dungeon and moves on after 1.5 s, 2 opens monster placement, and
		// any other value moves on at once.
		int nRet = GC.AddHeroUpgrade(this.eHeroUpgradeKey);
		goHeroUpgradeConfirm.SetActive(false);

		if (nRet == 1)
		{
			RefreshDungeon(false);
			StartCoroutine(ViewBatchRoomMonster(false, 1.5f));
			WaitAndActionEnter(1.5f, "NextScene", null, true);
		}
		else if (nRet == 2)
		{
			SettingUI(UIActionType.eMonsterSet, true);
		}
		else
		{ WaitAndActionEnter(0, "NextScene", null, true); }
	}

	/// <summary>
	/// Counts the eRelicOne entries and draws that many relics from a freshly seeded random list.
	/// If fewer relics exist than entries, only as many as exist are kept.
	/// </summary>
	public void InitBattleRewardUI()
	{
		for(int i=0; i< listBattleRewardItem.Count; i++)
		{
			listBattleRewardItem[i].gameObject.SetActive(false);
		}
		bBattleRewardEnd = false;

		List<RelicKey> listEasyReward = GC.listRandomRelic;

		List<RelicKey> listTargetReward = new List<RelicKey>();

		int nOneCount = 0;
		for (int i=0; i<GC.listBattleReward.Count; i++)
		{
			if (GC.listBattleReward[i] == ItemType.eRelicOne)
			{
				nOneCount++;
			}
		}

		if (nOneCount > 0)
		{
			if (listEasyReward.Count == 0)
			{
				// Remove drops only the first eRelicOne; any others are removed in the loop below
				// when no relics are left to give.
				GC.listBattleReward.Remove(ItemType.eRelicOne);
			}
			else
			{
				GC.SetRandomSeed(RandomKey.eBattleRewardRelicOne, 0);
				listEasyReward = GC.listRandomRelic;
				for (int i = 0; i < nOneCount; i++)
				{
					if (i >= listEasyReward.Count)
					{ break; }
					listTargetReward.Add(listEasyReward[i]);
				}
			}
		}

		// With the auto options on, gold and soul are paid out here and their reward entries are
		// dropped instead of being shown.
		if(GC.option.bAutoGold == true && GC.listBattleReward.Contains(ItemType.eGold) == true)
		{
			AddGold((long)nBattleGold);
			nBattleGold = 0;
			GC.listBattleReward.Remove(ItemType.eGold);
		}

		if (GC.option.bAutoSoul == true && GC.listBattleReward.Contains(ItemType.eSoul) == true)
		{
			AddSoul((int)(long)uBattleSoul);
			uBattleSoul = 0;
			GC.listBattleReward.Remove(ItemType.eSoul);
		}

		int nIdx = 0;
		// nIdx advances only when a reward is shown, so removals and replacements re-test the list
		// without skipping an entry.
		while (nIdx < GC.listBattleReward.Count)
		{
			object objValue = null;
			if (GC.listBattleReward[nIdx].Equals(ItemType.eGold))
			{ objValue = (int)(long)nBattleGold; }
			else if (GC.listBattleReward[nIdx].Equals(ItemType.eSoul))
			{ objValue = (int)(long)uBattleSoul; }
            else if (GC.listBattleReward[nIdx].Equals(ItemType.eRelicOne))
			{
				if(listTargetReward.Count == 0)
				{
					GC.listBattleReward.Remove(ItemType.eRelicOne);
					continue;
				}

				RelicKey eRelic = listTargetReward[0];
				if (listTargetReward.Contains(eRelic))
				{ listTargetReward.Remove(eRelic); }
				objValue = eRelic;

				if (eRelic == RelicKey.eNone)
				{
					GC.listBattleReward.Remove(ItemType.eRelicOne);
					continue;
				}
            }
			else if (GC.listBattleReward[nIdx].Equals(ItemType.eRareRelics) && GC.listRandomBossRelic.Count <= 0)
			{
				GC.listBattleReward.Add(ItemType.eBattleReward);
				GC.listBattleReward.Remove(ItemType.eRareRelics);
				continue;
			}

			nextBattleReward.InitItem(GC.listBattleReward[nIdx], objValue);
			nIdx++;
		}
	}

	/// <summary>
	/// Resets the scroll and every store card before filling. The general dealer takes every entry
	/// with bActive false, of any type; the other dealers take only entries of their own type.
	/// </summary>
	public void InitStoreList(TaskKey eType)
	{
		srStoreScroll.horizontalNormalizedPosition = 0;
		itemSpecialModiStore = null;
		for (int i = 0; i < listStoreCard.Count; i++)
		{
			listStoreCard[i].itemCard.rtTransform.localScale = Vector2.one;
			listStoreCard[i].itemCard.btnCard.interactable = false;
			listStoreCard[i].gameObject.SetActive(false);
		}

		List<ActionStoreData> listData = new List<ActionStoreData>(BData.dictActionStore.Values);

		for (int i = 0; i < listData.Count; i++)
		{
			if (eType != TaskKey.eDealer && listData[i].eType != eType)
			{
				continue;
			}
			else if(eType == TaskKey.eDealer && listData[i].bActive == true)
			{ continue; }

			// The eZeroBattleEgg world leaves out the eGachaOneTeam offer.
			if((GC.CheckPlayerWorld(WorldKey.eZeroBattleEgg) && listData[i].eKey == ActionStoreKey.eGachaOneTeam))
			{ continue; }

			ScrollItemActionStore item = GetStoreItem();
			item.InitStoreItem(listData[i].eKey);

			// The room and monster modification items are kept so later code can reach them.
			if (listData[i].eKey == ActionStoreKey.eRoomModi)
			{ this.itemSpecialModiStore = item; }
			else if (listData[i].eKey == ActionStoreKey.eMonModi)
			{ this.itemSpecialMonModiStore = item; }
		}
	}

	#region EventStart
	/// <summary>
	/// Every option gets a distinction item, but the description is set again for each entry, so
	/// the last entry decides between UI0129 and UI0128.
	/// </summary>
	public void InitStartOptionEvnet(List<StartOptionData> _data)
	{
		for (int i = 0; i < listEventItem.Count; i++)
		{
			listEventItem[i].goItem.SetActive(false);
			listEventItem[i].btnDist.enabled = false;
		}
		for (int i = 0; i < listEventReward.Count; i++)
		{
			listEventReward[i].gameObject.SetActive(false);
		}
		imgEventImage.sprite = imgActionEventBG.sprite = ResourceMgr.GetEventSprite("eMonsterGate");
		eNowSceneTypeMain = SceneType.eStartOption;

		for (int i = 0; i < _data.Count; i++)
		{
			if (_data[i].eKey.Equals(EventKey.eStartOptionEnd))
			{ txtEventDesc.text = BData.GetStrings("UI0129"); }
			else
			{ txtEventDesc.text = BData.GetStrings("UI0128"); }

			EventDistItem item = GetActionEventItem();
			item.InitDist(string.Empty, _data[i].arrCmd, _data[i].arrSubDist);
		}
	}
	#endregion

	#region ActionEvent
	/// <summary>
	/// Clears the option and reward items and resets the next-event keys and the success flag.
	/// Without data it picks a random event. The key is recorded both in the event history and as
	/// the pending event.
	/// </summary>
	public void InitActionEvent(EventData _data = null)
	{

		for (int i = 0; i < listEventItem.Count; i++)
		{
			listEventItem[i].goItem.SetActive(false);
			listEventItem[i].btnDist.enabled = false;
		}
		for (int i = 0; i < listEventReward.Count; i++)
		{
			listEventReward[i].gameObject.SetActive(false);
		}
		goEventRewardDetail.SetActive(false);
		aryNextEventKeys = null;
		nTempEventSuccess = -1;
		eNowSceneTypeMain = SceneType.eEvent;
		isInitEvent = true;

		if (_data != null)
		{ dataActionEvent = _data; }
		else
		{ dataActionEvent = BData.GetRandomEvent(); }

		GC.current.listEvent.Add(dataActionEvent.eKey);
		GC.current.eLastActionEventKey = dataActionEvent.eKey;
		txtEventDesc.text = dataActionEvent.strMsg;
		imgEventImage.sprite = imgActionEventBG.sprite = dataActionEvent.sprite;

		// An option whose text is "-" is skipped, so an event shows one to three options.
		if(dataActionEvent.strDist01.Equals("-") == false)
		{
			EventDistItem item01 = GetActionEventItem();
			item01.InitDist(dataActionEvent.strDist01, dataActionEvent.arrCmd01, dataActionEvent.arrSubDist01, dataActionEvent.arrCmdTerms01, dataActionEvent.arrCmdTermsValue01);
		}
		if (dataActionEvent.strDist02.Equals("-") == false)
		{
			EventDistItem item02 = GetActionEventItem();
			item02.InitDist(dataActionEvent.strDist02, dataActionEvent.arrCmd02, dataActionEvent.arrSubDist02, dataActionEvent.arrCmdTerms02, dataActionEvent.arrCmdTermsValue02);
		}
		if (dataActionEvent.strDist03.Equals("-") == false)
		{
			EventDistItem item03 = GetActionEventItem();
			item03.InitDist(dataActionEvent.strDist03, dataActionEvent.arrCmd03, dataActionEvent.arrSubDist03, dataActionEvent.arrCmdTerms03, dataActionEvent.arrCmdTermsValue03);
		}

		// When a card selector is still queued, its UI opens over the event.
		if (GC.listCardSelector.Count != 0)
		{ SettingUI(UIActionType.eCardSelector, true); }

		SaveData();
	}

	/// <summary>
	/// Each command is "name,argument"; Enum.Parse and short.Parse throw on text they can't read.
	/// All matches reuse itemEventReward, so only the last recognised command is shown and gets the
	/// tooltip.
	/// </summary>
	public void InitEventRewardDetail(string[] arrCmd)
	{
		for (int i = 0; i < listEventReward.Count; i++)
		{
			listEventReward[i].gameObject.SetActive(false);
		}

		string[] arrSub;
		ScrollItemCard showItem = null;
		for (int i = 0; i < arrCmd.Length; i++)
		{
			arrSub = arrCmd[i].Split(',');
			EventCmd eCmd = (EventCmd)Enum.Parse(typeof(EventCmd), arrSub[0]);

			ScrollItemCard item = null;
			if (eCmd == EventCmd.eGainSpecificBook)
			{
				BookKey eBook = (BookKey)Enum.Parse(typeof(BookKey), arrSub[1]);
				item = itemEventReward;
				item.InitBookCard(CardCmd.eBook, eBook);
			}
			else if (eCmd == EventCmd.eGainSpecificEquip)
			{
				short sID = short.Parse(arrSub[1]);
				item = itemEventReward;
				item.InitEquipmentCardForDic(BData.GetEquipment(sID), 1f);
			}
			else if (eCmd == EventCmd.eGainSpecificMonster)
			{
				short sID = short.Parse(arrSub[1]);
				item = itemEventReward;
				item.InitUnitCardForDic(BData.GetUnit(sID));
			}
			else if (eCmd == EventCmd.eGainSpecificRelic)
			{
				RelicKey eRelic = (RelicKey)Enum.Parse(typeof(RelicKey), arrSub[1]);
				item = itemEventReward;
				item.InitRelicCardForDic(eRelic);
			}
			else if (eCmd == EventCmd.eGainSpecificRoom || eCmd == EventCmd.eShrine)
			{
				RoomKey eRoom = (RoomKey)Enum.Parse(typeof(RoomKey), arrSub[1]);
				item = itemEventReward;
				item.InitRoomCardForDic(eRoom, 1f);
			}

			if(item != null)
			{
				showItem = item;
			}
		}

		goEventRewardDetail.SetActive(true);
		if (showItem != null)
		{ ShowEventRewardTooltip(showItem); }
	}

	public void CloseEventRewardDetail()
	{
		goEventRewardDetail.SetActive(false);
	}

	public void ShowEventRewardTooltip(ScrollItemCard item)
	{
		item.ShowTooltip();
	}
	#endregion
}
