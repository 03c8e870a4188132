/*
 * Resolves combat actions for the defence page. OnSkillAttack works out a skill's passes, target
 * count, targeting mode and damage multiplier, then for every target and hit rolls evasion,
 * computes and applies damage, and hands each landed hit to OnUnitDamaged before checking for a
 * kill. OnUnitDamaged applies all on-hit reactions in a fixed order: skill-specific buff
 * conversions, attacker and defender passives, thorns reflection, area splash, room effects, the
 * defender's damage-triggered skills, and finally execution. OnSkillBuff applies a skill's buff to
 * every unit GetTarget returns, plus per-skill extras. The listUnitThorns and listUnitAfterDamage
 * fields are shared scratch lists that are cleared before each use.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CC;

public partial class pageDefence : UIMgr
{
    #region 전투 함수
    /// <summary>
    /// Example: with skillData.nRepeat 0 and nAttackRepeatBonus 1 there are two passes, and each
    /// pass calls GetTarget again, so the second pass may pick different targets. Deathbringer and
    /// Elite Necromancer bookkeeping is gathered across all passes and settled once after the
    /// loops.
    /// </summary>
    public void OnSkillAttack(Unit unit, SkillKey eSkill)
    {
        // eNone is mapped to the basic attack so that a SkillData lookup always has a real key.
        if (eSkill == SkillKey.eNone)
            eSkill = SkillKey.eAttack;
        SkillData skillData = BData.GetSkill(eSkill);
        TargetFindType eTargetFind = skillData.eTarget;
        bool bEvade = false;
        bool bIsDead;
        int nTarget = 1;
        int nRepeat = 1;
        // nHitRepeat is never raised in this method, so the innermost loop runs exactly once per
        // target entry.
        int nHitRepeat = 1;
        // A repeat of 0 in the skill data means a single pass; the unit's bonus is added after
        // that default.
        if (skillData.nRepeat != 0)
            nRepeat = skillData.nRepeat;
        nRepeat += unit.nAttackRepeatBonus;
        nTarget += unit.nAttackTargetBonus;
        if (unit.isMW)
            nTarget += GC.nMWAttackTargetPlus;
        // fAtkFac is applied as a final multiplier after CalcGiveNTakeDamage and the Deathbringer
        // bonus, not as part of the base damage.
        float fExtraDmg = skillData.fAtkFac;  // 추가 데미지
        // Both gunner bonuses need at least 7 charges, and each one spends its charge when used.
        // They stack multiplicatively, so fAtkFac 1 with bonuses 2 and 1.5 gives 3.
        if (unit.fBonusDmgGunner > 0 && unit.GetSkillCharge(SkillKey.eGunner) >= 7)
        {
            fExtraDmg *= unit.fBonusDmgGunner;
            unit.UseSkillCharge(SkillKey.eGunner);
        }
        if (unit.fBonusDmgFallenGunner > 0 && unit.GetSkillCharge(SkillKey.eFallenGunner) >= 7)
        {
            fExtraDmg *= unit.fBonusDmgFallenGunner;
            unit.UseSkillCharge(SkillKey.eFallenGunner);
        }
        // These overrides apply only to the basic attack and run in order, so later ones win: a
        // unit flagged both elite heavy gunner and blaster ends on eAllEnemies, and the fallen
        // elite heavy gunner check overrides both.
        if (eSkill.Equals(SkillKey.eAttack))
        {
            if (unit.nTargetPlusOnAttack > 0)
                nTarget += unit.nTargetPlusOnAttack;
            if (unit.bEliteHeavyGunner)
                eTargetFind = TargetFindType.eNearEnemies;
            if (unit.bBlaster || unit.bFallenBlaster)
                eTargetFind = TargetFindType.eAllEnemies;
            if (unit.bFallenHeavyGunner)
                nRepeat += Random.Range(1, 4);
            if (unit.bFallenEliteHeavyGunner)
                eTargetFind = unit.CheckBuff(BuffKey.eFocus) ? TargetFindType.eSideEnemies : TargetFindType.eNearEnemies;
        }
        // Local copies let Light Agent skills force no-miss and true damage for this call without
        // changing the unit's own flags.
        bool bIsNoMiss = unit.isNoMiss;
        bool bIsTrueDmg = unit.isTrueDamage;
        float fExecute = unit.fExecuteChance;
        if (eSkill == SkillKey.eLightAgent)
        {
            bIsNoMiss = true;
            bIsTrueDmg = true;
            fExecute += unit.GetSkillValue01(SkillKey.eLightAgent);
        }
        if (eSkill == SkillKey.eFallenLightAgent)
        {
            bIsNoMiss = true;
            bIsTrueDmg = true;
        }
        // This runs after the basic-attack overrides, so a monster blaster is also narrowed to a
        // single eEnemy target when the global flag is set.
        if (!unit.isHero && GC.bMonsterAttackFixToSingleTarget)
        {
            if (eTargetFind == TargetFindType.eAllEnemies || eTargetFind == TargetFindType.eNearEnemies || eTargetFind == TargetFindType.eDungeonEnemies)
            {
                eTargetFind = TargetFindType.eEnemy;
            }
        }

        Unit targetUnit;
        float fDmgValue = 0f;
        List<Unit> listTarget;
        long lUndeadSummon = 0;
        bool bIsAreaTarget = false;
        int nDealCount = 0;
        for (int j = 0; j < nRepeat; j++)
        {
            // Targets come from the attacker's current area, so unit.nowArea must be set whenever
            // this method runs.
            listTarget = GetTarget(unit.nowArea.uAreaUID, unit.isHero, eTargetFind, nTarget, unit, true);
            // Blaster appends every monster in MWRoom.listMonster after the normal targets, on
            // every pass.
            if (unit.bBlaster)
                listTarget.AddRange(MWRoom.listMonster);
            bIsAreaTarget = IsAreaTarget(eTargetFind);
            fDmgValue = 0f;
            for (int i = 0; i < listTarget.Count; i++)
            {
                targetUnit = listTarget[i];
                // Units flagged to ignore area targeting are skipped only when the mode counts as
                // area targeting.
                if (targetUnit.bIgnoreAreaTarget && bIsAreaTarget)
                    continue;
                // Mirror consumes one stack and redirects this entry to the attacker, so the evade
                // checks and damage below then use the attacker as the target.
                if (targetUnit.CheckBuff(BuffKey.eMirror))
                {
                    targetUnit.ReduceBuff(BuffKey.eMirror, 1);
                    targetUnit = unit;
                }
                if (!string.IsNullOrEmpty(skillData.strEffect) && GC.option.bShowEffect)
                {
                    ParticleMgr.Play(skillData.strEffect, targetUnit.transform.position);
                }
                for (int k = 0; k < nHitRepeat; k++)
                {
                    // A unit already dead, for example one killed earlier in this pass or a
                    // previous pass, gets no further hit.
                    if (targetUnit.isDead)
                        continue;
                    bEvade = false;
                    // Miss sources are checked in order and each one is tried only if no earlier
                    // one applied; no-miss skips them all.
                    if (!bIsNoMiss)
                    {
                        if (unit.CheckBuff(BuffKey.eBlind))
                            bEvade = true;
                        if (!bEvade && targetUnit.CheckBuff(BuffKey.eEvade))
                        {
                            // The evade buff always works for non-heroes. For hero targets,
                            // GC.fIgnoreEnemyEvadeChance is the chance the buff is ignored and
                            // keeps its stack: at 0.3, about 30% of rolls fall below it and the
                            // attack goes through.
                            if (!targetUnit.isHero || GC.fIgnoreEnemyEvadeChance <= 0 || Random.Range(0f, 1f) >= GC.fIgnoreEnemyEvadeChance)
                            {
                                bEvade = true;
                                targetUnit.ReduceBuff(BuffKey.eEvade, 1);
                            }
                        }
                        if (!bEvade && GC.fMonsterAttackMiss > 0 && unit.isMonster && GC.fMonsterAttackMiss > GC.GetRandom(0f, 1f))
                            bEvade = true;
                        if (!bEvade && unit.isHero && targetUnit.isMW && GC.fMWEvadeRate > GC.GetRandom(0f, 1f))
                            bEvade = true;
                        if (!bEvade && unit.isHero && unit.CheckBuff(BuffKey.eDaze) && GC.fDazeMakeMissOnAttack > 0f && GC.GetRandom(0f, 1f) < GC.fDazeMakeMissOnAttack)
                            bEvade = true;
                    }
                    if (!bEvade)
                    {
                        // The death state is captured before damage so OnKillUnit fires only when
                        // this hit causes the death.
                        bIsDead = targetUnit.isDead;
                        fDmgValue = CalcGiveNTakeDamage(unit, targetUnit, eSkill, bIsAreaTarget);
                        // Each Undead stack adds 10% damage and is banked for the attacker, then
                        // the buff is cleared. With 5 stacks the damage is multiplied by 1.5 and 5
                        // is added to lUndeadSummon.
                        if (eSkill == SkillKey.eDeathBringer && targetUnit.CheckBuff(BuffKey.eUndead))
                        {
                            lUndeadSummon += targetUnit.GetBuffStack(BuffKey.eUndead);
                            fDmgValue *= (1.0f + (targetUnit.GetBuffStack(BuffKey.eUndead) * 0.1f));
                            targetUnit.RemoveBuffByType(BuffKey.eUndead);
                        }
                        fDmgValue *= fExtraDmg;
                        // The shock amount is the damage before SetDamage, rounded up.
                        if (GC.bShieldReflectShock && targetUnit.isMW && targetUnit.CheckBuff(BuffKey.eShield) && unit.isHero)
                            unit.AddBuff(BuffKey.eShock, Mathf.CeilToInt(fDmgValue));
                        // The value SetDamage returns replaces fDmgValue, so OnUnitDamaged and the
                        // goddess reflect work from that returned amount.
                        fDmgValue = targetUnit.SetDamage(fDmgValue, bIsTrueDmg);
                        // Counts every landed hit across all passes; Elite Necromancer turns this
                        // count into Undead stacks at the end.
                        nDealCount++;
                        // On-hit effects run before the kill check and before the skill's own buff
                        // is added to the target.
                        OnUnitDamaged(unit, targetUnit, eSkill, fDmgValue, fExecute);
                        if (GC.option.bShowEffect)
                        {
                            ParticleMgr.Play(strHitLine, targetUnit.transform.position);
                        }
                        // Picks one of four hit sounds; the default case falls back to the first
                        // sound for any other value.
                        switch (GC.GetRandom(0, 4))
                        {
                            case 0:
                                UIMgr.PlaySoundOneShot(strRandHit1);
                                break;
                            case 1:
                                UIMgr.PlaySoundOneShot(strRandHit2);
                                break;
                            case 2:
                                UIMgr.PlaySoundOneShot(strRandHit3);
                                break;
                            case 3:
                                UIMgr.PlaySoundOneShot(strRandHit4);
                                break;
                            default:
                                UIMgr.PlaySoundOneShot(strRandHit1);
                                break;
                        }
                        if (eSkill.Equals(SkillKey.eWhiteFang) && targetUnit.CheckBuff(BuffKey.eSlow))
                            targetUnit.AddBuff(BuffKey.eStun, 1);
                        if (!bIsDead && targetUnit.isDead)
                        {
                            // 공격으로 유닛 사망
                            OnKillUnit(unit, targetUnit, eSkill);
                        }
                        // The skill's buff is added even when this hit just killed the target.
                        targetUnit.AddBuff(skillData.eID, unit);
                        if (targetUnit.isHero && GC.CheckGoddess(GoddessType.eGoddessReflect) && fDmgValue > 0)
                        {
                            // The reflected share goes through the attacker's CalcTakeDamage and
                            // is applied as non-true damage.
                            unit.SetDamage(unit.CalcTakeDamage(fDmgValue * GC.GetGoddessValue01(GoddessType.eGoddessReflect)), false);
                        }
                    }
                    if (bEvade)
                    {
                        ShowUnitStateText(MissMsg, targetUnit.transform.position);
                    }
                }
            }
        }
    #endregion
        // Elite Necromancer gains one Undead stack per landed hit, so three landed hits give 3
        // stacks; zero landed hits give nothing.
        if (nDealCount > 0 && eSkill == SkillKey.eEliteNecromancer)
        {
            unit.AddBuff(BuffKey.eUndead, nDealCount);
        }
        // Stacks collected from Deathbringer targets are moved onto the attacker.
        if (lUndeadSummon > 0)
        {
            unit.AddBuff(BuffKey.eUndead, lUndeadSummon);
        }
    }

    /// <summary>
    /// fDmg is the amount SetDamage returned for this hit, and fExecuted is the execute chance from
    /// 0 to 1. Returns at once if either unit is null.
    /// </summary>
    public void OnUnitDamaged(Unit atk, Unit hit, SkillKey eSkill, float fDmg, float fExecuted)
    {
        if (atk == null || hit == null)
            return;

        // These rates are set only by the Fallen Archer case and are read later inside the fDmg >
        // 0 block.
        float fCorpseBombDealRate = 0f;
        float fPoisonDealRate = 0f;
        if (hit.isMW)
        {
            // uHitMW counts every landed hit on an MW unit, including hits that deal zero damage.
            uHitMW++;
        }
        switch (eSkill)
        {
            case SkillKey.eNightmareGirl:
                if (hit.CheckBuff(BuffKey.eFear))
                    hit.AddBuff(BuffKey.eStun, 1);
                break;
            case SkillKey.eFightPower:
                if (atk.fFixAtk > hit.fFixAtk)
                    hit.AddBuff(BuffKey.eWeak, 2);
                break;
            case SkillKey.eFallenMaid:
                // Copies each debuff the attacker carries onto the target at the same stack count;
                // the attacker keeps its own copies.
                for (int i=0;i<atk.listUnitBuff.Count;i++)
                {
                    if (!BData.IsDebuff(atk.listUnitBuff[i]))
                        continue;
                    hit.AddBuff(atk.listUnitBuff[i], atk.GetBuffStack(atk.listUnitBuff[i]));
                }
                break;
            case SkillKey.eFallenArcher:
                // Both rates use the same skill value. At 0.2 and 50 damage, the target gets 10
                // poison and 10 corpse bomb.
                fCorpseBombDealRate += atk.GetSkillValue01(SkillKey.eFallenArcher);
                fPoisonDealRate += atk.GetSkillValue01(SkillKey.eFallenArcher);
                break;
            case SkillKey.eNecromancer:
                if (hit.CheckBuff(BuffKey.eUndead))
                {
                    // Necromancer turns every Undead stack into Vulnerable and clears Undead.
                    hit.AddBuff(BuffKey.eVulnerable, hit.GetBuffStack(BuffKey.eUndead));
                    hit.RemoveBuffByType(BuffKey.eUndead);
                }
                break;
            case SkillKey.eEliteNecromancer:
                hit.RemoveBuffByType(BuffKey.eUndead);
                break;
            case SkillKey.eFallenEliteMagician:
                if (hit.CheckBuff(BuffKey.eUndead))
                    hit.ReduceBuff(BuffKey.eUndead, atk.GetSkillValue01ToInt(eSkill));
                break;
            case SkillKey.eFallenAngel:
                if (hit.CheckBuff(BuffKey.eFocus))
                {
                    hit.AddBuff(BuffKey.eWeak, hit.GetBuffStack(BuffKey.eFocus));
                    hit.RemoveBuffByType(BuffKey.eFocus);
                }
                if (hit.CheckBuff(BuffKey.eBlock))
                {
                    hit.AddBuff(BuffKey.eVulnerable, hit.GetBuffStack(BuffKey.eBlock));
                    hit.RemoveBuffByType(BuffKey.eBlock);
                }
                break;
        }
        if (atk.bRemoveArmorOnDeal && hit.CheckBuff(BuffKey.eArmor))
            hit.RemoveBuffByType(BuffKey.eArmor);
        if (!atk.isHero && GC.fMonsterAddHasteChanceOnAttackBurn > 0 && hit.CheckBuff(BuffKey.eBurn) && Random.Range(0f, 100f) < GC.fMonsterAddHasteChanceOnAttackBurn)
            atk.AddBuff(BuffKey.eHaste, GC.nMonsterAddHasteOnAttackBurn);
        if (hit.nStunToAttacker > 0)
            atk.AddBuff(BuffKey.eStun, hit.nStunToAttacker);
        if (hit.nStiffToAttacker > 0)
            atk.AddBuff(BuffKey.eStiff, hit.nStiffToAttacker);
        if (hit.nEntagleToAttacker > 0)
            atk.AddBuff(BuffKey.eEntangle, hit.nEntagleToAttacker);
        if (atk.nGainHasteOnDealBurn > 0 && hit.CheckBuff(BuffKey.eBurn))
            atk.AddBuff(BuffKey.eHaste, atk.nGainHasteOnDealBurn);
        if (atk.fCurrentLifeToPoison > 0)
        {
            // Poison scales with the target's current HP after this hit: 200 HP at a rate of 0.05
            // gives 10 stacks.
            hit.AddBuff(BuffKey.ePoison, Mathf.CeilToInt(hit.fCurrentHP * atk.fCurrentLifeToPoison));
        }
        if (atk.nTargetCurseOnDeal > 0)
            hit.AddBuff(BuffKey.eCurse, atk.nTargetCurseOnDeal);
        if (atk.fTargetConfuseChanceOnDeal > 0 && Random.Range(0f, 1f) < atk.fTargetConfuseChanceOnDeal)
            hit.AddBuff(SkillKey.eEqConfuseStaff, atk);
        if (hit.fBurnVatkToAttacker > 0)
            atk.AddBuff(BuffKey.eBurn, Mathf.CeilToInt(hit.fFixAtk * hit.fBurnVatkToAttacker));
        // These effects need positive damage, so a hit absorbed to zero does not trigger them.
        if (fDmg > 0)
        {
            if (hit.bFiregolem)
                atk.AddBuff(BuffKey.eBurn, Mathf.CeilToInt(fDmg));
            if (fPoisonDealRate > 0)
                hit.AddBuff(BuffKey.ePoison, Mathf.CeilToInt(fDmg * fPoisonDealRate));
            if (fCorpseBombDealRate > 0)
                hit.AddBuff(BuffKey.eCorpsebomb, Mathf.CeilToInt(fDmg * fCorpseBombDealRate));
            if (GC.bMWGiveShockOnAttack && atk.isMW)
                hit.AddBuff(BuffKey.eShock, Mathf.CeilToInt(atk.fFixAtk));
            if (GC.bMWGivePoisonOnAttack && atk.isMW)
                hit.AddBuff(BuffKey.ePoison, Mathf.CeilToInt(atk.fFixAtk));
            if (hit.isHero && GC.fCorpsebombActivatedChanceOnDamaged > 0 && hit.CheckBuff(BuffKey.eCorpsebomb) &&
                Random.Range(0f, 1f) < GC.fCorpsebombActivatedChanceOnDamaged)
            {
                OnBuffActive(hit, BuffKey.eCorpsebomb);
            }
        }
        if (atk.fAttackStiffChance > 0 && Random.Range(0f, 1f) < atk.fAttackStiffChance)
            hit.AddBuff(BuffKey.eStiff, atk.nAttackStiffAmount);
        if (atk.bEqDarkSeeker && hit.CheckBuff(BuffKey.eFear))
            atk.AddBuff(SkillKey.eEqDarkSeeker, atk);
        if (atk.fTargetCharmChanceOnDeal > 0 && Random.Range(0f, 1f) < atk.fTargetCharmChanceOnDeal)
            hit.AddBuff(SkillKey.eEqCharmHammer, atk);
        if (atk.nTargetRdcImmuneOnDeal > 0 && hit.CheckBuff(BuffKey.eImmune))
            hit.ReduceBuff(BuffKey.eImmune, atk.nTargetRdcImmuneOnDeal);
        if (atk.nTargetRdcUndeadOnDeal > 0 && hit.CheckBuff(BuffKey.eUndead))
            hit.ReduceBuff(BuffKey.eUndead, atk.nTargetRdcUndeadOnDeal);
        if (atk.nTargetRdcBlindOnDeal > 0)
            hit.ReduceBuff(BuffKey.eBlind, atk.nTargetRdcBlindOnDeal);
        if (GC.nMonsterUnforgivingOnDealStun > 0 && hit.CheckBuff(BuffKey.eStun))
            atk.AddBuff(BuffKey.eUnforgiving, GC.nMonsterUnforgivingOnDealStun);
        if (GC.fShockStunChance > 0 && hit.isHero && hit.CheckBuff(BuffKey.eShock) && Random.Range(0f, 1f) < GC.fShockStunChance)
            hit.AddBuff(BuffKey.eStun, 1);
        if (GC.nHeroRechargeOnDamagedBlind > 0 && hit.isHero && hit.CheckBuff(BuffKey.eBlind))
            hit.AddBuff(BuffKey.eRecharge, GC.nHeroRechargeOnDamagedBlind);
        if (atk.nTargetCorruptOnDealDaze > 0 && hit.CheckBuff(BuffKey.eDaze))
        {
            hit.AddBuff(BuffKey.eCorrupt, atk.nTargetCorruptOnDealDaze);
        }
        if (atk.bFallenGemMage && atk.CheckBuff(BuffKey.eRage))
        {
            // Rage stacks times the rate, truncated to a whole number, with a minimum of 1: 15
            // rage at 0.1 gives 1.5, which becomes 1. The same amount is added as four different
            // debuffs.
            long lDmg = (long)((float)atk.GetBuffStack(BuffKey.eRage) * atk.fBSPCChangeToRageRate);
            if (lDmg < 1)
                lDmg = 1;
            hit.AddBuff(BuffKey.eBurn, lDmg);
            hit.AddBuff(BuffKey.ePoison, lDmg);
            hit.AddBuff(BuffKey.eCorpsebomb, lDmg);
            hit.AddBuff(BuffKey.eShock, lDmg);
        }
        if (atk.bObeyOnAttackBetray && hit.CheckBuff(BuffKey.eBetray))
            hit.AddBuff(BuffKey.eObey, 1);
        if (atk.bFallenEliteGuard)
        {
            hit.AddBuff(BuffKey.eBurn, atk.fFixAtk * atk.GetSkillValueAtk(SkillKey.eFallenEliteGuard));
            atk.AddBuff(BuffKey.eRage, atk.fFixAtk * atk.GetSkillValueAtk(SkillKey.eFallenEliteGuard));
        }
        // Block and Focus are each drained by up to the cap, and the drained amounts become
        // Corrupt. With Block 3, Focus 10 and a cap of 5, Block loses 3, Focus loses 5, and
        // Corrupt gains 8.
        if (atk.nTargetCorruptFromBlockAndFocus > 0)
        {
            int nAmt = 0;
            if (hit.CheckBuff(BuffKey.eBlock))
            {
                nAmt = Mathf.Min((int)hit.GetBuffStack(BuffKey.eBlock), atk.nTargetCorruptFromBlockAndFocus);
                hit.ReduceBuff(BuffKey.eBlock, nAmt);
                hit.AddBuff(BuffKey.eCorrupt, nAmt);
            }
            if (hit.CheckBuff(BuffKey.eFocus))
            {
                nAmt = Mathf.Min((int)hit.GetBuffStack(BuffKey.eFocus), atk.nTargetCorruptFromBlockAndFocus);
                hit.ReduceBuff(BuffKey.eFocus, nAmt);
                hit.AddBuff(BuffKey.eCorrupt, nAmt);
            }
        }
        if (atk.bFallenEliteVillager)
        {
            hit.AddBuff(SkillKey.eFallenEliteVillager, atk);
        }
        if (atk.bFallenElitePaladin && hit.CheckBuff(BuffKey.eVulnerable))
        {
            hit.AddBuff(BuffKey.eCorrupt, hit.GetBuffStack(BuffKey.eVulnerable));
            hit.RemoveBuffByType(BuffKey.eVulnerable);
            hit.AddBuff(SkillKey.eFallenElitePaladin, atk);
        }
        if (atk.bFallenBlackknight && hit.CheckBuff(BuffKey.eCurse))
        {
            atk.AddBuff(BuffKey.eHate, hit.GetBuffStack(BuffKey.eCurse));
            hit.RemoveBuffByType(BuffKey.eCurse);
        }
        if (atk.bFallenBiologist && atk.CheckBuff(BuffKey.eRegen))
        {
            hit.AddBuff(BuffKey.ePoison, atk.GetBuffStack(BuffKey.eRegen));
        }
        if (atk.bFallenEskimo && hit.CheckBuff(BuffKey.eSlow))
        {
            atk.AddBuff(SkillKey.eFallenEskimo, atk);
        }
        if (hit.nImmuneOnDamaged>0)
        {
            hit.AddBuff(BuffKey.eImmune, hit.nImmuneOnDamaged);
        }
        // Rage from damage taken applies only when the attacker and target are on opposite sides.
        if (atk.isHero != hit.isHero && hit.fHitDmgToRage > 0 && fDmg > 0)
        {
            hit.AddBuff(BuffKey.eRage, (long)(fDmg * hit.fHitDmgToRage));
        }
        if (hit.fHitDmgToArmor > 0 && fDmg > 0)
        {
            hit.AddBuff(BuffKey.eArmor, (long)(fDmg * hit.fHitDmgToArmor));
        }
        if (hit.bFallenDancer)
        {
            hit.AddAttackTimer();
        }
        if (hit.isHero && GC.fAddRechargeOnDamaged > 0 && Random.Range(0f, 1f) < GC.fAddRechargeOnDamaged)
        {
            hit.AddBuff(BuffKey.eRecharge, 1);
        }
        if (!atk.isHero && atk.CheckBuff(BuffKey.eRage) && GC.fRageAddPoison > 0)
        {
            hit.AddBuff(BuffKey.ePoison, atk.GetBuffStack(BuffKey.eRage) * GC.fRageAddPoison);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessHeroDmgToArmor) && atk.isHero && hit.isMonster)
        {
            atk.AddBuff(BuffKey.eArmor, fDmg * GC.GetGoddessValue01(GoddessType.eGoddessHeroDmgToArmor));
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonUnforgivingRage) && atk.isMonster && !atk.CheckBuff(BuffKey.eUnforgiving) && hit.isHero)
        {
            atk.RemoveBuffByType(BuffKey.eRage);
        }
        if (GC.CheckGoddess(GoddessType.eGoddessMonBloodlustVamp) && atk.isMonster && !atk.CheckBuff(BuffKey.eBloodlust) && hit.isHero)
        {
            atk.RemoveBuffByType(BuffKey.eVamp);
        }

        // lastDealTarget is set only after every effect above has run, and just before
        // OnDealDamage.
        atk.lastDealTarget = hit;
        atk.OnDealDamage();
        // Same-side hits, such as attacks made while betrayed, remove one Betray stack. A hero
        // attacker may keep the stack through GC.fPreventReduceBetrayChance and may gain Charm.
        if (atk.isHero == hit.isHero)
        {
            bool bBetrayActive = true;
            if (atk.isHero && GC.fPreventReduceBetrayChance > 0 && Random.Range(0f, 1f) < GC.fPreventReduceBetrayChance)
                bBetrayActive = false;
            if (atk.isHero && GC.fAddCharmChanceOnHeroAttackHero > 0 && Random.Range(0f, 1f) < GC.fAddCharmChanceOnHeroAttackHero)
                atk.AddBuff(BuffKey.eCharm, 1);
            if (bBetrayActive)
                atk.ReduceBuff(BuffKey.eBetray, 1);
        }
        if (atk.bAlchemist && !hit.bAlchemist)
        {
            // Poison equals the target's missing HP, with a minimum of 1.
            hit.AddBuff(BuffKey.ePoison, Mathf.Max(1, hit.fFixMaxHP - hit.fCurrentHP));
        }
        if (hit.bEliteAlchemist)
        {
            atk.AddBuff(BuffKey.ePoison, hit.fFixAtk);
        }
        if (atk.bEqDeathGrip)
        {
            OnBuffActive(hit, BuffKey.ePoison);
            OnBuffActive(hit, BuffKey.eCorpsebomb);
        }
        // Thorns react only to attacks from the other side. The damage equals the thorns stack
        // count, doubled for non-hero holders when GC.bThornsDoubleDmg is set, and exactly one
        // stack is spent per hit no matter how many units are struck.
        if (hit.CheckBuff(BuffKey.eThorns) && atk.isHero != hit.isHero)
        {
            float fDmgThorns = hit.GetBuffStack(BuffKey.eThorns);
            if (GC.bThornsDoubleDmg && !hit.isHero)
                fDmgThorns *= 2;
            listUnitThorns.Clear();    // 반사되는 유닛 리스트
            // A non-hero holder in area mode reflects onto every enemy in its area; otherwise only
            // the attacker is hit. bMulti tells CalcTakeDamage when more than one unit is struck.
            if (GC.bThornsTargetArea && hit.nowArea != null && !hit.isHero)
            {
                listUnitThorns.AddRange(GetTarget(hit.nowArea.uAreaUID, hit.isHero, TargetFindType.eAllEnemies, 1, hit));
            }
            else
            {
                listUnitThorns.Add(atk);
            }
            bool bMulti = listUnitThorns.Count > 1;
            for (int i = 0; i < listUnitThorns.Count; i++)
            {
                listUnitThorns[i].SetDamage(listUnitThorns[i].CalcTakeDamage(fDmgThorns, SkillKey.eNone, bMulti), false);
            }
            hit.ReduceBuff(BuffKey.eThorns, 1);
        }
        if (fDmg>0 && hit.nowArea != null)
        {
            // The variable is reused for the poison rate below, so the Living Bomb +1 bonus
            // applies only to the burn part. For example, 10 burn at rate 0.5 with Living Bomb
            // gives 15, and 8 poison at 0.25 adds 2, so 17 is spread over the area.
            float fDealRateArea = atk.fBurnToDmgArea;       // 화상공격으로 타격, 딜량의 x%만큼 주변 전부에게 추가 데미지
            if (hit.CheckBuff(BuffKey.eLivingBomb))
            {
                fDealRateArea += 1;
                hit.ReduceBuff(BuffKey.eLivingBomb, 1);
            }
            float fTotalDmgArea = 0f;
            if (hit.CheckBuff(BuffKey.eBurn))
                fTotalDmgArea += hit.GetBuffStack(BuffKey.eBurn) * fDealRateArea;
            fDealRateArea = atk.fPoisonToDmgArea;
            if (hit.CheckBuff(BuffKey.ePoison))
                fTotalDmgArea += hit.GetBuffStack(BuffKey.ePoison) * fDealRateArea;
            // The combined burn and poison amount is dealt to the area on the hit unit's side
            // through DealDamageToArea.
            if (fTotalDmgArea > 0)
                DealDamageToArea(hit.isHero, hit.nowArea.uAreaUID, fTotalDmgArea);
        }
        // Room effects apply only to non-hero attackers standing in a room. In the gunpowder room,
        // the side damage equals the target's Burn stacks times the room's fValue1.
        if (atk.nowArea != null && atk.nowArea.scRoom != null && !atk.isHero)
        {
            switch (atk.nowArea.scRoom.eRoom)
            {
                case RoomKey.eGunpowder:
                    if (GC.option.bShowEffect)
                    {
                        ParticleMgr.Play("Explosion", hit.transform.position);
                    }
                    if (hit.CheckBuff(BuffKey.eBurn))
                        atk.nowArea.scRoom.GiveDamageToSide(!atk.isHero, hit.GetBuffStack(BuffKey.eBurn) * atk.nowArea.scRoom.fValue1);
                    break;
            }
        }
        // HOT 공격 트리거 스킬 부분
        SkillData skilldata;
        // The hit unit's skills of type eDamaged or eDmgNDeal react here. A skill with a charge
        // cost only gains a charge and does nothing else in this method.
        for (int i = 0; i < hit.listSkill.Count; i++)
        {
            if (hit == null)
                break;
            skilldata = BData.GetSkill(hit.listSkill[i]);
            if (skilldata.eType != SkillType.eDamaged && skilldata.eType != SkillType.eDmgNDeal)
                continue;
            if (skilldata.nCharge > 0)
            {
                hit.AddSkillCharge(skilldata.eID);
                continue;
            }
            // The shared list is cleared before it is refilled. Target types not listed in this
            // switch leave it empty, so that skill does nothing.
            listUnitAfterDamage.Clear();
            switch (skilldata.eTarget)
            {
                case TargetFindType.eSelf:
                    listUnitAfterDamage.Add(hit);
                    break;
                case TargetFindType.eAttacker:
                case TargetFindType.eLastDeal:
                    listUnitAfterDamage.Add(atk);
                    break;
                case TargetFindType.eAllAllies:
                case TargetFindType.eAllEnemies:
                    if (hit.nowArea != null)
                        listUnitAfterDamage.AddRange(GetTarget(hit.nowArea.uAreaUID, hit.isHero, skilldata.eTarget, 1, hit));
                    break;
            }
            for (int j = 0; j < listUnitAfterDamage.Count; j++)
            {
                if (listUnitAfterDamage[j] == null)
                    continue;
                if (skilldata.fDamage > 0)
                {
                    // Damage is fDamage plus fAtkFac times the hit unit's attack. A heal passes
                    // the same form of amount as negative damage.
                    listUnitAfterDamage[j].SetDamage(skilldata.fDamage + (skilldata.fAtkFac * hit.fFixAtk));
                }
                if (skilldata.fHeal > 0)
                {
                    listUnitAfterDamage[j].SetDamage(-(skilldata.fHeal + (skilldata.fAtkFac * hit.fFixAtk)));
                }
                listUnitAfterDamage[j].AddBuff(skilldata.eID, hit);
            }
        }
        // 처형
        if (fExecuted > 0 && Random.Range(0f, 1f) < fExecuted)
        {
            if (hit.isMW)
                hit.SetDamage(hit.fCurrentHP * 0.5f, true);
            else
                hit.SetExecuted();
        }
    }
    /// <summary>
    /// Finds targets in the caster's area with a count of 1 and gives each target the skill's buff
    /// before any skill-specific extra.
    /// </summary>
    private void OnSkillBuff(Unit unit, SkillKey eSkill)
    {
        SkillData skillData = BData.GetSkill(eSkill);
        List<Unit> list = GetTarget(unit.nowArea.uAreaUID, unit.isHero, skillData.eTarget, 1, unit);
        Unit target;
        for (int i=0;i<list.Count;i++)
        {
            target = list[i];
            target.AddBuff(skillData.eID, unit);
            if (eSkill == SkillKey.eFallenEliteAdventurer)
            {
                target.RemoveBuffByType(BuffKey.eTrapevade);
            }
            else if (eSkill == SkillKey.eChef)
            {
                // Regen equals missing HP times the skill value, with a minimum of 1: max 100,
                // current 60, value 0.25 gives 10.
                target.AddBuff(BuffKey.eRegen, Mathf.Max(1f, (target.fFixMaxHP - target.fCurrentHP)*unit.GetSkillValue01(eSkill)));
            }
            else if (eSkill == SkillKey.eEliteChef)
            {
                target.AddBuff(BuffKey.eRegen, Mathf.Max(1f, (target.fFixMaxHP - target.fCurrentHP)*unit.GetSkillValue01(eSkill)));
            }
            else if (eSkill == SkillKey.eFallenChef)
            {
                // Fallen Chef grants the full missing HP as Regen, with a minimum of 1.
                target.AddBuff(BuffKey.eRegen, Mathf.Max(1f, (target.fFixMaxHP - target.fCurrentHP)));
            }
            else if (eSkill == SkillKey.eFallenEliteChef)
            {
                target.RemoveRandomDebuff();
            }
            else if (eSkill == SkillKey.eDryad)
            {
                // Dryad heals the full missing HP through OnUnitHeal instead of adding a buff.
                OnUnitHeal(target, target.fFixMaxHP - target.fCurrentHP, unit, eSkill);
            }
            else if (eSkill == SkillKey.eAcientDruid)
            {
                // Max 100, current 40, value01 0.1 and value02 0.2 give 10 + 12 = 22, and 22 is
                // added as Regen, Rage and Armor alike.
                float fRage = target.fFixMaxHP * unit.GetSkillValue01(SkillKey.eAcientDruid);
                fRage += ((target.fFixMaxHP - target.fCurrentHP) * unit.GetSkillValue02(SkillKey.eAcientDruid));
                int nRage = Mathf.CeilToInt(fRage);
                target.AddBuff(BuffKey.eRegen, nRage);
                target.AddBuff(BuffKey.eRage, nRage);
                target.AddBuff(BuffKey.eArmor, nRage);
            }
            else if (eSkill == SkillKey.eFallenCooking)
            {
                // Regen and Rage equal missing HP times value01, rounded up. Targets with Berserk
                // also gain Absorb equal to value02.
                int nRage = Mathf.CeilToInt((target.fFixMaxHP - target.fCurrentHP) * unit.GetSkillValue01(SkillKey.eFallenCooking));
                target.AddBuff(BuffKey.eRegen, nRage);
                target.AddBuff(BuffKey.eRage, nRage);
                if (target.CheckBuff(BuffKey.eBerserk))
                    target.AddBuff(BuffKey.eAbsorb, unit.GetSkillValue02ToInt(eSkill));
            }
            else if (eSkill == SkillKey.eHermes)
            {
                // Value01 is the stun chance and value02 the stun length, rolled separately for
                // each target.
                if (Random.Range(0f, 1f) < unit.GetSkillValue01(eSkill))
                {
                    target.AddBuff(BuffKey.eStun, unit.GetSkillValue02ToInt(eSkill));
                }
            }
            // The effect plays on each target when effects are enabled and the skill names one.
            if (!string.IsNullOrEmpty(skillData.strEffect) && GC.option.bShowEffect)
            {
                ParticleMgr.Play(skillData.strEffect, target.transform.position);
            }
        }
    }
}
