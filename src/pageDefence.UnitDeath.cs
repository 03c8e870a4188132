/*
 * Combat-side bookkeeping for the defence page: kill and death consequences, target selection,
 * battle-end detection and floating combat text. OnKillUnit applies effects from the killer's
 * side, OnUnitDead removes a unit from the shared lists and spreads death effects, and
 * CheckBattleOver decides when to switch to night. GetTarget, GetAdjacentUnit, GetUnitInArea and
 * GetRandomUnit fill and return reused list fields, so each result is only valid until the next
 * call of the same method. Floating texts come from a pool in listBattleText through the
 * nextBattleText property.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using UnityEngineEx;


public partial class pageDefence:UIMgr
{
	// 유닛 스킬(회복)
	public void OnSkillHeal(Unit unit, SkillKey eSkill)
	{
		// The heal is the skill's flat heal plus the caster's attack times the skill's attack
		// factor. For example, fHeal 10, fFixAtk 20 and fAtkFac 0.5 heal 20. GetTarget returns a
		// shared buffer or a master unit list, so the result is copied into listUnitSkillTarget to
		// keep the loop's targets stable.
		SkillData skillD = BData.GetSkill(eSkill);
		listUnitSkillTarget.Clear();
		listUnitSkillTarget.AddRange(GetTarget(unit.nowArea.uAreaUID, unit.isHero, skillD.eTarget, 1, unit));

		float fValue = skillD.fHeal; // 회복
		fValue += unit.fFixAtk * skillD.fAtkFac;

		Unit targetUnit;
		for (int i=0; i<listUnitSkillTarget.Count; i++)
		{
			targetUnit = listUnitSkillTarget[i];
			OnUnitHeal(targetUnit, fValue, unit, eSkill);
			// Each target is healed first and then gets the skill's buff; the particle plays only
			// when the skill names an effect and effects are enabled in the options.
			targetUnit.AddBuff(eSkill, unit);

			if (string.IsNullOrEmpty(skillD.strEffect) == false && GC.option.bShowEffect)
				ParticleMgr.Play(skillD.strEffect, targetUnit.transform.position);
		}
	}
	// 덫에 의한 유닛 처치
	public void OnTrapKillUnit(Room room, Unit unit)
	{
        // 영혼 획득 증가
        if (GC.fGainSoulChanceOnTrapKill > 0.0f && UnityEngine.Random.Range(0.0f, 1.0f) < GC.fGainSoulChanceOnTrapKill)
            this.uBattleSoul += GC.nGainSoulOnTrapKill;
        // 골드 획득 증가
        if (GC.nGainGoldOnTrapKill > 0)
            obj.nBattleGold += GC.nGainGoldOnTrapKill;


        // Mawang 스킬
        if (unit.nTrapevadeToAllOnTrapKilled > 0)
        {
			// The trap-killed unit's nTrapevadeToAllOnTrapKilled becomes trap-evade stacks on
			// every living hero. Null entries and dead heroes are skipped.
			for (int i = 0; i < listAllHero.Count; i++)
			{
				if (listAllHero[i] == null || listAllHero[i].isDead)
					continue;
				listAllHero[i].AddBuff(BuffKey.eTrapevade, unit.nTrapevadeToAllOnTrapKilled, false);
			}
		}
	}
	// 유닛 처치
	public void OnKillUnit(Unit killer, Unit victim, SkillKey eSkill = SkillKey.eNone)
	{
		// Killer-side branch: effects that need a monster killer, and some that also need a hero
		// victim, go here. A hero killer only plays a sound and may gain the guilty-feeling book
		// buff.
		if (!killer.isHero)
		{
            if (GC.CheckRelic(RelicKey.eAddUndeadOnKill))
			{
				// The relic's first value, as an int, is the number of undead stacks given to the
				// killing monster.
				killer.AddBuff(BuffKey.eUndead, GC.GetRelicValue01ToInt(RelicKey.eAddUndeadOnKill), false);
			}

			if (victim.isHero)
			{
				if (GC.isBookRead(BookKey.eMurderWeapon))
				{
					killer.AddBuff(BookKey.eMurderWeapon);
				}
				// Only counts kills by a monster that has equipment 56; the count goes to a
				// persistent value through GC.AddLong.
				if (killer.CheckEquipment(56))
				{
					GC.AddLong(ValueKey.eKillHeroForGene, 1);
				}
				if (GC.CheckRelic(RelicKey.eAsceticMark) && killer.isMW)
				{
					GC.AddLong(ValueKey.eKillHeroByMW, 1);
				}
				if (GC.CheckRelic(RelicKey.eShadowMark) && victim.CheckBuff(BuffKey.eVulnerable))
				{
					GC.AddLong(ValueKey.eKillStateVulnerableHero, 1);
				}
				if (GC.CheckRelic(RelicKey.eScorpion) && victim.CheckBuff(BuffKey.ePoison))
				{
					// The regen stacks equal the hero victim's poison stacks at the moment of
					// death.
					killer.AddBuff(BuffKey.eRegen, victim.GetBuffStack(BuffKey.ePoison));
				}
			}
		}
		else
		{
            UIMgr.PlaySoundOneShot("MonsterShot");
            if (!victim.isHero && GC.isBookRead(BookKey.eGuiltyFeeling))
			{
				killer.AddBuff(BookKey.eGuiltyFeeling);
			}
		}
		// This rebirth bonus puts regen on MWUnit, not on the killer, and only when the poisoned
		// hero was killed by a unit flagged isMW.
		if (killer.isMW && victim.isHero && GC.CheckMWRebirth(MWRebirthKey.eViperGainRegenOnKillPoison))
		{
			if (victim.GetBuffStack(BuffKey.ePoison) > 0)
				MWUnit.AddBuff(BuffKey.eRegen, victim.GetBuffStack(BuffKey.ePoison));
		}
		// 레전드 웨폰 스킬
		if (killer.CheckSkill(SkillKey.eLegendWeapon))
		{
			killer.AddBuff(SkillKey.eLegendWeapon, killer);
		}
		// 고블린 스킬
		if (killer.CheckSkill(SkillKey.eGoblin) && UnityEngine.Random.Range(0f, 1f) < killer.GetSkillValue01(SkillKey.eGoblin))
		{
			// With the goblin skill, the skill's first value is the chance per kill to gain one
			// battle gold.
			nBattleGold++;
		}
		// listToAllies collects skill buffs that the kill spreads to every unit on the killer's
		// side. It is a reused field, so it is cleared on every call.
		listToAllies.Clear();
		if (killer.CheckSkill(SkillKey.eEqSunSeeker))
		{
			listToAllies.Add(SkillKey.eEqSunSeeker);
		}
		if (killer.CheckSkill(SkillKey.eEqBoneHammer))
		{
			listToAllies.Add(SkillKey.eEqBoneHammer);
		}
		if (killer.CheckSkill(SkillKey.eFallenEliteValkyrie))
		{
			listToAllies.Add(SkillKey.eFallenEliteValkyrie);
			// The fallen elite valkyrie's own buff is also put directly on the killer.
			killer.AddBuff(SkillKey.eFallenEliteValkyrie, killer);
		}
		
		// These three values are non-zero only when the killing blow came from the matching skill
		// passed in eSkill, not whenever the killer merely has that skill.
		int nUndead = 0;
		if (eSkill.Equals(SkillKey.eDeathknight))
		{
			nUndead = killer.GetSkillValue02ToInt(SkillKey.eDeathknight);
		}
		int nHate = 0;
		if (eSkill == SkillKey.eFallenLightAgent)
		{
			nHate = killer.GetSkillValue01ToInt(SkillKey.eFallenLightAgent);
		}
		int nSwift = 0;
		if (eSkill.Equals(SkillKey.eFallenDragonSlayer))
		{
			nSwift += killer.GetSkillValue01ToInt(SkillKey.eFallenDragonSlayer);	// 연속 
		}
		// The ally loop runs only if at least one spread effect is present. It uses the full side
		// list, listAllHero or listAllMonster, not just the killer's room.
		if (listToAllies.Count > 0 || nSwift > 0 || nUndead > 0 || nHate > 0)
		{
			List<Unit> listAllies;
			if (killer.isHero)
			{
				listAllies = listAllHero;
			}
			else
			{
				listAllies = listAllMonster;
			}
			for (int i = 0; i < listAllies.Count; i++)
			{
				for (int j = 0; j < listToAllies.Count; j++)
				{
					listAllies[i].AddBuff(listToAllies[j], killer);
				}
				if (nSwift > 0)
				{
					listAllies[i].AddBuff(BuffKey.eSwift, nSwift, false);
				}
				if (nUndead > 0)
				{
					listAllies[i].AddBuff(BuffKey.eUndead, nUndead, false);
				}
				if (nHate > 0)
				{
					listAllies[i].AddBuff(BuffKey.eHate, nHate, false);
				}
			}
		}

		// A victim carrying nEvadeToAllOnKilled gives that many evade stacks to every living hero,
		// whichever side the victim was on.
		if (victim.nEvadeToAllOnKilled > 0)
		{
			for (int i=0; i<listAllHero.Count; i++)
			{
				if (listAllHero[i] == null || listAllHero[i].isDead)
					continue;

				listAllHero[i].AddBuff(BuffKey.eEvade, victim.nEvadeToAllOnKilled, false);
			}
		}

		if (killer.nHateOnKill > 0)
		{
			killer.AddBuff(BuffKey.eHate, killer.nHateOnKill, false);
		}

		// The reaper heal below needs the killer's area for GetTarget, so a killer without an area
		// stops here. All effects above have already been applied by then.
		if (killer.nowArea == null)
			return;

		switch (eSkill)
		{
		case SkillKey.eReaper: // 리퍼
			// The heal is the reaper's attack-scaled skill value times the killer's fixed attack.
			// The eAllAllies target type makes it cover every ally in the killer's room.
			OnUnitHeal(GetTarget(killer.nowArea.uAreaUID, killer.isHero, TargetFindType.eAllAllies, 1, killer),
					   killer.GetSkillValueAtk(eSkill) * killer.fFixAtk, killer, eSkill);
            break;
        default:
            break;
        }
    }
    // 유닛 사라짐
    public void OnHeroDestroy(Unit unit)
    {
		// Records the destroyed unit's ID and level in listKill, then removes its GameObject and
		// re-checks whether the battle is over.
		KillData data = new KillData();
        data.sID = unit.sUnitID;
        data.nLv = unit.nLevel;
        listKill.Add(data);

        Destroy(unit.gameObject);
        CheckBattleOver();
    }
    // 유닛 무작위로 찾기
    public List<Unit> GetRandomUnit(bool isHero, int nNum)
    {
        // Builds the candidate pool from living units of the requested side. It returns null, not
        // an empty list, when there are none.
        listFindTarget.Clear();
        listFindTargetResult.Clear();
        for (int i = 0; i < listAllUnit.Count; i++)
        {
            if (listAllUnit[i].isDead)
                continue;
            if (listAllUnit[i].isHero != isHero)
                continue;
            listFindTarget.Add(listAllUnit[i]);
        }
        if (listFindTarget.Count == 0)
            return null;

        Unit unit;
        // Draws without replacement, so the result holds up to nNum distinct units. It holds fewer
        // if the pool runs out; for example, 2 candidates and nNum 5 give 2 units.
        for (int i = 0; i < nNum; i++)
        {
            if (listFindTarget.Count < 1)
                break;
            unit = listFindTarget[GC.GetRandom(0, listFindTarget.Count)];
            listFindTargetResult.Add(unit);
            listFindTarget.Remove(unit);
        }


        // The returned list is the reused field listFindTargetResult and is overwritten by the
        // next call.
        return listFindTargetResult;
    }
    // 인접 유닛 찾기
    public List<Unit> GetAdjacentUnit(long uID, bool isHero = true)
    {
        listAdjacentUnit.Clear();
        // Without an adjacency entry for uID, the result is empty, even for units standing in uID
        // itself.
        if (!GC.dictAdjacentArea.ContainsKey(uID))
            return listAdjacentUnit;

        for (int i = 0; i < listAllUnit.Count; i++)
        {
            if (listAllUnit[i].isDead)
                continue;
            if (listAllUnit[i].isHero != isHero)
                continue;
            if (listAllUnit[i].nowArea == null)
                continue;
            // A unit matches when its area is listed as adjacent to uID or is uID itself. With uID
            // 3 adjacent to 2 and 4, units in areas 2, 3 and 4 are returned.
            if (!GC.dictAdjacentArea[uID].Contains(listAllUnit[i].nowArea.uAreaUID) &&
                uID != listAllUnit[i].nowArea.uAreaUID)
                continue;

            listAdjacentUnit.Add(listAllUnit[i]);
        }
        return listAdjacentUnit;
    }
    // 구역 유닛 찾기
    public List<Unit> GetUnitInArea(long uID, bool isHero = true)
    {
        // Unlike GetAdjacentUnit, only units whose current area is exactly uID are kept. The list
        // is a reused field.
        listAreaUnit.Clear();

        for (int i = 0; i < listAllUnit.Count; i++)
        {
            if (listAllUnit[i].isDead)
                continue;
            if (listAllUnit[i].isHero != isHero)
                continue;
            if (listAllUnit[i].nowArea == null)
                continue;
            if (listAllUnit[i].nowArea.uAreaUID != uID)
                continue;

            listAreaUnit.Add(listAllUnit[i]);
        }
        return listAreaUnit;
    }

    public void CheckBattleOver()
    {
        // Once bClearHero is set it stays set, so the victory steps below run at most once.
        if (bClearHero)
            return;

        // 마왕 하드코어
        if (MWUnit.fCurrentHP <= 0.0f)
            return;

        // The battle counts as cleared only when every queued hero has been spawned
        // (nCreateHeroListIdx has reached the end of listTempCreateHero) and listAllHero is empty.
        // The loop resets the flag on its first pass whenever any hero entry remains.
        bClearHero = nCreateHeroListIdx >= listTempCreateHero.Count;
        for (int i=0; i<listAllHero.Count; i++)
        {
            bClearHero = false;
            break;
        }

        // If night has already been entered, bClearHero stays true without running these steps, so
        // later calls also return early.
        if (bClearHero && !bEnterNight)
		{
			if (crSpindrift != null)
				StopCoroutine(crSpindrift);

			GoVictory.SetActive(false);

			OnReadyPower(PowerKey.eNone);

			if (crRechargeMana != null)
				StopCoroutine(crRechargeMana);

			// Stops the wave-related coroutines, hides battle controls, resets the speed to 1 and
			// plays the victory sound. The night transition then starts after a 0.3 second delay.
			StartCoroutine(ShowBattlePanel(false));

			fBattleSpeed = 1;
			goGameSpeed.SetActive(false);


            UIMgr.StopMusic();
            UIMgr.PlaySoundOneShot("victory2");


            // The coroutine handle is kept in crSetNight, which makes it possible to stop the
            // transition elsewhere.
            crSetNight = StartCoroutine(WaitAndSetNight(0.3f));
        }
    }

    IEnumerator WaitAndSetNight(float fWait)
	{
        yield return new WaitForSeconds(fWait);
        SetNight();
    }
    // 유닛 죽음
    public void OnUnitDead(Unit unit)
    {
        // -1 is used when the unit has no area, so the room is notified only if dictRoom holds
        // that key.
        long uAreaIdx = -1;
        if (unit.nowArea != null)
            uAreaIdx = unit.nowArea.uAreaUID;

        if (dictRoom.ContainsKey(uAreaIdx))
            dictRoom[uAreaIdx].OnUnitDeadInRoom(unit);

        // The unit is removed from the shared lists before the aura loops below, so the dying unit
        // never receives its own death effects.
        listAllUnit.Remove(unit);
        if (unit.isHero)
            listAllHero.Remove(unit);
        else
            listAllMonster.Remove(unit);

        // The death effects are read from the dead unit's skills once, then applied to every
        // remaining hero and monster.
        bool bAuraHeal = unit.CheckSkill(SkillKey.eSeraphim);
        int nFallenEliteAngelCorrupt = unit.GetSkillValue02ToInt(SkillKey.eFallenEliteAngel);
        bool bAuraFallenSeraphim = unit.CheckSkill(SkillKey.eFallenSeraphim);
        int nValkyrie = unit.GetSkillValue01ToInt(SkillKey.eValkyrie);
        int nFallenEliteValkyrieCorrupt = unit.GetSkillValue01ToInt(SkillKey.eFallenEliteValkyrie);
        int nAthenaMirror = unit.GetSkillValue01ToInt(SkillKey.eAthena);
        for (int i = 0; i < listAllHero.Count; i++)
        {
            if (bAuraHeal)
                OnUnitHeal(listAllHero[i], listAllHero[i].fFixMaxHP, unit, SkillKey.eSeraphim);
            if (nFallenEliteAngelCorrupt > 0)
                listAllHero[i].AddBuff(BuffKey.eCorrupt, nFallenEliteAngelCorrupt, false);
            if (nValkyrie > 0)
                listAllHero[i].AddBuff(BuffKey.eHate, nValkyrie, false);
            if (nAthenaMirror > 0)
                listAllHero[i].AddBuff(BuffKey.eMirror, nAthenaMirror, false);
        }
        for (int i = 0; i < listAllMonster.Count; i++)
        {
            if (bAuraFallenSeraphim)
                listAllMonster[i].AddBuff(SkillKey.eFallenSeraphim, unit);
            if (nFallenEliteValkyrieCorrupt > 0)
                listAllMonster[i].AddBuff(BuffKey.eCorrupt, nFallenEliteValkyrieCorrupt, false);
            // Every remaining monster is notified of each death, whether the dead unit was a hero
            // or a monster.
            listAllMonster[i].OnActiveSkillDungeonDead();
        }
        if (!unit.isHero)
        {
            // 몬스터 죽음
            listDeadMonster.Add(unit);

            // A dying monster that is not the isMW unit adds GC.nMWHateOnMonDead hate stacks to
            // MWUnit.
            if (!unit.isMW && GC.nMWHateOnMonDead > 0)
                MWUnit.AddBuff(BuffKey.eHate, GC.nMWHateOnMonDead, false);

            if (GC.CheckRelic(RelicKey.eRegenManaMonDead))
                GC.fMana += GC.GetRelicValue01(RelicKey.eRegenManaMonDead);
            if (GC.CheckRelic(RelicKey.eGhostCharm))
            {
                // The amount is the dead monster's maximum HP times the relic's first value. It is
                // passed to SetDamage on every living hero.
                float fHeal = unit.fFixMaxHP * GC.GetRelicValue01(RelicKey.eGhostCharm);
                for (int i = 0; i < listAllHero.Count; i++)
                {
                    if (listAllHero[i].isDead)
                        continue;
                    listAllHero[i].SetDamage(fHeal, false);
                }
            }


            if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaUndeadOnMonDead))
            {
                MWUnit.AddBuff(BuffKey.eUndead, GC.GetMWRebirthValueToInt(MWRebirthKey.eRebeccaUndeadOnMonDead));
            }
            if (GC.CheckMWRebirth(MWRebirthKey.eEmmaRageOnMonDead))
            {
                // The rage amount scales with MWUnit's fixed attack times the rebirth value.
                MWUnit.AddBuff(BuffKey.eRage, MWUnit.fFixAtk * GC.GetMWRebirthValue(MWRebirthKey.eEmmaRageOnMonDead));
            }

            if (GC.isBookRead(BookKey.eHatredRevenge1))
            {
				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] == null || listAllMonster[i].isDead)
						continue;
					listAllMonster[i].AddBuff(BookKey.eHatredRevenge1);
				}
			}
			if (GC.isBookRead(BookKey.eHatredRevenge2))
			{
				MWUnit.AddBuff(BookKey.eHatredRevenge2);
			}
		}
		else
		{
			// 영웅 죽음
			if (GC.bHaveAlter && unit.nowArea != null)
			{
				// With an altar, an area next to it rolls against fSoulCollectChance. Other areas
				// roll against fSoulCollectChanceOutAlter only when that chance is above zero,
				// otherwise no soul is collected.
				bool isSoulCollect = false;
				if (unit.nowArea.isAdjacentAlter)
					isSoulCollect = UnityEngine.Random.Range(0f, 1f) < GC.fSoulCollectChance;
				else if (GC.fSoulCollectChanceOutAlter > 0.0f)
					isSoulCollect = UnityEngine.Random.Range(0f, 1f) < GC.fSoulCollectChanceOutAlter;

				if (isSoulCollect)
				{
					uBattleSoul++;
					if (GC.nHateOnSoulCollect > 0)
					{
						for (int i = 0; i < listAllMonster.Count; i++)
						{
							if (listAllMonster[i] != null && !listAllMonster[i].isDead)
							{
								listAllMonster[i].AddBuff(BuffKey.eHate, GC.nHateOnSoulCollect, false);
							}
						}
					}
					if (GC.nHateTrapOnSoulCollect > 0)
					{
						// The rooms are copied out of dictRoom so each can receive the hate buff
						// while the loop runs.
						List<Room> listRoom = new List<Room>(dictRoom.Values);
						for (int i = 0; i < listRoom.Count; i++)
						{
							listRoom[i].AddBuff(BuffKey.eHate, GC.nHateTrapOnSoulCollect);
						}
					}
					ParticleMgr.Play("DeathCoilHit", unit.transform.position);
				}
			}

			// Each dead hero's ID is queued in listTempPrisoner.
			listTempPrisoner.Add(unit.sUnitID);


            if (unit.isHero)
            {
                // The kill score and mana gain depend on the hero's kind: boss +1 mana,
                // eHeroSpecial units +0.2, others +0.1. The configured reduction is then
                // subtracted, so a normal hero with fReduceManaOnHeroDead 0.05 nets +0.05.
                if(unit.isBoss)
                {
                    fBossKillScore ++;
                    GC.fMana += 1;
                }
                else
                {
                    if (BData.GetUnit(unit.sUnitID).eUnitType == UnitType.eHeroSpecial)
                    {
                        fEliteKillScore ++;
                        GC.fMana += 0.2f;
                    }
                    else
                    {
                        fHeroKillScore ++;
                        GC.fMana += 0.1f;
                    }
                }

                if (GC.fReduceManaOnHeroDead > 0.0f)
                    GC.fMana -= GC.fReduceManaOnHeroDead;
            }

            // Heals MWUnit by a relic fraction of its maximum HP when the dead hero was charmed.
            if (GC.CheckRelic(RelicKey.eHealCharmDead) && unit.CheckBuff(BuffKey.eCharm))
            {
                OnUnitHeal(MWUnit, MWUnit.fFixMaxHP * GC.GetRelicValue01(RelicKey.eHealCharmDead));
            }
            if (GC.CheckMWRebirth(MWRebirthKey.eTaniaGiveHaste))
            {
                MWUnit.AddBuff(BuffKey.eHaste, GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaGiveHaste), false);
            }

            // The outer check skips the monster loop when all four counts are zero. Inside, each
            // count is applied on its own to every living monster.
            if (GC.nMonGainWeakOnHeroDead > 0 || GC.nMonGainVulnerableOnHeroDead > 0 ||
                GC.nMonGainStunOnHeroDead > 0 || GC.nMonGainStiffOnHeroDead > 0)
            {
                for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] == null)
						continue;
					if (listAllMonster[i].isDead)
                        continue;
					if (GC.nMonGainWeakOnHeroDead > 0)
					{
						listAllMonster[i].AddBuff(BuffKey.eWeak, GC.nMonGainWeakOnHeroDead, false);
					}
					if (GC.nMonGainVulnerableOnHeroDead > 0)
					{
						listAllMonster[i].AddBuff(BuffKey.eVulnerable, GC.nMonGainVulnerableOnHeroDead, false);
					}
					if (GC.nMonGainStunOnHeroDead > 0)
					{
						listAllMonster[i].AddBuff(BuffKey.eStun, GC.nMonGainStunOnHeroDead, false);
					}
					if (GC.nMonGainStiffOnHeroDead > 0)
					{
						listAllMonster[i].AddBuff(BuffKey.eStiff, GC.nMonGainStiffOnHeroDead, false);
					}
				}
            }

            // The undead and swift counts go to every living hero left after the death.
            if (GC.nHeroGainSwiftOnHeroDead > 0 || GC.nHeroGainUndeadOnHeroDead > 0)
            {
                for (int i = 0; i < listAllHero.Count; i++)
				{
					if (listAllHero[i] == null)
						continue;
					if (listAllHero[i].isDead)
                        continue;
					if (GC.nHeroGainUndeadOnHeroDead > 0)
					{
						listAllHero[i].AddBuff(BuffKey.eUndead, GC.nHeroGainUndeadOnHeroDead, false);
					}
					if (GC.nHeroGainSwiftOnHeroDead > 0)
					{
						listAllHero[i].AddBuff(BuffKey.eSwift, GC.nHeroGainSwiftOnHeroDead, false);
					}
				}
            }
        }
        // When the isMW unit dies, every remaining unit's state is reset to eNone with a null
        // argument.
        if (unit.isMW)
        {
            // 마왕 사망
            for(int i=0; i<listAllUnit.Count; i++)
            {
                listAllUnit[i].SetState(Unit.State.eNone, null);
			}
        }
    }
    public void OnUnitBattleLeave(Unit _unit, long _areaIdx)
    {
        // Leaving battle may add daze stacks from the relic before the room is told. dictRoom is
        // indexed directly, so _areaIdx must be a room key.
        if (GC.CheckRelic(RelicKey.eDazeRdcMoveSpd))
            _unit.AddBuff(BuffKey.eDaze, GC.GetRelicValue01ToInt(RelicKey.eDazeRdcMoveSpd), false);

        dictRoom[_areaIdx].OnUnitBattleLeave(_unit);
    }
    

    /// <summary>
    /// fTime grows by 7 per second, so the motion lasts about 1/7 second. During it the unit slides
    /// 10 units left and its child sprite fades from full to zero alpha.
    /// </summary>
    IEnumerator UnitRetreatMotion(Unit _unit)
    {
        float fTime = 0;
        Vector2 vStartPos = _unit.transform.position;
        Vector2 vTargetPos = vStartPos + new Vector2(-10, 0);
        Color c = _unit.srChildSprite.color;
        while(true)
        {
            fTime += Time.deltaTime * 7;
            _unit.transform.position = Vector2.Lerp(vStartPos, vTargetPos, fTime);
            c.a = 1.0f - fTime;
            _unit.srChildSprite.color = c;
            // At the end, heroes are destroyed while other units are only deactivated.
            if (fTime >= 1.0f)
            {
                if (_unit.isHero)
                {
                    Destroy(_unit.gameObject);
                }
                else
                {
                    _unit.gameObject.SetActive(false);
                }
                yield break;
            }
            yield return null;
        }
    }
    
    // 유닛 상태텍스트 띄우기
    public void ShowUnitStateText(string _text, Vector3 _pos)
    {
        // State text appears only with damage text enabled and the dungeon UI in battle mode.
        // Empty strings are skipped, and the text rises 60 units without side drift.
        if (!GC.option.bShowDmageText)
            return;
        if (GC.eDungeonUIType != UIActionType.eBattle)
            return;
        
        if (_text.Length > 0)
        {
            nextBattleText.SetUnitText(_text, _pos, Color.white, 0.0f, 60.0f);
        }
    }
    // 유닛 액션 텍스트 띄우기
    public void ShowUnitActionText(string _text, Vector3 _pos)
    {
        // Action text has no option or UI-mode check and does not move.
        if (_text.Length > 0)
        {
            nextBattleText.SetUnitText(_text, _pos, Color.white, 0.0f, 0f);
        }
    }
    // 유닛 텍스트 띄우기
    public void ShowBattleText(float fDmg, long nBlock, int nCount, Unit unit)
    {
        if (!GC.option.bShowDmageText)
            return;
        
        // The drift is random in 50..100. Heroes drift right and others left, and the rise is 50
        // minus 0.4 times the drift: a drift of 50 rises 30, a drift of 100 rises 10.
        float fRandomX = GC.GetRandom(50.0f, 100.0f);

        // The text is the absolute damage with thousands separators, then the block amount and hit
        // count, each through its format string. The count is shown only for more than one hit.
        sb = new System.Text.StringBuilder();
        if (fDmg != 0.0f)
            sb.Append(Mathf.Abs(fDmg).ToString("N0"));
        if (nBlock > 0)
            sb.AppendFormat(strBlockDmg, nBlock);
        if (nCount > 1)
            sb.AppendFormat(strCountDmg, nCount);

        // Colour shows the sign of fDmg: gray for zero, red for positive, green for negative.
        ShowBattleText(sb.ToString(),
                       unit.transform.position,
                       fDmg == 0.0f ? Color.gray :
                       fDmg > 0.0f ? Color.red : Color.green,
                       unit.isHero ? fRandomX : -fRandomX,
                       50.0f - fRandomX * 0.4f);
    }
    // 유닛 텍스트 띄우기
    public void ShowBattleText(string strText, Vector3 vPos, Color crText, float fMoveX = 0.0f, float fMoveY = 50.0f)
    {
        nextBattleText.SetUnitText(strText, vPos, crText, fMoveX, fMoveY);
    }

    /// <summary>
    /// Pool accessor: it returns the first entry whose GameObject is inactive in the hierarchy. If
    /// none is free, it clones the first entry under the same parent and adds the clone to the
    /// pool, so listBattleText must never be empty.
    /// </summary>
    public BattleText           nextBattleText
    {
		get
		{
            BattleText battleText = null;
            for(int i=0; i< listBattleText.Count; i++)
			{
                if (!listBattleText[i].gameObject.activeInHierarchy)
				{
                    battleText = listBattleText[i];
                    break;
				}
			}
            if (battleText == null)
			{
                GameObject newTxt = Instantiate(listBattleText[0].gameObject);
                newTxt.transform.SetParent(listBattleText[0].transform.parent, false);
                newTxt.transform.localPosition = Vector3.zero;
                newTxt.transform.localScale = Vector3.one;
                battleText = newTxt.GetComponent<BattleText>();
                listBattleText.Add(battleText);
            }
            return battleText;

        }
	}

    // 타켓 방 찾기
    public List<Room> GetTargetRoom(long uAreaIdx, TargetFindType eType)
    {
        // Builds a new list on each call. Target types other than the two trap types give an empty
        // list.
        List<Room> listRoom = new List<Room>();

        switch (eType)
        {
        // 인접 함정(덫)
        case TargetFindType.eNearTrap:
            listRoom.AddRange(GetAdjacentRoom(uAreaIdx));
            break;
        // 전체 함정
        case TargetFindType.eDungeonTrap:
            listRoom.AddRange(dictRoom.Values);
            break;
        }
        return listRoom;
    }
    // 타겟 찾기
    public List<Unit> GetTarget(long uAreaIdx, bool isHero, TargetFindType eType, int nTarget = 1, Unit unit = null, bool bCanReverse = true)
    {
        // Both result buffers are fields reused on every call, and some branches return the master
        // lists listAllHero or listAllMonster themselves. Callers must copy a result before
        // calling again and must not change it.
        listGetTarget.Clear();
        listGetTargetMulti.Clear();

        bool isReverseTarget = false;
        // Charm always reverses targeting, while confuse and betray reverse it only on a random
        // roll. The reversal is used only by eEnemy and eAllEnemies.
        if (unit != null && bCanReverse)
        {
            if (unit.CheckBuff(BuffKey.eCharm))
            {
                isReverseTarget = true;
            }
            if (unit.CheckBuff(BuffKey.eConfuse) && GC.GetRandom(0f, 1f) < GC.fConfuseReverseChance)
            {
                isReverseTarget = true;
            }
            if (unit.CheckBuff(BuffKey.eBetray) && GC.GetRandom(0f, 1f) < GC.fBetrayReverseChance)
            {
                isReverseTarget = true;
            }
        }

        // An area that is not a room returns the empty multi buffer for every type, including
        // eMawang and eSelf.
        if (!dictRoom.ContainsKey(uAreaIdx))
            return listGetTargetMulti;

        switch (eType)
        {
        // 마지막으로 가한 대상
        case TargetFindType.eLastDeal:
            // Reads unit.lastDealTarget, so this type needs a non-null unit. Like eAlly, it then
            // goes through the random pick below.
            listGetTarget.Add(unit.lastDealTarget);
        break;
        // 아군
        case TargetFindType.eAlly:
            listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listHero : GetRoom(uAreaIdx).listMonster);
        break;
        // 전체 아군
        case TargetFindType.eAllAllies:
            listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listHero : GetRoom(uAreaIdx).listMonster);
            return listGetTarget;
        // 던전 적대(적) 타입
        case TargetFindType.eDungeonEnemies:
            // Returns the whole master list of the opposite side, living and dead entries as they
            // stand, not a copy.
            return isHero ? listAllMonster : listAllHero;
        // 던전 동맹(아군) 타입
        case TargetFindType.eDungeonAllies:
            return isHero ? listAllHero : listAllMonster;
        // 마왕
        case TargetFindType.eMawang:
            listGetTarget.Add(MWUnit);
            return listGetTarget;
        // 전투 영웅
        case TargetFindType.eBattleHero:
            listGetTarget.AddRange(listUnitBattleHero);
            return listGetTarget;
        // 적대(적)
        case TargetFindType.eEnemy:
            if (isReverseTarget)
            {
                isHero = !isHero;
            }

            // A reversed attacker picks from its own side of the room.
            listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listMonster : GetRoom(uAreaIdx).listHero);
            // 도발 찾기
            for (int i = 0; i < listGetTarget.Count; i++)
            {
                // The first taunting unit in the room list becomes the only target, whatever
                // nTarget asks for.
                if (listGetTarget[i].CheckBuff(BuffKey.eTaunt))
                {
                    listGetTargetMulti.Clear();
                    listGetTargetMulti.Add(listGetTarget[i]);
                    return listGetTargetMulti;
                }
            }
            if (listGetTargetMulti.Count > 0)
            {
                listGetTarget.Clear();
                listGetTarget.Add(listGetTargetMulti[GC.GetRandom(0, listGetTargetMulti.Count)]);
                return listGetTarget;
            }
            break;
        // 전체 적대
        case TargetFindType.eAllEnemies:
            if (isReverseTarget)
            {
                isHero = !isHero;
            }
            listGetTarget.AddRange(isHero ? GetRoom(uAreaIdx).listMonster : GetRoom(uAreaIdx).listHero);
            return listGetTarget;
        // 인접 적대 타입
        case TargetFindType.eNearEnemies:
            // Neighbour lookups go through GetAdjacentUnit and are copied out of its buffer. They
            // include the area itself and take the opposite side for enemies.
            listGetTarget.AddRange(GetAdjacentUnit(uAreaIdx, !isHero));
            return listGetTarget;
        // 인접 동맹 타입
        case TargetFindType.eNearAllies:
            listGetTarget.AddRange(GetAdjacentUnit(uAreaIdx, isHero));
            return listGetTarget;
        case TargetFindType.eSelf:
            listGetTarget.Add(unit);
            return listGetTarget;
        }


        Unit targetUnit;
        // Types that break out of the switch pick nTarget distinct units at random. With 3
        // candidates and nTarget 2 two are chosen; when candidates run out, the picks so far are
        // returned.
        for (int i = 0; i < nTarget; i++)
        {
            if (listGetTarget.Count < 1)
                return listGetTargetMulti;

            targetUnit = listGetTarget[GC.GetRandom(0, listGetTarget.Count)];
            listGetTargetMulti.Add(targetUnit);
            listGetTarget.Remove(targetUnit);
        }
        return listGetTargetMulti;
    }

    /// <summary>
    /// True for the types that search the caster's room or its neighbours.
    /// </summary>
    public bool IsInAreaTarget(TargetFindType eType)
	{
        switch(eType)
		{
        case TargetFindType.eAlly:
        case TargetFindType.eAllAllies:
        case TargetFindType.eEnemy:
        case TargetFindType.eAllEnemies:
        case TargetFindType.eNearEnemies:
        case TargetFindType.eNearAllies:
            return true;
        }
        return false;
	}

    /// <summary>
    /// True for the types that hit a whole group at once: whole room, neighbouring areas or the
    /// whole dungeon. eEnemy and eAlly are absent because they pick single units.
    /// </summary>
    public bool IsAreaTarget(TargetFindType eType)
    {
        switch (eType)
        {
        case TargetFindType.eDungeonEnemies:
        case TargetFindType.eDungeonAllies:
        case TargetFindType.eNearEnemies:
        case TargetFindType.eNearAllies:
        case TargetFindType.eDungeonTrap:
        case TargetFindType.eAllAllies:
        case TargetFindType.eAllEnemies:
            return true;
        }
        return false;
    }
    // 구역 가져오기
    public Area GetArea(long uID)
    {
        // Indexes dictArea directly, so an unknown uID throws instead of returning null.
        return dictArea[uID];
    }
    // 공격속도 변경
    public void ChageAttach()
    {
        // Steps through listAttackSpd and wraps to the first entry after the last; with 3 entries,
        // index 2 goes back to 0. The chosen speed is saved under "BattleSpeed" in PlayerPrefs.
        nAttackSpdIdx++;
        if (nAttackSpdIdx > listAttackSpd.Count-1)
        {
            nAttackSpdIdx = 0;
        }
        fBattleSpeed = listAttackSpd[nAttackSpdIdx];
        PlayerPrefs.SetFloat("BattleSpeed", fBattleSpeed);
    }

    // 밤 메뉴 클릭
    public void OnClickNightMenu(string _strPopupPrefeb)
    {
        // Plays the confirm sound, then opens the page named by the given prefab string.
        UIMgr.PlaySoundOneShot("Sword confirm");
        UIMgr.AddPage(_strPopupPrefeb);
    }
    // 옵션 클릭
    public void OnClickOptionMenu()
    {
        // Opens the menu only while this page is the focused one.
        if (focused != this)
            return;
        AddPage("PopupMenu");
    }
}
