/*
 * Handles the end of a battle and the actions units take during it. SetNight closes a battle: it
 * turns kills into experience, scales gold and soul rewards, upgrades relics whose counters have
 * reached their thresholds, resets per-battle state and fills GC.listBattleReward before
 * InitBattleResult runs. OnUnitAction picks a handler from the skill's data (trap, attack, heal or
 * buff), and OnBuffActive runs one tick of a stack-based buff. All healing goes through
 * OnUnitHeal, which applies caster and target modifiers and then passes the amount to SetDamage as
 * negative damage. The area lookups read position-keyed dictionaries, and CreateHero uses
 * nCreateHeroListIdx to decide which created hero is the boss.
 */
using System;
using System.Collections.Generic;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// The order of steps matters. Mana is read for the eHealBattleEndByMana heal before it is
    /// zeroed, and dead monsters are merged into listAllUnit before that list's count decides the
    /// eMonNoBatchDays log. Gold and soul multipliers are applied before their reward entries are
    /// added.
    /// </summary>
    public void SetNight()
    {
        // The bEnterWorldTreeSeed flag limits the seedling counter to one increment until the flag
        // is cleared. Once the counter reaches 100, the block near the end of this method converts
        // the seedling blueprint into a world tree.
        if (!this.bEnterWorldTreeSeed && this.bHaveWorldSeedling)
        {
            GC.AddInt(ValueKey.eEnterWorldTreeSeeding, 1);
            this.bEnterWorldTreeSeed = true;
        }
        GC.SetRandomSeed(RandomKey.eBattleReward, 0);
        // Stops any earlier crSetNight coroutine so it cannot keep running alongside this
        // transition.
        if (this.crSetNight != null)
        {
            base.StopCoroutine(this.crSetNight);
        }
        this.AttachTxt.gameObject.SetActive(false);
        this.GoVictory.SetActive(false);
        for (int i = 0; i < this.listBuffText.Count; i++)
        {
            this.listBuffText[i].gameObject.SetActive(false);
        }
        for (int j = 0; j < this.listBattleText.Count; j++)
        {
            this.listBattleText[j].gameObject.SetActive(false);
        }
        this.bEnterNight = true;
        if (GC.CheckRelic(RelicKey.eFancyBed))
        {
            GC.HealMawangByRate(GC.GetRelicValue01(RelicKey.eFancyBed));
        }
        if (GC.CheckRelic(RelicKey.eHealBattleEndByMana))
        {
            // The rate scales with whole mana points. For example, 12.7 mana floors to 12, and
            // with a relic value of 0.01 that gives a 0.12 heal rate.
            GC.HealMawangByRate(Mathf.FloorToInt(GC.fMana) * GC.GetRelicValue01(RelicKey.eHealBattleEndByMana));
        }
        if (!GC.CheckRelic(RelicKey.eKeepMana))
        {
            GC.fMana = 0f;
        }
        // Dead monsters go back into listAllUnit marked eDead, and units already present are
        // skipped so none is added twice.
        for (int k = 0; k < this.listDeadMonster.Count; k++)
        {
            if (!this.listAllUnit.Contains(this.listDeadMonster[k]))
            {
                this.listDeadMonster[k].eState = Unit.State.eDead;
                this.listAllUnit.Add(this.listDeadMonster[k]);
            }
        }
        // Counts consecutive battles in which no monster died; any death resets the log to 0.
        if (this.listDeadMonster.Count == 0)
        {
            GC.AddLog(LogKey.eMonNoDieAlive, 1);
        }
        else
        {
            GC.SetLog(LogKey.eMonNoDieAlive, 0);
        }
        bool isElite = false;
        this.nBattleExp = 0;
        // Each kill is worth 1 experience, or 2 when the killed unit's type is eHeroSpecial.
        for (int l = 0; l < this.listKill.Count; l++)
        {
            isElite = (BData.GetUnit(this.listKill[l].sID).eUnitType == UnitType.eHeroSpecial);
            this.nBattleExp += (isElite ? 2 : 1);
        }
        // Example: three normal kills and one special kill give 5. With a difficulty value of 0.2
        // and fHeroBonus of 1.5, 5 × 0.8 × 1.5 rounds to 6, and with no unit bonus the unit
        // experience is 6 × 5 = 30.
        this.nBattleExp = Mathf.RoundToInt((int)this.nBattleExp * (1f - GC.GetDifficultValue(13)) * this.fHeroBonus);
        this.nBattleUnitExp = (int)((int)this.nBattleExp * (5f + GC.fBattleUnitExpBonus));
        // Both obscured values are given fresh crypto keys after being changed.
        this.nBattleExp.RandomizeCryptoKey();
        this.nBattleUnitExp.RandomizeCryptoKey();
        // Each kill score is multiplied by fHeroBonus and rounded up, so 2.1 with a bonus of 1.0
        // adds 3.
        if (this.fHeroKillScore > 0f)
        {
            GC.AddLong(ValueKey.eNormalHeroKill, Mathf.CeilToInt(this.fHeroKillScore * this.fHeroBonus));
        }
        if (this.fEliteKillScore > 0f)
        {
            GC.AddLong(ValueKey.eEliteHeroKill, Mathf.CeilToInt(this.fEliteKillScore * this.fHeroBonus));
        }
        if (this.fBossKillScore > 0f)
        {
            GC.AddLong(ValueKey.eBossBattle, Mathf.CeilToInt(this.fBossKillScore * this.fHeroBonus));
        }
        // A unit count of exactly one increments eMonNoBatchDays; any other count resets it to 0.
        if (this.listAllUnit.Count == 1)
        {
            GC.AddLog(LogKey.eMonNoBatchDays, 1);
        }
        else
        {
            GC.SetLog(LogKey.eMonNoBatchDays, 0);
        }
        // Cleared only after the merge above, so the next battle starts with an empty dead list
        // before RefreshBatchMonster runs.
        this.listDeadMonster.Clear();
        RefreshBatchMonster();
        // The keys are copied to a list first, and each area's disuse counter then drops by one
        // per night. No lower bound is applied here.
        List<long> keyList = new List<long>(this.dictArea.Keys);
        for (int m = 0; m < keyList.Count; m++)
        {
            GC.SetAreaDisuseTimes(keyList[m], GC.GetPlayerAreaData(keyList[m]).nDisuseTimes - 1);
        }
        GC.listBattleReward.Clear();
        // A zero-gold world takes priority, so doubling only applies when that check fails.
        if (GC.CheckPlayerWorld(WorldKey.eZeroBattleGold))
        {
            this.nBattleGold = 0L;
        }
        else if (GC.CheckPlayerWorld(WorldKey.eDoubleBattleGold))
        {
            this.nBattleGold *= 2L;
        }
        // Example: 100 soul with a bonus of 0.25 becomes 125. The cast truncates any fraction of
        // the bonus part.
        this.uBattleSoul += (long)(this.uBattleSoul * GC.fSoulBonus);
        if (this.nBattleGold > 0L)
        {
            // Example: 200 gold with a book value of 0.1 becomes 220. The result is cast through
            // int.
            this.nBattleGold = (int)(this.nBattleGold * (1f + (GC.isBookRead(BookKey.eDistriRevolution) ? GC.GetBookReadValue(BookKey.eDistriRevolution) : 0.0f)));
            GC.listBattleReward.Add(ItemType.eGold);
        }
        if (this.uBattleSoul > 0L)
        {
            GC.listBattleReward.Add(ItemType.eSoul);
            GC.AddLong(ValueKey.eHarvestSoul, this.uBattleSoul);
            // The egg upgrades once the cumulative harvested soul, including this battle's soul,
            // reaches the relic's value.
            if (GC.CheckRelic(RelicKey.eFallenDragonEgg) && GC.GetLong(ValueKey.eHarvestSoul) >= GC.GetRelicValue01ToInt(RelicKey.eFallenDragonEgg))
            {
                GC.OnChangeRelic(RelicKey.eFallenDragonEgg, RelicKey.eFallenDragon);
            }
        }
        // Each gene upgrade spends part of the kill counter, so both can happen in one night. For
        // example, 4200 drops to 3200 after the first upgrade and to 200 after the second.
        if (GC.CheckRelic(RelicKey.eIncompleteGene) && GC.GetLong(ValueKey.eKillHeroForGene) >= 1000L)
        {
            GC.OnChangeRelic(RelicKey.eIncompleteGene, RelicKey.eUpgradeGene);
            GC.SetLong(ValueKey.eKillHeroForGene, GC.GetLong(ValueKey.eKillHeroForGene) - 1000L);
        }
        if (GC.CheckRelic(RelicKey.eUpgradeGene) && GC.GetLong(ValueKey.eKillHeroForGene) >= 3000L)
        {
            GC.OnChangeRelic(RelicKey.eUpgradeGene, RelicKey.eCompleteGene);
            GC.SetLong(ValueKey.eKillHeroForGene, GC.GetLong(ValueKey.eKillHeroForGene) - 3000L);
        }
        // Each token tier checks what is left after the earlier subtractions. A counter of 350
        // earns token 1 (leaving 250) and then token 2 (leaving 0) on the same night. Token 4
        // removes the mark and zeroes the counter, which ends the chain.
        if (GC.CheckRelic(RelicKey.eAsceticMark) && !GC.CheckRelic(RelicKey.eAsceticToken1) && GC.GetLong(ValueKey.eKillHeroByMW) >= 100L)
        {
            GC.AddRelic(RelicKey.eAsceticToken1);
            GC.SetLong(ValueKey.eKillHeroByMW, GC.GetLong(ValueKey.eKillHeroByMW) - 100L);
        }
        if (GC.CheckRelic(RelicKey.eAsceticMark) && !GC.CheckRelic(RelicKey.eAsceticToken2) && GC.GetLong(ValueKey.eKillHeroByMW) >= 250L)
        {
            GC.AddRelic(RelicKey.eAsceticToken2);
            GC.SetLong(ValueKey.eKillHeroByMW, GC.GetLong(ValueKey.eKillHeroByMW) - 250L);
        }
        if (GC.CheckRelic(RelicKey.eAsceticMark) && !GC.CheckRelic(RelicKey.eAsceticToken3) && GC.GetLong(ValueKey.eKillHeroByMW) >= 500L)
        {
            GC.AddRelic(RelicKey.eAsceticToken3);
            GC.SetLong(ValueKey.eKillHeroByMW, GC.GetLong(ValueKey.eKillHeroByMW) - 500L);
        }
        if (GC.CheckRelic(RelicKey.eAsceticMark) && !GC.CheckRelic(RelicKey.eAsceticToken4) && GC.GetLong(ValueKey.eKillHeroByMW) >= 1000L)
        {
            GC.AddRelic(RelicKey.eAsceticToken4);
            GC.RemoveRelic(RelicKey.eAsceticMark);
            GC.SetLong(ValueKey.eKillHeroByMW, 0L);
        }
        // Unlike the gene and ascetic upgrades, this one leaves its kill counter unchanged.
        if (GC.CheckRelic(RelicKey.eShadowMark) && GC.GetLong(ValueKey.eKillStateVulnerableHero) >= 1000L)
        {
            GC.OnChangeRelic(RelicKey.eShadowMark, RelicKey.eShiningShadowMark);
        }
        // Only the first seedling blueprint found is converted, and the dungeon is refreshed once
        // before the loop breaks.
        if (GC.GetInt(ValueKey.eEnterWorldTreeSeeding) >= 100)
        {
            List<PlayerAreaData> list = new List<PlayerAreaData>(GC.current.dictAreaBlueprint.Values);
            for (int n = 0; n < list.Count; n++)
            {
                if (list[n].eRoomID == RoomKey.eWorldSeedling)
                {
                    list[n].eRoomID = RoomKey.eWorldTree;
                    GC.AddItemLog(ItemType.eRoom, RoomKey.eWorldTree);
                    SetMessageBox(ItemType.eRoom, BData.GetRoom(RoomKey.eWorldTree).strName, "get");
                    RefreshDungeon(false);
                    break;
                }
            }
        }
        // The generic battle reward entry is always added, after any gold and soul entries.
        GC.listBattleReward.Add(ItemType.eBattleReward);
        if (this.eBattleKind.Equals(TaskKey.eSpecialBattle))
        {
            // Difficulty 19 can withhold the relic. The relic is granted when that difficulty is
            // off or when the roll exceeds its value, so a value of 0.3 gives a 70% chance. Black
            // box then adds a second relic with a chance equal to its own value.
            if (!GC.CheckDifficult(19) || GC.GetRandom(0f, 1f) > GC.GetDifficultValue(19))
            {
                GC.listBattleReward.Add(ItemType.eRelicOne);
                if (GC.CheckRelic(RelicKey.eBlackBox) && GC.GetRandom(0f, 1f) < GC.GetRelicValue01(RelicKey.eBlackBox))
                {
                    GC.listBattleReward.Add(ItemType.eRelicOne);
                }
            }
            GC.nSpecialBattle++;
        }
        else if (this.eBattleKind.Equals(TaskKey.eBossBattle))
        {
            GC.listBattleReward.Add(ItemType.eRareRelics);
        }
        else if (this.eBattleKind.Equals(TaskKey.eGeneralBattle))
        {
            GC.nGeneralBattle++;
        }
        // The log keeps the highest single hit, so it is only raised and never lowered.
        if (GC.GetLog(LogKey.eOneAtkDamage) < GC.fHighestDmg)
        {
            GC.SetLog(LogKey.eOneAtkDamage, Mathf.RoundToInt(GC.fHighestDmg));
        }
        GC.CompleteQuest(QuestType.eMaxDebuffCount);
        GC.CompleteQuest(QuestType.eHighestDamage);
        // This quest is completed only while its step is still 0.
        if (GC.GetPlayerQuestCompleteStep(QuestType.eOneMonsterAccRage) == 0)
        {
            GC.CompleteQuest(QuestType.eOneMonsterAccRage);
        }
        this.InitBattleResult();
        this.btnTopBarActionCard.interactable = true;
        this.btnTopBarDungeon.interactable = true;
        this.AlertBox.gameObject.SetActive(false);
        // The eNoMWRoomEnter log increments only while the perfect-game quest is still possible,
        // but CompleteQuest is called whenever the MW room was not entered.
        if (!this.bMWRoomEnter)
        {
            if (GC.PossibleQuest(QuestType.ePerfectGame))
            {
                GC.AddLog(LogKey.eNoMWRoomEnter, 1);
            }
            GC.CompleteQuest(QuestType.ePerfectGame);
        }
    }
    /// <summary>
    /// dictAreaByInout maps a doorway position to the ids of the areas that share it. Returns the
    /// first area there whose id is not uAreaIdx, or null when the position is unknown or lists
    /// only that area.
    /// </summary>
    public Area GetNextArea(long uAreaIdx, Vector2 vNowPosi)
    {
        Area area = null;
        if (this.dictAreaByInout.ContainsKey(vNowPosi))
        {
            List<long> list = this.dictAreaByInout[vNowPosi];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != uAreaIdx)
                {
                    area = this.dictArea[list[i]];
                    break;
                }
            }
        }
        return area;
    }
    /// <summary>
    /// Exact-position lookup; returns null when no area is centred at vCenter.
    /// </summary>
    public Area GetAreaByCenter(Vector2 vCenter)
    {
        if (this.dictAreaByCenter.ContainsKey(vCenter))
        {
            return this.dictAreaByCenter[vCenter];
        }
        return null;
    }
    /// <summary>
    /// A hero is the boss when its creation index equals nBossIndex. Under difficulty 15, index 1
    /// (the second hero created) is also a boss. The index increments at the end of every call, so
    /// call order decides which hero is the boss.
    /// </summary>
    private void CreateHero(short sHeroID)
    {
        GC.AddItemLog(ItemType.eHero, sHeroID);
        bool bBoss = this.nCreateHeroListIdx == this.nBossIndex;
        if (GC.CheckDifficult(15) && this.nCreateHeroListIdx == 1)
        {
            bBoss = true;
        }
        GameObject goHero = UnityEngine.Object.Instantiate<GameObject>(ResourceMgr.GetEtcPrefab(pageDefence.HeroPrefabName));
        goHero.transform.SetParent(this.HeroGrp);
        goHero.transform.localPosition = Vector2.zero;
        goHero.transform.localScale = Vector2.one;
        goHero.transform.GetComponent<Hero>().name = pageDefence.HeroTag;
        if (bBoss)
        {
            this.BossAlertBox.InitAlert(BData.GetStrings("UI0062"), string.Empty, false);
        }
        Unit scUnit = goHero.transform.GetComponent<Hero>();
        scUnit.SetUnit(sHeroID, 0, BData.GetUnit(sHeroID).byGrade, null, -1L, false, bBoss, UnitSkinKey.eNone);
        this.AddGoddessToHero(scUnit);
        this.SetHeroUpgradeCard(scUnit);
        // Dungeon visit buffs come first. Each entry debuff from GC is then added only when its
        // count is positive.
        scUnit.AddBuff(this.dictDungeonVisitBuff);
        if (GC.nHeroFearOnEnter > 0)
        {
            scUnit.AddBuff(BuffKey.eFear, GC.nHeroFearOnEnter, false);
        }
        if (GC.nHeroWeakOnEnter > 0)
        {
            scUnit.AddBuff(BuffKey.eWeak, GC.nHeroWeakOnEnter, false);
        }
        if (GC.nHeroDazeOnEnter > 0)
        {
            scUnit.AddBuff(BuffKey.eDaze, GC.nHeroDazeOnEnter, false);
        }
        if (GC.nHeroPoisonOnEnter > 0)
        {
            scUnit.AddBuff(BuffKey.ePoison, GC.nHeroPoisonOnEnter, false);
        }
        if (GC.nHeroCorruptOnEnter > 0)
        {
            scUnit.AddBuff(BuffKey.eCorrupt, GC.nHeroCorruptOnEnter, false);
        }
        if (GC.nHeroVunerableOnEnter > 0)
        {
            scUnit.AddBuff(BuffKey.eVulnerable, GC.nHeroVunerableOnEnter, false);
        }
        this.nCreateHeroListIdx++;
    }
    /// <summary>
    /// Damage passes through two steps: the attacker's outgoing calculation, then the target's
    /// incoming calculation with the same skill and area flag.
    /// </summary>
    public float CalcGiveNTakeDamage(Unit pAtk, Unit pHit, SkillKey eSkill, bool bArea)
    {
        return pHit.CalcTakeDamage(pAtk.CalcGiveDamage(eSkill, pHit), eSkill, bArea);
    }
    /// <summary>
    /// Skill effects apply only when the unit stands in an area that has a room, but the skill
    /// charge is still used otherwise.
    /// </summary>
    public void OnActiveSkill(Unit unit, SkillKey eSkill)
    {
        if (unit.isDead)
        {
            return;
        }
        SkillData skillData = BData.GetSkill(eSkill);
        if (unit.nowArea != null && unit.nowArea.scRoom != null)
        {
            if (eSkill.Equals(SkillKey.eFallenThief))
            {
                // Heals a share of missing HP before targets are handled. With max HP 100, current
                // HP 40 and a value of 0.5, the base heal is 30, which OnUnitHeal then modifies.
                OnUnitHeal(unit, (unit.fFixMaxHP - unit.fCurrentHP) * unit.GetSkillValue01(SkillKey.eFallenThief), unit, eSkill);
            }
            List<Unit> targetList = GetTarget(unit.nowArea.uAreaUID, unit.isHero, skillData.eTarget, 1, unit, true);
            for (int i = 0; i < targetList.Count; i++)
            {
                // Damage and heal both use base + fAtkFac × fFixAtk; for example, 10 + 0.5 × 20 =
                // 20. Every target also receives the buff keyed by the skill's eID.
                if (skillData.fDamage > 0f)
                {
                    targetList[i].SetDamage(skillData.fDamage + skillData.fAtkFac * unit.fFixAtk, false, false);
                }
                if (skillData.fHeal > 0f)
                {
                    this.OnUnitHeal(targetList[i], skillData.fHeal + skillData.fAtkFac * unit.fFixAtk, null, SkillKey.eNone);
                }
                targetList[i].AddBuff(skillData.eID, unit);
            }
        }
        unit.UseSkillCharge(eSkill);
    }
    /// <summary>
    /// Stack count sets the strength of the effect, and afterwards one stack is removed unless
    /// Reduce was cleared. A null unit or zero stacks returns without changing anything.
    /// </summary>
    public void OnBuffActive(Unit unit, BuffKey eBuff)
    {
        if (unit == null)
        {
            return;
        }
        long BuffStack = unit.GetBuffStack(eBuff);
        if (BuffStack <= 0L)
        {
            return;
        }
        // Burn stacks boost poison and corpsebomb: 10 poison with 8 burn and a value of 0.5
        // becomes 14. Vamp doubling is applied after these additions.
        if (GC.CheckRelic(RelicKey.ePoisonWithBurnDmg) && eBuff.Equals(BuffKey.ePoison))
        {
            BuffStack += Mathf.RoundToInt(GC.GetRelicValue01(RelicKey.ePoisonWithBurnDmg) * unit.GetBuffStack(BuffKey.eBurn));
        }
        if (GC.CheckRelic(RelicKey.eCorpsebombWithBurn) && eBuff.Equals(BuffKey.eCorpsebomb))
        {
            BuffStack += Mathf.RoundToInt(GC.GetRelicValue01(RelicKey.eCorpsebombWithBurn) * unit.GetBuffStack(BuffKey.eBurn));
        }
        if (GC.CheckRelic(RelicKey.eDoubleVamp) && eBuff.Equals(BuffKey.eVamp))
        {
            BuffStack *= 2L;
        }
        float fHPBeforeHeal = 0f;
        float HealDone = 0f;
        bool Reduce = true;
        switch (eBuff)
        {
            case BuffKey.eRegen:
                fHPBeforeHeal = unit.fCurrentHP;
                this.OnUnitHeal(unit, (float)BuffStack, unit, SkillKey.eNone);
                // HealDone is the actual HP change, so the relic conversions below use what
                // OnUnitHeal restored rather than the raw stack count.
                HealDone = unit.fCurrentHP - fHPBeforeHeal;
                if (!unit.isHero)
                {
                    if (GC.CheckRelic(RelicKey.eRegenToArmor))
                    {
                        unit.AddBuff(BuffKey.eArmor, Mathf.RoundToInt(HealDone * GC.GetRelicValue01(RelicKey.eRegenToArmor)), false);
                    }
                    if (GC.CheckRelic(RelicKey.eRegenToRage))
                    {
                        unit.AddBuff(BuffKey.eRage, Mathf.RoundToInt(HealDone * GC.GetRelicValue01(RelicKey.eRegenToRage)), false);
                    }
                    if (GC.fRegenRemoveDebuff > 0f && UnityEngine.Random.Range(0f, 1f) < GC.fRegenRemoveDebuff)
                    {
                        unit.RemoveRandomDebuff();
                    }
                }
                break;
            case BuffKey.eVamp:
                {
                    fHPBeforeHeal = unit.fCurrentHP;
                    // With this option, an MW unit already at full HP keeps its vamp stacks.
                    if (unit.isMW && GC.bMWPreventReduceVampOnFullHP && fHPBeforeHeal >= unit.fFixMaxHP)
                    {
                        Reduce = false;
                    }
                    float fVampHeal = BuffStack;
                    // Part of the heal becomes armor. With 10 stacks and a rate of 0.3, 3 goes to
                    // armor (truncated) and 7 is healed.
                    if (GC.fVampHealToArmor > 0f)
                    {
                        long nVampArmor = (long)(fVampHeal * GC.fVampHealToArmor);
                        fVampHeal -= nVampArmor;
                        unit.AddBuff(BuffKey.eArmor, nVampArmor, false);
                    }
                    this.OnUnitHeal(unit, fVampHeal, unit, SkillKey.eNone);
                    HealDone = unit.fCurrentHP - fHPBeforeHeal;
                    if (HealDone > 0f)
                    {
                        if (unit.isMW && GC.nMWVampAddHate > 0)
                        {
                            MWUnit.AddBuff(BuffKey.eHate, GC.nMWVampAddHate, false);
                        }
                        if (unit.isMW && !unit.isHero && GC.CheckMWRebirth(MWRebirthKey.eElizabethVampRage))
                        {
                            unit.AddBuff(BuffKey.eRage, (long)HealDone, true);
                        }
                        if (unit.isMW && GC.CheckMWRebirth(MWRebirthKey.eElizabethVampArmor))
                        {
                            unit.AddBuff(BuffKey.eArmor, (long)(HealDone * GC.GetMWRebirthValue(MWRebirthKey.eElizabethVampArmor)), false);
                        }
                    }
                    if (!unit.isHero)
                    {
                        // Heal that did not land becomes regen. If 7 was offered and HP rose by 4,
                        // then 3 × rate is added as regen.
                        if (GC.fVampOverHealToRegen > 0f && fVampHeal - HealDone > 0f)
                        {
                            unit.AddBuff(BuffKey.eRegen, (fVampHeal - HealDone) * GC.fVampOverHealToRegen);
                        }
                        if (Reduce && GC.fPreventReduceVampChance > 0f && UnityEngine.Random.Range(0f, 1f) < GC.fPreventReduceVampChance)
                        {
                            Reduce = false;
                        }
                    }
                    break;
                }
            case BuffKey.ePoison:
                // Poison damage passes through the unit's incoming-damage calculation and is then
                // scaled by the hero or monster multiplier.
                unit.SetDamage(unit.CalcTakeDamage(BuffStack, SkillKey.eNone, false) * (unit.isHero ? GC.fPoisonHeroDamage : GC.fPoisonMonDamage), false, false);
                if (GC.CheckRelic(RelicKey.eRafflesia) && unit.isHero)
                {
                    unit.AddBuff(BuffKey.eCorrupt, GC.GetRelicValue01(RelicKey.eRafflesia));
                }
                if (unit.isHero && GC.fPreventPoisonReduce > 0f && UnityEngine.Random.Range(0f, 1f) < GC.fPreventPoisonReduce)
                {
                    Reduce = false;
                }
                break;
            case BuffKey.eCorpsebomb:
                {
                    // Returning here skips the stack reduction at the end, so the corpsebomb stack
                    // remains.
                    if (unit.nowArea == null)
                    {
                        return;
                    }
                    float fCorpsebomb = BuffStack;
                    if (unit.isHero && GC.fCorpsebombEfficiency > 0f)
                    {
                        fCorpsebomb *= 1f + GC.fCorpsebombEfficiency;
                    }
                    // There are three exclusive paths: a hero may splash adjacent units by chance,
                    // otherwise the rebirth option damages the area, and otherwise the room's side
                    // takes the damage.
                    if (unit.isHero && GC.fCorpsebombExpandChanceToNearArea > 0f && UnityEngine.Random.Range(0f, 1f) < GC.fCorpsebombExpandChanceToNearArea)
                    {
                        List<Unit> listAdjacentUnit = new List<Unit>();
                        listAdjacentUnit.AddRange(this.GetAdjacentUnit(unit.nowArea.uAreaUID, unit.isHero));
                        for (int i = 0; i < listAdjacentUnit.Count; i++)
                        {
                            listAdjacentUnit[i].SetDamage(listAdjacentUnit[i].CalcTakeDamage(fCorpsebomb, SkillKey.eNone, true), false, false);
                        }
                    }
                    else if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaCorpsebombExpand))
                    {
                        this.DealDamageToArea(unit.isHero, unit.nowArea.uAreaUID, fCorpsebomb, GC.isBookRead(BookKey.eDeadManCity));
                    }
                    else if (unit.nowArea.scRoom != null)
                    {
                        unit.nowArea.scRoom.GiveDamageToSide(unit.isHero, fCorpsebomb, GC.isBookRead(BookKey.eDeadManCity));
                    }
                    break;
                }
        }
        if (!Reduce)
        {
            return;
        }
        unit.ReduceBuff(eBuff, 1L, true);
    }
    /// <summary>
    /// Stun blocks every skill, while entangle blocks only the basic attack. Skill type is chosen
    /// in a fixed order: trap targets first, then nonzero damage, then nonzero heal, otherwise a
    /// buff. The steps after this block run even when the unit was stunned.
    /// </summary>
    public void OnUnitAction(Unit unit, SkillKey eSkill)
    {
        if (unit.isDead)
        {
            return;
        }
        unit.OnStartAction();
        SkillData skillData = BData.GetSkill(eSkill);
        bool bAttack = false;
        bool isTrap = skillData.eTarget == TargetFindType.eNearTrap || skillData.eTarget == TargetFindType.eDungeonTrap;
        if (unit.CheckBuff(BuffKey.eStun))
        {
            ShowUnitStateText(pageDefence.StunMsg, unit.transform.position);
        }
        else if (unit.CheckBuff(BuffKey.eEntangle) && eSkill.Equals(SkillKey.eAttack))
        {
            ShowUnitStateText(pageDefence.EntangleMsg, unit.transform.position);
        }
        else
        {
            if (!eSkill.Equals(SkillKey.eAttack) && GC.option.nLanguage == 2 && GC.option.bShowBuffText)
            {
                ShowUnitActionText(skillData.strName, unit.transform.position);
            }
            if (isTrap)
            {
                OnSkillTrap(unit, eSkill);
            }
            else if (skillData.fDamage != 0f)
            {
                OnSkillAttack(unit, eSkill);
                bAttack = true;
            }
            else if (skillData.fHeal != 0f)
            {
                OnSkillHeal(unit, eSkill);
            }
            else
            {
                OnSkillBuff(unit, eSkill);
            }
            // Both skills make the unit leave the battle in its area, except when that area is a
            // corridor.
            if ((eSkill.Equals(SkillKey.eInvisibility) || eSkill.Equals(SkillKey.eSurvivalInstinct)) && unit.nowArea != null && unit.nowArea.scRoom != null && unit.nowArea.scRoom.eRoom != RoomKey.eCorridor)
            {
                this.OnUnitBattleLeave(unit, unit.nowArea.uAreaUID);
            }
            if (!string.IsNullOrEmpty(skillData.strSound))
            {
                PlaySoundOneShot(skillData.strSound);
            }
            if (!unit.isDead)
            {
                unit.SetAttackMotion(true);
            }
        }
        if (unit.isMW && GC.CheckRelic(RelicKey.eVampLimit))
        {
            MWUnit.AddBuff(BuffKey.eVamp, GC.GetRelicValue01ToInt(RelicKey.eVampLimit), false);
        }
        // The last target is cleared before OnUnitEndAction, and OnAttack fires only when the
        // attack path ran.
        unit.lastDealTarget = null;
        unit.OnUnitEndAction();
        if (bAttack)
        {
            unit.OnAttack();
        }
        if (GC.CheckGoddess(GoddessType.eGoddessDeepPoison) && !unit.isHero)
        {
            // Non-heroes lose a share of their current HP after each action. For example, 80 HP
            // with a value of 0.05 loses 4.
            unit.SetDamage(unit.fCurrentHP * GC.GetGoddessValue01(GoddessType.eGoddessDeepPoison), false, false);
        }
    }
    /// <summary>
    /// The same base amount goes to every unit, and the modifiers are applied per unit.
    /// </summary>
    public void OnUnitHeal(List<Unit> list, float fHeal, Unit caster = null, SkillKey eSkill = SkillKey.eNone)
    {
        for (int i = 0; i < list.Count; i++)
        {
            this.OnUnitHeal(list[i], fHeal, caster, eSkill);
        }
    }
    /// <summary>
    /// The caster's modifier applies only when a caster is given, then the target's own modifier
    /// applies. Saint armor is based on HP missing before the heal lands: with max HP 100 and
    /// current HP 60 at 0.25, it adds 10 armor. FallenSaint adds rage and regen equal to the final
    /// heal.
    /// </summary>
    public void OnUnitHeal(Unit unit, float fHeal, Unit caster = null, SkillKey eSkill = SkillKey.eNone)
    {
        if (caster != null)
        {
            fHeal = caster.CalcGiveHeal(fHeal, eSkill);
        }
        fHeal = unit.CalcTakeHeal(fHeal, SkillKey.eNone);
        switch (eSkill)
        {
            case SkillKey.eSaint:
                if (unit.fCurrentHP < unit.fFixMaxHP)
                {
                    unit.AddBuff(BuffKey.eArmor, Mathf.CeilToInt((unit.fFixMaxHP - unit.fCurrentHP) * BData.GetSkill(SkillKey.eSaint).fValue01), false);
                }
                break;
            case SkillKey.eFallenSaint:
                unit.AddBuff(BuffKey.eRage, fHeal);
                unit.AddBuff(BuffKey.eRegen, fHeal);
                break;
        }
        unit.SetDamage(-fHeal, false, false);
    }
    /// <summary>
    /// Returns with no effect when the unit has no area. Otherwise each target room gets the
    /// skill's buff, scaled by the unit's fFixAtk.
    /// </summary>
    public void OnSkillTrap(Unit unit, SkillKey eSkill)
    {
        List<Room> targetList = new List<Room>();
        SkillData skillData = BData.GetSkill(eSkill);
        if (unit.nowArea == null)
        {
            return;
        }
        targetList.AddRange(this.GetTargetRoom(unit.nowArea.uAreaUID, skillData.eTarget));
        for (int i = 0; i < targetList.Count; i++)
        {
            targetList[i].AddBuff(eSkill, unit.fFixAtk);
        }
    }
}
