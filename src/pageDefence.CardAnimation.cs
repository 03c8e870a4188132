/*
 * Converts captured prisoners into monsters or soul and plays the card animations that go with
 * these and other card events. OnDecadence and OnSacrifice check the soul cost or cap, remove the
 * prisoner records, update GC's counters and then refresh the page or hand off to a popup. The
 * animation coroutines run on unscaled time, so they keep moving while the time scale is zero.
 * They share goShowCardBG as a backdrop and btnTopBarDungeon's anchored position as a start point,
 * and work by toggling GameObjects active and driving scale, position, rotation and alpha. A
 * nested wrapper pairs a monster with its base battle stats and compares them by uID.
 */
using CC;
using Coffee.UIEffects;
using DarkTonic.MasterAudio;
using DG.Tweening;
using GameStat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr {

	/// <summary>
	/// When isNow is false, the prisoner becomes its matching monster if a random roll is within
	/// the chance 1 - fMentalPer. Otherwise it becomes a random monster of its grade. With isNow
	/// true there is no cost check and no roll. bFreeDecadence skips only the soul deduction; the
	/// affordability check still runs when isNow is false.
	/// </summary>
	public void OnDecadence(PlayerPrisonerData data, bool isNow = false, bool bFreeDecadence = false) {
		// The check reads uRefSoul against the price, while the charge further down is taken from
		// uSoul.
		if(!isNow && GC.uRefSoul < GC.GetDecadencePrice(data.sID)) {
			SetMsg("ui_scarce_soul");
			return;
		}
		float decadenceRan = 0f;
		if(!isNow) {
			// Seeding with the decadence key comes before the draw, so the roll comes from that
			// keyed sequence.
			GC.SetRandomSeed(RandomKey.eDecadence);
			decadenceRan = GC.GetRandom(0f, 1f);
		}
		short unitID = 0;
		// Example: fMentalPer 0.3 gives a 0.7 chance, so any roll up to 0.7 converts directly. The
		// matching monster's ID is the prisoner's sID plus 10000, so 205 becomes 10205.
		if(isNow || 1f - data.fMentalPer >= decadenceRan) {
			unitID = (short)(data.sID + 10000);
		} else {
			int grade = BData.GetUnit(data.sID).byGrade;

			// Lists monsters for the current grade. The second argument always stays the
			// prisoner's own grade, even after grade is lowered below.
			List<UnitData> listUnit = BData.GetMonsterByGrade((byte)grade, BData.GetUnit(data.sID).byGrade);
			// Steps the grade down one at a time until some grade yields at least one monster, so
			// a grade with no monsters falls back to the nearest lower grade that has some.
			while(listUnit.Count == 0) {
				grade--;
				listUnit = BData.GetMonsterByGrade((byte)grade, BData.GetUnit(data.sID).byGrade);
			}

			unitID = listUnit[GC.GetRandom(0, listUnit.Count)].sID;
		}
		// The new monster is created before the prisoner is removed, and only its uID is kept for
		// the later lookups.
		long uid = GC.CreateNewPlayerMonster(GC.GetNewPlayerMonsterData(unitID), false).uID;
		// The copy is taken before removal so the change animation and the grade tally still have
		// the prisoner's data once GC no longer holds it.
		var prePrisoner = data.copy;
		GC.RemovePlayerPrisoner(data.uID, false);
		if(!bFreeDecadence) {
			GC.uSoul -= GC.GetDecadencePrice(data.sID);
		}

		// Adds grade + 1 to the total, so a grade 0 hero still counts as 1.
		GC.nTotalFalledHeroGrade += BData.GetUnit(prePrisoner.sID).byGrade + 1;

		// Selects the new monster so the page's monster-setting UI opens on it.
		nSelectBatchMonsterUID = uid;
		ShowChangeMonsterFromPrisoner(prePrisoner, GC.GetPlayerMonster(uid), true);

		// Clears the dark dealer selection so no entry still points at the prisoner that was just
		// removed.
		itemSelectDarkDealerItem = null;
		listSelectDarkDealerItem.Clear();
		RefreshDungeon(false);
		SettingUI(UIActionType.eMonsterSet);
	}

	/// <summary>
	/// 모두 없앤다
	/// </summary>
	public void OnSacrifice(bool bSkip = false) {
		// Sums the sacrifice price of every selected prisoner before anything is removed.
		long total = 0;
		for(int i = 0; i < listSelectDarkDealerItem.Count; i++) {
			total += GC.GetSacrificePrice(listSelectDarkDealerItem[i].dataPrisoner.sID);
		}
		// Unless bSkip is set, asks for confirmation when the gain would pass the dungeon cap.
		// Example: cap 1000, uRefSoul 900, total 300 shows 100 usable and 200 over. If uRefSoul is
		// already above the cap, the usable amount is clamped to 0.
		if(!bSkip && total + GC.uRefSoul > GC.nDungeonMaxSoul) {
			var uUsableSoul = GC.nDungeonMaxSoul - GC.uRefSoul < 0 ? 0 : GC.nDungeonMaxSoul - GC.uRefSoul;
			SetYesOrNo("EnoughSoul",
				BData.GetStrings("ui_enough_soul_msg").Replace("[V1]", $"<color=yellow>{uUsableSoul:N0}</color>").Replace("[V2]", $"<color=red>{(total - uUsableSoul)}</color>"));
			return;
		}

		// Copies are kept for the removal animation, because each prisoner is removed from GC in
		// the same pass.
		List<PlayerPrisonerData> listPrison = new List<PlayerPrisonerData>();
		for(int i = 0; i < listSelectDarkDealerItem.Count; i++) {
			listPrison.Add(listSelectDarkDealerItem[i].dataPrisoner.copy);
			GC.RemovePlayerPrisoner(listSelectDarkDealerItem[i].dataPrisoner.uID, false);
		}

		// The long total is cast to int when it is added.
		AddSoul((int)total);

		// The popup plays the card removal first. The soul gain starts at 2 s, the popup exits at
		// 4 s, and the "NextScene" action is queued for 4.1 s, just after the exit.
		var pop = (PopupCardAnimation)UIMgr.AddPage("PopupCardAnimation");
		pop.StartRemoveCardAni(listPrison);
		pop.StartGetGoodsAni(ItemType.eSoul, (int)total, 2f);
		pop.ExitPopup(4f);
		WaitAndActionEnter(4.1f, "NextScene");
		// Resets the selection so a second call finds nothing to sacrifice.
		itemSelectDarkDealerItem = null;
		listSelectDarkDealerItem.Clear();
	}

	/// <summary>
	/// Fans the before cards out from the top bar button toward the center, then flips the first
	/// card and swaps in the after cards halfway through the flip. The after cards start hidden,
	/// and the before cards stop taking input. When bShowBG is true the backdrop stays on after the
	/// coroutine ends.
	/// </summary>
	private IEnumerator ChangeCardAnimation(List<RectTransform> rtBefore, List<RectTransform> rtAfter, bool bShowBG = false) {
		goShowCardBG.SetActive(bShowBG);
		for(int i = 0; i < rtAfter.Count; i++) {
			rtAfter[i].gameObject.SetActive(false);
		}
		for(int i = 0; i < rtBefore.Count; i++) {
			CanvasGroup cg = rtBefore[i].GetComponent<CanvasGroup>();
			if(cg != null) {
				cg.blocksRaycasts = false;
				cg.interactable = false;
				cg.alpha = 1f;
			}
			rtBefore[i].localScale = Vector3.one;
		}

		RectTransform rtStart = btnTopBarDungeon.transform as RectTransform;
		Vector2 vStart = rtStart.anchoredPosition;

		// With more than one card, they are spread along a diagonal in steps of 20, centered on
		// the start. Example: 3 cards get offsets -20, 0 and 20 on both axes.
		for(int i = 0; i < rtBefore.Count; i++) {
			if(rtBefore.Count > 1) {
				rtBefore[i].anchoredPosition = new Vector2(vStart.x + -10 * (rtBefore.Count - 1) + 20 * i, vStart.y + -10 * (rtBefore.Count - 1) + 20 * i);
			}
		}

		// fMinTime ends the first loop once fTime reaches 0.1, so only the opening tenth of the
		// Back.InOut curve plays. fRate then stays at that value and sets the fixed scale used
		// during the flip.
		float fMinTime = 0.1f, fTime = 0f, fRate = 0f, fAngle = 720f;

		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
			fRate = Easing.Back.InOut(fTime);

			for(int r = 0; r < rtBefore.Count; r++) {
				// Moves each card from the button toward the center, plus a fixed (-20, 70) shift
				// and the card's own diagonal offset.
				rtBefore[r].anchoredPosition = Vector2.Lerp(vStart, Vector2.zero, fRate) + new Vector2(-20, 70) + new Vector2(-10 * (rtBefore.Count - 1) + 20 * r, -10 * (rtBefore.Count - 1) + 20 * r);
			}

			if(fTime >= fMinTime) { break; }
			yield return null;
		}

		ParticleMgr.Play("UIDeklaBigHalfLine_Musk", vStart);
		UIMgr.PlaySoundOneShot("se_578Midia_home_268");

		bool change = false;
		fTime = 0f;
		while(true) {
			// The flip runs over about 0.5 s. Mathf.Min clamps fTime to exactly 1, so the equality
			// break below is reached.
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);
			float swing = Mathf.Sin(fTime * 3.14159f);
			// fAngle starts at 720, so the first frame subtracts 72. After that, each frame
			// subtracts a tenth of the previous frame's angle from the 180-degree sine swing.
			fAngle = 180f * swing - (fMinTime * fAngle);

			// The swap happens once, at the first frame the angle reaches 90 degrees, when the
			// card is edge-on.
			if(!change && fAngle >= 90f) {
				for(int i = 0; i < rtBefore.Count; i++) { rtBefore[i].gameObject.SetActive(false); }
				for(int i = 0; i < rtAfter.Count; i++) { rtAfter[i].gameObject.SetActive(true); }
				change = true;
			}

			// Only the first before card is rotated and scaled. The other before cards just vanish
			// at the swap.
			rtBefore[0].localRotation = Quaternion.Euler(0, fAngle, 0);
			rtBefore[0].localScale = Vector3.one * (-fRate + 1);
			if(fTime == 1f) { break; }
			yield return null;
		}
	}

	/// <summary>
	/// Starts the card at the top bar button, then eases it down and left by a GC-random offset.
	/// Meanwhile it grows toward 0.8 scale and fades out over about 1.43 s (1 / 0.7), and is
	/// deactivated at the end.
	/// </summary>
	private IEnumerator DisappearCardAnimaion(RectTransform rt) {
		RectTransform rtStart = btnTopBarDungeon.transform as RectTransform;
		Vector2 vStart = rtStart.anchoredPosition;
		rt.anchoredPosition = vStart;
		Vector2 vMovePos = new Vector2(-100 - GC.GetRandom(0, 200), -250 - GC.GetRandom(0, 150));
		CanvasGroup cg = rt.GetComponent<CanvasGroup>();
		// A CanvasGroup is added if missing, since the fade drives its alpha.
		if(cg == null) {
			cg = rt.gameObject.AddComponent<CanvasGroup>();
			cg.blocksRaycasts = false;
			cg.interactable = false;
		}
		// The pivot is centered so the scaling grows from the card's middle.
		rt.pivot = Vector2.one * 0.5f;
		cg.alpha = 1f;

		float fTime = 0f, fRate = 0f;

		while(true) {
			fTime += Time.unscaledDeltaTime * 0.7f;
			fRate = Easing.Exponential.Out(fTime);

			cg.alpha = 1f - fTime;
			rt.localScale = Vector3.one * 0.8f * fRate;
			rt.anchoredPosition = vStart + vMovePos * fRate;

			if(fTime >= 1f) {
				rt.gameObject.SetActive(false);
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Pops every card up from zero scale over about 0.5 s, then holds for 1 s. Only cards that
	/// have a CanvasGroup then fade and are deactivated; cards without one keep their full scale.
	/// </summary>
	private IEnumerator UpgradeAnimation(List<RectTransform> listRT) {
		PlaySoundOneShot("se_110_lvup");

		List<CanvasGroup> listCG = new List<CanvasGroup>();
		for(int i = 0; i < listRT.Count; i++) {
			CanvasGroup cg = listRT[i].GetComponent<CanvasGroup>();
			if(cg != null) {
				cg.blocksRaycasts = false;
				cg.interactable = false;
				cg.alpha = 1;
				listCG.Add(cg);
			}

			listRT[i].localScale = Vector3.zero;
			// The upgrade particle plays at each card's anchored position as the card starts from
			// zero scale.
			ShowUpgradeParticle(listRT[i].anchoredPosition);
		}

		float fTime = 0f, fRate = 0f;
		while(true) {
			fTime += Time.unscaledDeltaTime * 2f;
			fRate = Easing.Exponential.Out(fTime);

			for(int i = 0; i < listRT.Count; i++) {
				listRT[i].localScale = Vector3.one * fRate;
			}
			if(fTime >= 1f) { break; }


			yield return null;
		}

		// WaitForSeconds uses scaled time, unlike the unscaled loops around it, so this hold
		// stalls while the time scale is zero.
		yield return new WaitForSeconds(1f);

		fTime = 0f;
		for(int i = 0; i < listCG.Count; i++) {
			listCG[i].alpha = 1f;
		}
		while(true) {
			fTime += Time.unscaledDeltaTime;
			for(int i = 0; i < listCG.Count; i++) {
				listCG[i].alpha = 1 - fTime;
				if(fTime >= 1f) {
					listCG[i].gameObject.SetActive(false);
				}
			}
			if(fTime >= 1f) { yield break; }
			yield return null;
		}
	}

	/// <summary>
	/// Lines the cards up 300 apart around the center and slides them into x = 0 over about 1 s.
	/// Example: 3 cards start at -300, 0 and 300. It then swaps in the combined card, spins it 720
	/// degrees, holds 0.5 s, fades it out and hides the backdrop.
	/// </summary>
	private IEnumerator CombineAnimation(List<RectTransform> listRectTransform, RectTransform rtAfterCard, bool OnBG = false) {
		goShowCardBG.SetActive(OnBG);
		rtAfterCard.gameObject.SetActive(false);

		List<float> fX = new List<float>();
		List<float> fY = new List<float>();

		for(int i = 0; i < listRectTransform.Count; i++) {
			CanvasGroup cg = listRectTransform[i].GetComponent<CanvasGroup>();
			if(cg != null) {
				cg.blocksRaycasts = false;
				cg.interactable = false;
				cg.alpha = 1;
			}
			if(listRectTransform.Count > 1) {
				listRectTransform[i].anchoredPosition = new Vector2(-150 * (listRectTransform.Count - 1) + 300 * i, 0);
			}
			listRectTransform[i].localScale = Vector3.one;
			// The start positions are stored so each frame can scale x toward 0 while y stays the
			// same.
			fX.Add(listRectTransform[i].anchoredPosition.x);
			fY.Add(listRectTransform[i].anchoredPosition.y);
			listRectTransform[i].gameObject.SetActive(true);
		}

		float fTime = 0f, fRate = 0f;

		while(true) {
			fTime += Time.unscaledDeltaTime * 1f;
			fRate = Easing.Exponential.In(fTime);

			for(int i = 0; i < listRectTransform.Count; i++) {
				listRectTransform[i].anchoredPosition = new Vector2((1 - fRate) * fX[i], fY[i]);
			}
			if(fTime >= 1f) { break; }
			yield return null;
		}

		for(int i = 0; i < listRectTransform.Count; i++) {
			listRectTransform[i].gameObject.SetActive(false);
		}
		rtAfterCard.gameObject.SetActive(true);
		// By now the first card sits at the center, so the particle plays where the cards met.
		ShowUpgradeParticle(listRectTransform[0].anchoredPosition);

		float fMaxRoY = 720f;
		fTime = 0f;
		// The after card must have a CanvasGroup, because its alpha is set without a null check.
		CanvasGroup cgAfter = rtAfterCard.GetComponent<CanvasGroup>();
		cgAfter.alpha = 1f;

		ParticleMgr.Play("UICardSelect", rtAfterCard.transform.position);

		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
			fRate = Easing.Quartic.Out(fTime);
			rtAfterCard.localRotation = Quaternion.Euler(0, fMaxRoY * fRate, 0);
			if(fRate == 1f) { break; }
			yield return null;
		}

		// The hold uses scaled time; the fade after it runs over about 0.5 s.
		yield return new WaitForSeconds(0.5f);

		fTime = 0f;
		while(true) {
			fTime += Time.unscaledDeltaTime * 2f;
			cgAfter.alpha = 1 - fTime;
			if(fTime >= 1f) {
				rtAfterCard.gameObject.SetActive(false);
				goShowCardBG.SetActive(false);
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// 아웃풋 효과가 있는 크게 만드는것
	/// </summary>
	public Coroutine ToBigAnimation(RectTransform rt, float fMinScale, float fMaxScale, float fSpeed = 5f) {
		// Returning the Coroutine lets a caller yield on the pulse finishing.
		return StartCoroutine(ToBigAnimationThread(rt, fMinScale, fMaxScale, fSpeed));
	}

	/// <summary>
	/// Grows from fMinScale to fMaxScale with Cubic.Out, then shrinks back, each half taking 1 /
	/// fSpeed seconds. Example: with the default 5, each half takes 0.2 s.
	/// </summary>
	private IEnumerator ToBigAnimationThread(RectTransform rt, float fMinScale, float fMaxScale, float fSpeed) {
		float fDefSize = fMinScale;
		float fDifSize = fMaxScale - fDefSize;
		float fTime = 0f, fRate = 0f;

		rt.localScale = new Vector2(fDefSize, fDefSize);

		while(true) {
			fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * fSpeed), 1f);
			fRate = Easing.Cubic.Out(fTime);

			float fTempSize = fDefSize + fDifSize * fRate;

			// The loop breaks before applying the last step, so the exact end scale is set after
			// the loop instead.
			if(fTime == 1f) { break; }
			rt.localScale = new Vector2(fTempSize, fTempSize);
			yield return null;
		}

		rt.localScale = new Vector2(fMaxScale, fMaxScale);

		fTime = 0f; fRate = 0f;
		while(true) {
			fTime = Mathf.Min(fTime + (Time.unscaledDeltaTime * fSpeed), 1f);
			fRate = Easing.Cubic.Out(fTime);

			float fTempSize = fDefSize + fDifSize * (1f - fRate);

			if(fTime == 1f) { break; }
			rt.localScale = new Vector2(fTempSize, fTempSize);
			yield return null;
		}

		rt.localScale = new Vector2(fDefSize, fDefSize);
		yield break;
	}

	/// <summary>
	/// Pulses the equipment icon up to 1.2x, moves it to the monster card's top-left corner and
	/// shrinks it away with a particle at the halfway point. It then fades imgEquipment in to white
	/// with a sound at 0.5 s, holds 1 s, and hides the monster card and the backdrop.
	/// </summary>
	private IEnumerator SetEquipmentAnimation(RectTransform rtEquipment, RectTransform rtMonster, Image imgEquipment) {
		goShowCardBG.SetActive(true);
		// imgEquipment starts fully transparent, so it is invisible until the fade-in.
		imgEquipment.color = new Color(0, 0, 0, 0);
		rtEquipment.localScale = Vector2.one;

		Vector2 vSize = new Vector2(0.2f, 0.2f);

		float fTime = 0f;
		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);
			rtEquipment.localScale = Vector2.one + vSize * Mathf.Sin(fTime * Mathf.PI);
			if(fTime >= 1f) { break; }
			yield return null;
		}

		bool change = false;
		fTime = 0f;
		float fRate = 0f;
		// Pivot (0, 1) together with the offset of minus half the width and plus half the height
		// places the icon's top-left at the card's top-left corner.
		rtEquipment.pivot = new Vector2(0f, 1f);
		rtEquipment.anchoredPosition = new Vector2(-rtMonster.sizeDelta.x * 0.5f, rtMonster.sizeDelta.y * 0.5f);
		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);
			fRate = Easing.Quartic.In(fTime);

			rtEquipment.localScale = Vector2.one * (1f - fRate);
			// The particle fires once, when the Quartic.In shrink passes half.
			if(fRate >= 0.5f && !change) {
				ParticleMgr.Play("UICardSelect", rtEquipment.transform.position);
				change = true;
			}

			if(fTime >= 1f) { break; }
			yield return null;
		}
		rtEquipment.gameObject.SetActive(false);

		fTime = 0f;
		Color co = Color.white;
		co.a = 0f;
		change = false;
		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
			co.a = fTime;
			imgEquipment.color = co;
			if(fTime >= 0.5f && !change) {
				UIMgr.PlaySoundOneShot("DropGauntlets01_setEq");
				change = true;
			}

			if(fTime >= 1f) { break; }
			yield return null;
		}
		co.a = 1f;
		imgEquipment.color = co;

		yield return new WaitForSeconds(1f);

		rtMonster.gameObject.SetActive(false);

		goShowCardBG.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Scatters the goods around the center, then flies them in one at a time, each faster than the
	/// last. It pulses the before card, swaps it for the after card with a particle, holds 1.5 s
	/// and hides everything. listGoods needs at least one entry, since its last element is read
	/// directly.
	/// </summary>
	private IEnumerator LevelUpFromStore(RectTransform rtBefore, RectTransform rtAfter, List<RectTransform> listGoods) {
		goShowCardBG.SetActive(true);
		rtAfter.gameObject.SetActive(false);
		rtBefore.gameObject.SetActive(true);

		List<Vector2> listGoodsPos = new List<Vector2>();
		for(int i = 0; i < listGoods.Count; i++) {
			// Random.Range with int bounds excludes the maximum, so each axis lands on a multiple
			// of 10 from -200 to 190.
			listGoods[i].anchoredPosition = new Vector2(UnityEngine.Random.Range(-20, 20) * 10, UnityEngine.Random.Range(-20, 20) * 10);
			listGoodsPos.Add(listGoods[i].anchoredPosition);
		}

		float fTime = 0f;
		float fRate = 0f;
		float fSpd = 0;
		for(int i = 0; i < listGoods.Count; i++) {
			fTime = 0f;
			// The speed grows by 0.8 per item. Example: the first good takes 0.625 s and the
			// second about 0.42 s.
			fSpd = 1.6f + 0.8f * i;
			while(true) {
				fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * fSpd, 1f);
				fRate = Easing.Quartic.In(fTime);

				listGoods[i].anchoredPosition = listGoodsPos[i] * (1 - fRate);
				if(fTime == 1f) { break; }
				yield return null;
			}
			// Every good but the last is hidden on arrival. The last stays visible so it can
			// shrink into the card.
			if(i != listGoods.Count - 1) {
				listGoods[i].gameObject.SetActive(false);
			}
		}

		fTime = 0f;
		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1f);
			fRate = Mathf.Sin(fTime * Mathf.PI);
			rtBefore.localScale = Vector2.one + new Vector2(0.1f, 0.1f) * fRate;
			// During the first half of the pulse, the last good shrinks from 1 toward 0. The
			// positive-scale test stops further writes once it reaches zero.
			if(fTime <= 0.5f) {
				if(listGoods[listGoods.Count - 1].localScale.x > 0f) {
					listGoods[listGoods.Count - 1].localScale = new Vector3(1 - fRate, 1 - fRate);
				}
			}
			if(fTime == 1f) { break; }
			yield return null;
		}
		rtBefore.gameObject.SetActive(false);
		rtAfter.gameObject.SetActive(true);
		ParticleMgr.Play("UICardSelect", rtAfter.transform.position);

		yield return new WaitForSeconds(1.5f);
		rtAfter.gameObject.SetActive(false);
		listGoods[listGoods.Count - 1].gameObject.SetActive(false);
		goShowCardBG.SetActive(false);
	}

	/// <summary>
	/// Swaps equipment between two cards. rt1's pivot is on its right edge and rt2's on its left,
	/// so they meet at the center. Either equipment transform may be null. When both are present,
	/// the slide distance comes from rtEquip2's width.
	/// </summary>
	private IEnumerator ChangeEquipment(RectTransform rt1, Image img1, RectTransform rtEquip1, RectTransform rtAfter1, Image imgAfter1, RectTransform rt2, Image img2, RectTransform rtEquip2, RectTransform rtAfter2, Image imgAfter2) {

		goShowCardBG.SetActive(true);

		rt1.gameObject.SetActive(true);
		rt2.gameObject.SetActive(true);

		float fEquipSizeX = 0f;

		Vector2 vDef1 = Vector2.one;
		Vector2 vDef2 = Vector2.one;

		if(rtEquip1 != null) {
			fEquipSizeX = rtEquip1.sizeDelta.x;
			rtEquip1.pivot = new Vector2(0.5f, 0.5f);
			rtEquip1.localScale = Vector2.zero;
			rtEquip1.anchoredPosition = new Vector2(-rt1.sizeDelta.x * 0.5f, 0);
			img1.color = Color.white;
			vDef1 = rtEquip1.anchoredPosition;
		}
		if(rtEquip2 != null) {
			fEquipSizeX = rtEquip2.sizeDelta.x;
			rtEquip2.pivot = new Vector2(0.5f, 0.5f);
			rtEquip2.localScale = Vector2.zero;
			rtEquip2.anchoredPosition = new Vector2(rt2.sizeDelta.x * 0.5f, 0f);
			img2.color = Color.white;
			vDef2 = rtEquip2.anchoredPosition;
		}
		rtAfter1.gameObject.SetActive(false);
		rtAfter2.gameObject.SetActive(false);
		imgAfter1.color = new Color(0, 0, 0, 0);
		imgAfter2.color = new Color(0, 0, 0, 0);

		rt1.pivot = new Vector2(1, 0.5f);
		rt2.pivot = new Vector2(0, 0.5f);

		rtAfter1.pivot = new Vector2(1, 0.5f);
		rtAfter2.pivot = new Vector2(0, 0.5f);

		float fTime = 0f, fRate = 0f;

		Vector2 vSize = new Vector2(0.2f, 0.2f);

		// The shake counts frames, not time. Intensity drops from 10 by 0.3 per frame, so it lasts
		// 34 frames.
		float shake_decay = 0.3f; float shake_intensity = 10f;
		// Both images jitter around img1's starting position. Assigning the Vector3 result to
		// anchoredPosition drops z.
		Vector3 vEquip = img1.rectTransform.anchoredPosition;
		while(shake_intensity > 0) {
			img1.rectTransform.anchoredPosition = vEquip + Random.insideUnitSphere * shake_intensity;
			img2.rectTransform.anchoredPosition = vEquip + Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
			yield return null;
		}

		Color co = Color.white; co.a = 1f;
		// The card images fade out with Quintic.In while the equipment icons grow from zero.
		while(fTime < 1f) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
			fRate = Easing.Quintic.In(fTime);
			co.a = 1 - fRate;
			img1.color = co;
			img2.color = co;
			if(rtEquip1 != null) {
				rtEquip1.localScale = Vector2.one * fRate;
			}
			if(rtEquip2 != null) {
				rtEquip2.localScale = Vector2.one * fRate;
			}
			yield return null;
		}

		yield return new WaitForSeconds(0.1f);

		fTime = 0f;
		while(fTime < 1f) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
			fRate = Easing.Cubic.In(fTime);
			// Each icon slides by the equipment width toward the other side, so the two swap
			// places.
			if(rtEquip1 != null) {
				rtEquip1.anchoredPosition = new Vector2(vDef1.x + fEquipSizeX * fRate, rtEquip1.anchoredPosition.y);

			}
			if(rtEquip2 != null) {
				rtEquip2.anchoredPosition = new Vector2(vDef2.x - fEquipSizeX * fRate, rtEquip2.anchoredPosition.y);
			}
			yield return null;
		}

		rt1.gameObject.SetActive(false);
		rtAfter1.gameObject.SetActive(true);
		rt2.gameObject.SetActive(false);
		rtAfter2.gameObject.SetActive(true);

		vSize = new Vector2(0.2f, 0.2f);
		fTime = 0f;
		while(fTime < 1f) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);
			if(rtEquip1 != null) {
				rtEquip1.localScale = Vector2.one + vSize * Mathf.Sin(fTime * Mathf.PI);
			}
			if(rtEquip2 != null) {
				rtEquip2.localScale = Vector2.one + vSize * Mathf.Sin(fTime * Mathf.PI);
			}
			yield return null;
		}

		bool change = false;
		fTime = 0f;
		// Each icon is re-anchored to the top-left corner of the opposite after card, which is
		// where it ends up.
		if(rtEquip1 != null) {
			rtEquip1.pivot = new Vector2(0f, 1f);
			rtEquip1.anchoredPosition = new Vector2(0, rtAfter2.sizeDelta.y * 0.5f);
		}
		if(rtEquip2 != null) {
			rtEquip2.pivot = new Vector2(0f, 1f);
			rtEquip2.anchoredPosition = new Vector2(-rtAfter1.sizeDelta.x, rtAfter1.sizeDelta.y * 0.5f);
		}
		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f, 1f);
			fRate = Easing.Quartic.In(fTime);
			if(rtEquip1 != null) {
				rtEquip1.localScale = Vector2.one * (1f - fRate);
			}
			if(rtEquip2 != null) {
				rtEquip2.localScale = Vector2.one * (1f - fRate);
			}
			if(fRate >= 0.5f && !change) {
				if(rtEquip1 != null) {
					ParticleMgr.Play("UICardSelect", rtEquip1.transform.position);
				}
				if(rtEquip2 != null) {
					ParticleMgr.Play("UICardSelect", rtEquip2.transform.position);
				}
				change = true;
			}

			if(fTime >= 1f) { break; }
			yield return null;
		}
		if(rtEquip1 != null) {
			rtEquip1.gameObject.SetActive(false);
		}
		if(rtEquip2 != null) {
			rtEquip2.gameObject.SetActive(false);
		}

		fTime = 0f;
		co = Color.white;
		co.a = 0f;
		change = false;
		while(true) {
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
			co.a = fTime;
			// Fades in the after image on the receiving side: rtEquip1 lights imgAfter2 and
			// rtEquip2 lights imgAfter1.
			if(rtEquip1 != null) {
				imgAfter2.color = co;
			}
			if(rtEquip2 != null) {
				imgAfter1.color = co;
			}
			if(fTime >= 0.5f && !change) {
				UIMgr.PlaySoundOneShot("DropGauntlets01_setEq");
				change = true;
			}

			if(fTime >= 1f) { break; }
			yield return null;
		}

		yield return new WaitForSeconds(1f);

		rt1.gameObject.SetActive(false);
		rt2.gameObject.SetActive(false);
		rtAfter1.gameObject.SetActive(false);
		rtAfter2.gameObject.SetActive(false);
		if(rtEquip1 != null) {
			rtEquip1.gameObject.SetActive(false);
		}
		if(rtEquip2 != null) {
			rtEquip2.gameObject.SetActive(false);
		}

		goShowCardBG.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Shared constants. strBlockDmg and strCountDmg are format strings: 35 gives "(35)" and
	/// "(x35)".
	/// </summary>
	private static readonly string HeroTag = "Hero";
	private static readonly string HeroPrefabName = "HeroUnit";
	private static readonly string StunMsg = "STUN";
	private static readonly string EntangleMsg = "ENTANGLE";
	private static readonly string MissMsg = "MISS";
	private static readonly string strHitLine = "HitLine";
	private static readonly string strRandHit1 = "010_01";
	private static readonly string strRandHit2 = "010_02";
	private static readonly string strRandHit3 = "011_01";
	private static readonly string strRandHit4 = "011_02";
	private static readonly string strBlockDmg = "({0})";
	private static readonly string strCountDmg = "(x{0})";

	public partial class MonsterDataAddBattleStat : System.IEquatable<MonsterDataAddBattleStat>, System.IComparable<MonsterDataAddBattleStat> {
		public PlayerMonsterData data;
		public BattleStat battleStat;

		public MonsterDataAddBattleStat(PlayerMonsterData _data) {
			data = _data;
			battleStat = GC.GetBaseStat(data, false, 0, false);
		}

		public override bool Equals(object obj) {
			if(obj == null) { return false; }
			MonsterDataAddBattleStat objStat = obj as MonsterDataAddBattleStat;
			if(objStat == null) { return false; }
			else { return Equals(objStat); }
		}

		public bool Equals(MonsterDataAddBattleStat other) {
			if(other == null) { return false; }
			return data.uID == other.data.uID;
		}

		public override int GetHashCode() {
			return data.uID.GetHashCode();
		}

		public override string ToString() {
			// Only battleStat is printed; the monster's uID is left out.
			return string.Format("[MonsterDataAddBattleStat: battleStat={0}]", battleStat);
		}

		public int CompareTo(MonsterDataAddBattleStat other) {
			return CompareTo(other, SortType.eHP);
		}
	}
}
