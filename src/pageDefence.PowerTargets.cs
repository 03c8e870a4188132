/*
 * Applies the dungeon master's powers to units and drives several defence-page UI flows.
 * OnActivePowerToUnit starts from a base damage computed with MWUnit.fFixAtk, changes it or adds
 * buffs per PowerKey, and then deals damage, adds the power's own buff and runs kill handling. The
 * filtering getters rebuild shared temporary lists from listAllHero and listAllMonster on every
 * read. The room special-modification flow runs InitSpecialModiRoomMake, then
 * SelectSpecialModiMaterial for each click, then StartSpecialModi, and each selection step redraws
 * the area build marks through RefreshSpecialModiMaterial. The rest covers the battle panel slide,
 * pooled scroll items and the paged tutorial popup.
 */
using System.Collections;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;
public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Returns the living hero whose x minus MWUnit's x is smallest, scanning listAllHero in order,
    /// and keeps the earlier hero on ties. The difference is signed, so with MWUnit at x=0 and
    /// heroes at x=-3 and x=2, the hero at -3 wins. A hero is picked only if its difference is
    /// under 9999, and the result is null when every hero is dead or the list is empty.
    /// </summary>
    private Unit unitCloseMW
    {
        get
        {
            Unit unitReturn = null;
            float fNowDist = 9999.0f;
            float fTemp = 0;
            for (int i = 0; i < listAllHero.Count; i++)
            {
                if (listAllHero[i].isDead)
                    continue;

                fTemp = listAllHero[i].transform.position.x - MWUnit.transform.position.x;
                if (fTemp < fNowDist)
                {
                    fNowDist = fTemp;
                    unitReturn = listAllHero[i];
                }
            }

            return unitReturn;
        }
    }
    /// <summary>
    /// Rebuilds listUnitBattleTemp with the living heroes whose isBattle flag is set.
    /// listUnitBattleMonster fills the same list, so a list returned earlier by either getter is
    /// cleared and refilled by the next call to either one.
    /// </summary>
    private List<Unit> listUnitBattleHero
    {
        get
        {
            listUnitBattleTemp.Clear();
            for (int i = 0; i < listAllHero.Count; i++)
            {
                if (listAllHero[i].isDead)
                    continue;

                if (!listAllHero[i].isBattle)
                    continue;

                listUnitBattleTemp.Add(listAllHero[i]);
            }

            return listUnitBattleTemp;
        }
    }
    /// <summary>
    /// The monster counterpart of listUnitBattleHero, drawn from listAllMonster into the same
    /// shared listUnitBattleTemp.
    /// </summary>
    private List<Unit> listUnitBattleMonster
    {
        get
        {
            listUnitBattleTemp.Clear();
            for (int i = 0; i < listAllMonster.Count; i++)
            {
                if (listAllMonster[i].isDead)
                    continue;

                if (!listAllMonster[i].isBattle)
                    continue;

                listUnitBattleTemp.Add(listAllMonster[i]);
            }

            return listUnitBattleTemp;
        }
    }
    /// <summary>
    /// Rebuilds listUnitMovingTemp with the living heroes that have isMoving set. Each read clears
    /// the list returned by the previous read.
    /// </summary>
    private List<Unit> listUnitMoving
    {
        get
        {
            listUnitMovingTemp.Clear();
            for (int i = 0; i < listAllHero.Count; i++)
            {
                if (listAllHero[i].isDead)
                    continue;

                if (!listAllHero[i].isMoving)
                    continue;

                listUnitMovingTemp.Add(listAllHero[i]);
            }

            return listUnitMovingTemp;
        }
    }
    
    /// <summary>
    /// A null unit is ignored. Otherwise the method plays the effect, works out damage and buffs
    /// for the power, overrides the damage when fFixDmg is nonzero, and then applies the damage,
    /// the power's own buff, the kill handling and the RageKing book buff, in that order.
    /// </summary>
    public void OnActivePowerToUnit(Unit unit, PowerKey eID, float fFixDmg=0)
    {
        if (unit == null)
            return;

        // The effect particle is played at 1.5 scale, and only when the power names an effect and
        // effects are enabled in the options.
        if(!string.IsNullOrEmpty(BData.GetPower(eID).strEffect) && GC.option.bShowEffect)
            ParticleMgr.Play(BData.GetPower(eID).strEffect, unit.transform.position, Vector3.one * 1.5f);

        PowerData powerdata = BData.GetPower(eID);
        // Powers whose effect name contains "HitLine" play one of four hit sounds chosen at
        // random. Any random value outside 0 to 3 falls to the default, which repeats the first
        // sound.
        if (powerdata.strEffect.Contains("HitLine"))
        {
            switch (GC.GetRandom(0, 4))
            {
                case 0:
                    UIMgr.PlaySoundOneShot("010_01"); break;
                case 1:
                    UIMgr.PlaySoundOneShot("010_02"); break;
                case 2:
                    UIMgr.PlaySoundOneShot("011_01"); break;
                case 3:
                    UIMgr.PlaySoundOneShot("011_02"); break;
                default:
                    UIMgr.PlaySoundOneShot("010_01"); break;
            }
        }
        
        // This is the base damage. Cases below may scale it, add to it, set it to zero or leave it
        // as it is. A nonzero fFixDmg later replaces it outright.
        float fDmg = GC.GetPowerDmg(eID, MWUnit.fFixAtk);
        // nDmg holds the integer stack counts that the burn, shock and poison cases add as buffs.
        int nDmg=0;
        switch (eID)
        {
            case PowerKey.eObey:                //장악      : 아렇게 분리한 이유는 멀티로 동작이 되어야 하기 때문에....뭐 일단 해킹이지만....
                // Each Betray stack adds 2%. If fWhipCharmObeyDmgIncPerBetray is positive, a
                // second multiplier stacks on top. For example, 5 stacks with a value of 0.05
                // gives 1.10 × 1.25 = 1.375 times the base.
                fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eBetray) * 0.02f;
                if(GC.fWhipCharmObeyDmgIncPerBetray > 0)
                    fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray;

                if (GC.CheckMWRebirth(MWRebirthKey.eLilithObeyAddCharm))
                    unit.AddBuff(BuffKey.eCharm, GC.GetMWRebirthValueToInt(MWRebirthKey.eLilithObeyAddCharm));
                break;
            case PowerKey.eCharm:               //유혹     : 아렇게 분리한 이유는 멀티로 동작이 되어야 하기 때문에....뭐 일단 해킹이지만....
                // Charm uses only the Betray multiplier. The rebirth roll below adds a single Obey
                // stack to the target.
                if (GC.fWhipCharmObeyDmgIncPerBetray > 0)
                    fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray;

                if (GC.CheckMWRebirth(MWRebirthKey.eLilithCharmHeal) && Random.Range(0, 1.0f) < GC.GetMWRebirthValue(MWRebirthKey.eLilithCharmHeal))
                    unit.AddBuff(BuffKey.eObey, 1);

                break;
            case PowerKey.eCombust: //점화     공격력 0.2
                // Burn stacks are the attack times fValueAtk, rounded up, and raised by the
                // rebirth value when the target is Vulnerable. For example, 10 × 0.2 = 2 stacks,
                // or ceil(2 × 1.5) = 3 with a rebirth value of 0.5.
                float fCalValue = MWUnit.fFixAtk * (BData.GetPower(eID).fValueAtk);
                if (GC.CheckMWRebirth(MWRebirthKey.eTaniaCombustMoreBurn) && unit.CheckBuff(BuffKey.eVulnerable))
                    fCalValue *= 1.0f + GC.GetMWRebirthValue(MWRebirthKey.eTaniaCombustMoreBurn);
                unit.AddBuff(BuffKey.eBurn, Mathf.CeilToInt(fCalValue));
                break;
            case PowerKey.eSplit:               //분리  : 부패,취약 0.02
                // The same rebirth value sets both the Vulnerable and the Corrupt stack counts.
                if (GC.CheckMWRebirth(MWRebirthKey.eEmmaSplitVulnerable))
                {
                    unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaSplitVulnerable));
                    unit.AddBuff(BuffKey.eCorrupt, GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaSplitVulnerable));
                }
                break;
            case PowerKey.eTidalwave:           //해일  : 둔감,현기증 10
                // Tidal wave deals no direct damage. It adds fValue02, truncated to an integer, as
                // both Slow and Daze stacks.
                fDmg = 0;
                unit.AddBuff(BuffKey.eSlow, (int)BData.GetPower(eID).fValue02);
                unit.AddBuff(BuffKey.eDaze, (int)BData.GetPower(eID).fValue02);
                break;
            case PowerKey.eFrostbolt:       //빙결화살  : 둔감+2
                // The bonus is computed before this cast's own Slow is added, so only the Slow
                // stacks already on the target count. For example, 3 stacks at 0.1 gives ×1.3.
                if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostboltIncDmgBySlow))
                    fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eSlow) * GC.GetMWRebirthValue(MWRebirthKey.eMaryelleFrostboltIncDmgBySlow);

                unit.AddBuff(BuffKey.eSlow, powerdata.arrBuffValue[0]);
                if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostBoltHaste) && unit.CheckBuff(BuffKey.eHaste))
                    unit.ReduceBuff(BuffKey.eHaste, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleFrostBoltHaste), true);
                if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleFrostboltStun) && Random.Range(0, 1.0f) < GC.GetMWRebirthValue(MWRebirthKey.eMaryelleFrostboltStun))
                    unit.AddBuff(BuffKey.eStun, 1);
                if (GC.CheckRelic(RelicKey.eFrostboltAddFrostbite))
                    unit.AddBuff(BuffKey.eFrostbite, GC.GetRelicValue01ToInt(RelicKey.eFrostboltAddFrostbite));
                break;
            case PowerKey.eIgnite:      //점화          화상+공격력 20%
                // Burn is the truncated product of fValueAtk and attack, for example 0.2 × 23 =
                // 4.6 → 4. With the rebirth it doubles to 8, and one Haste stack is taken from the
                // caster, not the target.
                nDmg = (int)(powerdata.fValueAtk * MWUnit.fFixAtk);
                if (GC.CheckMWRebirth(MWRebirthKey.eTaniaHasteDmg2) && MWUnit.CheckBuff(BuffKey.eHaste))
                {
                    nDmg *= 2;
                    MWUnit.ReduceBuff(BuffKey.eHaste, 1, true);
                }
                unit.AddBuff(BuffKey.eBurn, nDmg);
                break;
            case PowerKey.eLifedeath:       //생사      : 시체폭탄 1+0.2_레벨
                // No direct damage. Corpse bomb stacks are fValue01 + fValue02 × caster level,
                // truncated. For example, 1 + 0.2 × 7 = 2.4 gives 2.
                fDmg = 0;
                unit.AddBuff(BuffKey.eCorpsebomb, (int)(powerdata.fValue01 + powerdata.fValue02 * MWUnit.nLevel));
                break;
            case PowerKey.eScream:      //비명          공포
                // Fear comes from the first entry of arrBuffValue. The rebirth adds Vulnerable on
                // top.
                unit.AddBuff(BuffKey.eFear, powerdata.arrBuffValue[0]);
                if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaScrVulnerable))
                    unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eRebeccaScrVulnerable));
                break;
            case PowerKey.eDarkbolt:       //암흑화살          시체폭탄 1.0
                // Corpse bomb stacks come from attack and double when the target already has Fear.
                // Vulnerable is added only if the target has none yet. The damage then scales with
                // the caster's own Undead stacks.
                int nCorpseBombDmg = (int)(MWUnit.fFixAtk * powerdata.fValueAtk);
                if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaFearCorpsebomb) && unit.CheckBuff(BuffKey.eFear))
                    nCorpseBombDmg *= 2;

                unit.AddBuff(BuffKey.eCorpsebomb, nCorpseBombDmg);
                if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaDkbtVulnerable) && !unit.CheckBuff(BuffKey.eVulnerable))
                    unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eRebeccaDkbtVulnerable));

                if (GC.CheckMWRebirth(MWRebirthKey.eRebeccaDarboltDmgByUndead))
                    fDmg *= 1.0f + MWUnit.GetBuffStack(BuffKey.eUndead) * GC.GetMWRebirthValue(MWRebirthKey.eRebeccaDarboltDmgByUndead);
                break;
            case PowerKey.eShout:           //외침          광폭+공격력
                // Rage stacks come from the caster's attack and go to the target unit. The relic
                // heal also goes to that unit through OnUnitHeal.
                unit.AddBuff(BuffKey.eRage, (int)(MWUnit.fFixAtk * powerdata.fValueAtk));
                if (GC.CheckRelic(RelicKey.eShoutHealMW))
                    OnUnitHeal(unit, GC.GetRelicValue01(RelicKey.eShoutHealMW));
                break;
            case PowerKey.eWhip:            //채찍
                // Whip shares the Betray multiplier with Obey and Charm. The rebirth Charm chance
                // is a fixed 20% and does not use the rebirth value.
                if (GC.fWhipCharmObeyDmgIncPerBetray > 0)
                    fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eBetray) * GC.fWhipCharmObeyDmgIncPerBetray;
                if (GC.CheckMWRebirth(MWRebirthKey.eLilithWhipCharm) && Random.Range(0.0f, 1.0f) < 0.2f)
                    unit.AddBuff(BuffKey.eCharm, powerdata.fValue01);
                break;
            case PowerKey.eBite:            //물기
                // The caster's Vamp stack count is added to the damage as a flat amount.
                if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBiteVampDmg))
                    fDmg += MWUnit.GetBuffStack(BuffKey.eVamp);
                break;
            case PowerKey.eBatswarm:        //박쥐떼
                // The caster's Vamp stacks, times the rebirth value, are added to the damage as a
                // flat amount.
                if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBatswarmDmgByVamp))
                    fDmg += MWUnit.GetBuffStack(BuffKey.eVamp) * GC.GetMWRebirthValue(MWRebirthKey.eElizabethBatswarmDmgByVamp);
                break;
            case PowerKey.eThunderbolt:     //전격      : 감전+공격력
                // Damage scales with the target's Recharge stacks. Shock stacks are then added
                // from the caster's attack.
                if (GC.fThnboltIncDmgPerRecharge > 0)
                    fDmg *= 1.0f + unit.GetBuffStack(BuffKey.eRecharge) * GC.fThnboltIncDmgPerRecharge;

                nDmg = (int)(powerdata.fValueAtk * MWUnit.fFixAtk);
                unit.AddBuff(BuffKey.eShock, nDmg);
                if (GC.CheckMWRebirth(MWRebirthKey.eIreaThunderboltAddStun) && Random.Range(0, 1.0f) < GC.GetMWRebirthValue(MWRebirthKey.eIreaThunderboltAddStun))
                    unit.AddBuff(BuffKey.eStun, 1);
                break;
            case PowerKey.eBlindingFlash:   //번쩍          실명+감전
                // Shock is added only when the truncated attack product is positive.
                nDmg = (int)(powerdata.fValueAtk * MWUnit.fFixAtk);
                if (nDmg > 0)
                    unit.AddBuff(BuffKey.eShock, nDmg);
                break;
            case PowerKey.eThunderBranding:   //뇌격
                // This rebirth key adds Vulnerable stacks to the target.
                if (GC.CheckMWRebirth(MWRebirthKey.eIreaThunderBrandingAddStun))
                    unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eIreaThunderBrandingAddStun));
                break;
            case PowerKey.eVenomFang:       //맹독송곳니        중독
                // Poison stacks are the truncated product of fValueAtk and attack.
                nDmg = (int)(powerdata.fValueAtk * MWUnit.fFixAtk);
                unit.AddBuff(BuffKey.ePoison, nDmg);
                break;
            case PowerKey.eInfect:          //감염          응고
                // Coagulate uses fValue02. The rebirth adds Vulnerable.
                unit.AddBuff(BuffKey.eCoagulate, powerdata.fValue02);
                if (GC.CheckMWRebirth(MWRebirthKey.eViperInfectAddVulnerable))
                    unit.AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eViperInfectAddVulnerable));
                break;
            case PowerKey.eSnakeTrap:       //독사덫        독+포자
                // Snake trap adds Poison from attack and Spore from fValue01. The rebirth also
                // adds Daze.
                nDmg = (int)(powerdata.fValueAtk * MWUnit.fFixAtk);
                unit.AddBuff(BuffKey.ePoison, nDmg);
                unit.AddBuff(BuffKey.eSpore, powerdata.fValue01);
                if (GC.CheckMWRebirth(MWRebirthKey.eViperSnakeTrapAddDaze))
                    unit.AddBuff(BuffKey.eDaze, GC.GetMWRebirthValueToInt(MWRebirthKey.eViperSnakeTrapAddDaze));
                break;
            case PowerKey.eGaze:            //응시          경직
                // Without the rebirth, Stiff is added only when the target stands in an area whose
                // room is eSpiderLairRoom. With the rebirth, any target gets it.
                if (!GC.CheckMWRebirth(MWRebirthKey.eViperGazeStiffAllEnemies))
                {
                    if (unit.nowArea != null && unit.nowArea.scRoom.eRoom == RoomKey.eSpiderLairRoom)
                    {
                        unit.AddBuff(BuffKey.eStiff, powerdata.fValue02);
                    }
                }
                else
                {
                    unit.AddBuff(BuffKey.eStiff, powerdata.fValue02);
                }
                break;
        }

        // A nonzero fFixDmg replaces the damage computed above, including the zero set by
        // Tidalwave and Lifedeath.
        if (fFixDmg != 0)
            fDmg = fFixDmg;
        
        // Only positive damage is passed through the target's CalcTakeDamage and then applied.
        // Zero or negative damage skips both steps.
        if (fDmg > 0)
        {
            unit.SetDamage(unit.CalcTakeDamage(fDmg, SkillKey.eNone));
        }

        // The Batswarm relic adds Weak stacks to the target after the damage has been applied.
        if(eID.Equals(PowerKey.eBatswarm) && GC.CheckRelic(RelicKey.eBatSwarmPlusVamp))
            unit.AddBuff(BuffKey.eWeak, GC.GetRelicValue01ToInt(RelicKey.eBatSwarmPlusVamp));

        // Every power, including those that dealt no damage, ends by adding its own PowerKey buff
        // to the target.
        unit.AddBuff(eID);

        if(unit.isDead)
        {
            // MWUnit is credited with the kill. isDead is checked again afterwards, and the Ignite
            // spread below runs only if the unit is still dead at that point.
            OnKillUnit(MWUnit, unit, SkillKey.eNone);
            
            if(unit.isDead)
            {
                if (eID == PowerKey.eIgnite && GC.CheckMWRebirth(MWRebirthKey.eTaniaIgniteBurn))
                {
                    // The dead target's remaining Burn stack count is dealt as damage to each
                    // other living hero in the same area object. The extra true argument is passed
                    // to CalcTakeDamage.
                    List<Unit> listUnit = listAllHero;
                    long burnStack = unit.GetBuffStack(BuffKey.eBurn);
                    for (int i = 0; i < listUnit.Count; i++)
                    {
                        if (listUnit[i] == null || listUnit[i].isDead || listUnit[i].nowArea != unit.nowArea || unit == listUnit[i])
                            continue;

                        listUnit[i].SetDamage(listUnit[i].CalcTakeDamage(burnStack, SkillKey.eNone, true));
                    }
                }
            }
        }

        // This runs for hero targets whether or not they died, whenever the RageKing book has been
        // read.
        if (unit.isHero && GC.isBookRead(BookKey.eRageKing))
            unit.AddBuff(BookKey.eRageKing);
    }

    /// <summary>
    /// Runs as a coroutine. For nCycle rounds it adds the power's buff and effect to every living
    /// hero, then waits fInterval seconds, including after the last round. listAllHero is read
    /// again each round, so heroes added mid-run are included. An nCycle of 0 does nothing.
    /// </summary>
    IEnumerator AddBuffByTimer(PowerKey eID, float fInterval, int nCycle)
    {
        PowerData data = BData.GetPower(eID);
        for(int i = 0; i < nCycle; i++)
        {
            List<Unit> listUnit = listAllHero;
            for (int j = 0; j < listUnit.Count; j++)
            {
                if (listUnit[j] == null || listUnit[j].isDead)
                    continue;

                listUnit[j].AddBuff(eID);
                if (GC.option.bShowEffect)
                    ParticleMgr.Play(data.strEffect, listUnit[j].transform.position);
            }

            yield return new WaitForSeconds(fInterval);
        }
            
    }

    /// <summary>
    /// A click fires the currently selected power at a unit only while the dungeon UI is in battle
    /// mode and the clicked unit is a hero.
    /// </summary>
    public void OnUnitClick(Unit _unit)
    {
        if (GC.eDungeonUIType.Equals(UIActionType.eBattle)
            &&_unit.isHero)
        {
            OnActivePower(eSelectedPower, _unit);
        }
    }    
    /// <summary>
    /// Slides the power panel and the mana panel. Showing snaps them to y -200 and -60, waits 0.25
    /// s, and then moves them up by 240 and 100 to y 40. Hiding starts them at 40 and moves them
    /// down by the same amounts.
    /// </summary>
    IEnumerator ShowBattlePanel(bool bEnable)
    {
        if (bEnable)
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, -200);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, -60);
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, 40);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, 40);
        }

        Vector2 vPowerStart = rtPowerPanel.anchoredPosition, vManaStart = rtManaPanel.anchoredPosition;
        Vector2 vPowerMove = new Vector2(0, (bEnable) ? 240 : -240), vManaMove = new Vector2(0, (bEnable) ? 100 : -100);
        float fTime = 0;
        // The slide uses unscaled time and ends on the first frame after one second has passed.
        while (true)
        {
            fTime += Time.unscaledDeltaTime;
            rtManaPanel.anchoredPosition = vManaStart + vManaMove * Easing.Exponential.Out(fTime);            
            rtPowerPanel.anchoredPosition = vPowerStart + vPowerMove * Easing.Exponential.Out(fTime);
            if (fTime > 1.0f)
                break;

            yield return null;
        }

        // After the loop, the final positions are set exactly, whatever the easing returned on the
        // last frame.
        if (!bEnable)
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, -200);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, -60);
        }
        else
        {
            rtPowerPanel.anchoredPosition = new Vector2(rtPowerPanel.anchoredPosition.x, 40);
            rtManaPanel.anchoredPosition = new Vector2(rtManaPanel.anchoredPosition.x, 40);
        }
    }
    /// <summary>
    /// Returns from reward viewing to the battle result screen with a click sound.
    /// </summary>
    public void BackBattleReward()
    {
        UIMgr.PlaySoundOneShot("Pickup&Clicks114_btClick");
        SettingUI(UIActionType.eBattleResult, true, string.Empty);
    }
    /// <summary>
    /// Takes a pooled room modification item: the first inactive one, or a clone of element 0 when
    /// all are active. The list must hold at least one item to serve as the template. The pool only
    /// grows, and the item is returned active with all its material slots hidden.
    /// </summary>
    public ScrollItemRoomSpecialModi nextSpecialModiListItem
    {
        get
        {
            ScrollItemRoomSpecialModi item = null;
            for (int i = 0; i < listSpecialModiList.Count; i++)
            {
                if (listSpecialModiList[i].gameObject.activeSelf == false)
                {
                    item = listSpecialModiList[i];
                    break;
                }
            }

            if (item == null)
            {
                // The clone is placed under the template's parent with local position and scale
                // reset, and is added to the pool so later reads can reuse it.
                GameObject obj = Instantiate<GameObject>(listSpecialModiList[0].gameObject);
                RectTransform rtObj = obj.transform as RectTransform;
                rtObj.SetParent(listSpecialModiList[0].transform.parent, false);
                rtObj.localPosition = Vector3.zero;
                rtObj.localScale = Vector3.one;
                item = obj.GetComponent<ScrollItemRoomSpecialModi>();
                listSpecialModiList.Add(item);
            }

            for (int i = 0; i < item.listMaterialItem.Count; i++)
                item.listMaterialItem[i].gameObject.SetActive(false);

            item.gameObject.SetActive(true);
            return item;
        }
    }
    /// <summary>
    /// The same pooling as nextSpecialModiListItem, applied to the monster modification items.
    /// </summary>
    public ScrollItemMonsterSpecialModi nextSpecialMonsterModiListItem
    {
        get
        {
            ScrollItemMonsterSpecialModi item = null;
            for (int i = 0; i < listSpecialMonsterModiList.Count; i++)
            {
                if (listSpecialMonsterModiList[i].gameObject.activeSelf == false)
                {
                    item = listSpecialMonsterModiList[i];
                    break;
                }
            }

            if (item == null)
            {
                GameObject obj = Instantiate<GameObject>(listSpecialMonsterModiList[0].gameObject);
                RectTransform rtObj = obj.transform as RectTransform;
                rtObj.SetParent(listSpecialMonsterModiList[0].transform.parent, false);
                rtObj.localPosition = Vector3.zero;
                rtObj.localScale = Vector3.one;
                item = obj.GetComponent<ScrollItemMonsterSpecialModi>();
                listSpecialMonsterModiList.Add(item);
            }

            for (int i = 0; i < item.listMaterialItem.Count; i++)
                item.listMaterialItem[i].gameObject.SetActive(false);

            item.gameObject.SetActive(true);
            return item;
        }
    }
    /// <summary>
    /// This step needs a selected item and enough gold for the room modification price. If gold
    /// falls short, only a message is shown and nothing changes.
    /// </summary>
    public void InitSpecialModiRoomMake()
    {
        if (objSeleItem == null)
            return;
        if (GC.nRefGold < GC.GetStorePrice(ActionStoreKey.eRoomModi))
        {
            SetMsg(BData.GetStrings("UI0028"));
            return;
        }

        txtSpecialModiStart.text = BData.GetStrings("UI0190");
        textSpecialModiBack.text = BData.GetStrings("UI0203");
        // The selected object is cast to PlayerAreaData, and its room becomes the main room that
        // StartSpecialModi later reads.
        PlayerAreaData paItem = (PlayerAreaData)objSeleItem;
        eSpecialModiMain = paItem.eRoomID;
        RoomData roomItem = BData.GetRoom(eSpecialModiMain);
        
        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
            itemSpecialModi.listMaterialItem[i].gameObject.SetActive(false);

        itemSpecialModi.InitItem(roomItem, rtTopBoard);

        SettingUI(UIActionType.eRoomSpecialModi, true, string.Empty);

        // All area build marks are hidden first. RefreshSpecialModiMaterial then shows only those
        // that match material slots.
        List<Area> listArea = new List<Area>(dictArea.Values);
        for (int i = 0; i < listArea.Count; i++)
            listArea[i].goBuildChk.SetActive(false);

        RefreshSpecialModiMaterial();
    }
    /// <summary>
    /// Hides every room's build mark and groups the rooms whose type is in the main room's recipe.
    /// It then shows marks on all rooms of each material slot's type, with one tint for rooms
    /// already selected in some slot and another for the rest.
    /// </summary>
    public void RefreshSpecialModiMaterial()
    {
        List<RoomKey> listRecipe = BData.GetRoom(itemSpecialModi.itemMain.eRoomKey).listRecipe;
        List<Room> listRoom = new List<Room>(dictRoom.Values);
        Dictionary<RoomKey, List<Room>> dictRemainRoom = new Dictionary<RoomKey, List<Room>>();
        for (int i = 0; i < listRoom.Count; i++)
        {
            listRoom[i].scArea.goBuildChk.SetActive(false);
            if (!listRecipe.Contains(listRoom[i].eRoom))
                continue;

            List<Room> listTemp;
            if (dictRemainRoom.ContainsKey(listRoom[i].eRoom))
                listTemp = dictRemainRoom[listRoom[i].eRoom];
            else
            {
                listTemp = new List<Room>();
                dictRemainRoom.Add(listRoom[i].eRoom, listTemp);
            }

            listTemp.Add(listRoom[i]);
            dictRemainRoom[listRoom[i].eRoom] = listTemp;
        }

        List<long> listSelUID = new List<long>();
        // A uSelectID of 0 means the slot is still empty, so such slots are skipped.
        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
        {
            if (itemSpecialModi.listMaterialItem[i].uSelectID == 0)
                continue;

            listSelUID.Add(itemSpecialModi.listMaterialItem[i].uSelectID);
        }

        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
        {
            RoomKey eRoomKey = itemSpecialModi.listMaterialItem[i].eRoomKey;
            
            if (dictRemainRoom.ContainsKey(eRoomKey))
            {
                List<Room> listTemp = dictRemainRoom[eRoomKey];
                for(int j = 0; j < listTemp.Count; j++)
                {
                    listTemp[j].scArea.goBuildChk.SetActive(true);
                    if (!listSelUID.Contains(listTemp[j].scArea.uAreaUID))
                        listTemp[j].scArea.srBuildChk.color = new Color(0.44f, 0, 0);
                    else
                        listTemp[j].scArea.srBuildChk.color = new Color(0, 0.3f, 0.13f);
                }
            }
        }
    }
    /// <summary>
    /// Clicking a room already selected in any slot does nothing. Otherwise the room fills the
    /// first empty slot whose type matches it. uID must be a key of dictRoom. If no slot matches,
    /// nothing is assigned but the marks are still redrawn.
    /// </summary>
    public void SelectSpecialModiMaterial(long uID)
    {
        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
            if (itemSpecialModi.listMaterialItem[i].uSelectID == uID)
                return;

        for (int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
        {
            if (itemSpecialModi.listMaterialItem[i].uSelectID == 0 && itemSpecialModi.listMaterialItem[i].eRoomKey == dictRoom[uID].eRoom)
            {
                itemSpecialModi.listMaterialItem[i].uSelectID = uID;
                break;
            }
        }

        RefreshSpecialModiMaterial();
    }
    /// <summary>
    /// Gathers the selected areas in slot order and stops at the first empty or unknown slot. For a
    /// two-item recipe with slots [A, empty, B], only A is gathered, 1 &lt; 2, and the
    /// missing-material message is shown.
    /// </summary>
    public void StartSpecialModi()
    {
        List<RoomKey> listRecipe = BData.GetRoom(eSpecialModiMain).listRecipe;
        List<PlayerAreaData> listPAData = new List<PlayerAreaData>();
        for(int i = 0; i < itemSpecialModi.listMaterialItem.Count; i++)
        {
            long uAreaUID = itemSpecialModi.listMaterialItem[i].uSelectID;
            if (uAreaUID == 0 || GC.GetPlayerAreaData(uAreaUID) == null)
                break;

            // A slot whose type is outside the recipe is skipped, but gathering carries on past
            // it.
            if (!listRecipe.Contains(itemSpecialModi.listMaterialItem[i].eRoomKey))
                continue;

            listPAData.Add(GC.GetPlayerAreaData(uAreaUID));
        }

        // Fewer gathered areas than recipe entries blocks the build. Otherwise GC receives the
        // main room and the gathered areas.
        if(listRecipe.Count > listPAData.Count)
        {
            SetMsg(BData.GetStrings("UI0189"));
            return;
        }

        GC.MakeSpecialModiRoom(eSpecialModiMain, listPAData);
    }    
    public void ClickTutorialButton()
    {
        ShowTutorial(nowTutorialKind);
    }
    /// <summary>
    /// Resets the popup to one page with no image and no navigation, fills the pages for the kind,
    /// and shows the first page. For a kind not listed, the title and text keep their previous
    /// values.
    /// </summary>
    public void ShowTutorial(TutorialKinds tutorialKind)
    {
        goTutorialButton.SetActive(true); //일단 튜토리얼은 팝업을 닫아도 다시 버튼이 나타난다
        goTutorial.SetActive(true);
        goTutoBackButton.SetActive(false);
        goTutoNextButton.SetActive(false);
        tutorialTextList.Clear();
        tutorialImageList.Clear();
        imgTutorial.gameObject.SetActive(false);
        tutorialTextListPos = 0;
        TextTutorial.alignment = TextAnchor.UpperCenter;

        switch (tutorialKind)
        {
            case TutorialKinds.eCorruptedHero:
                textTitle.text = BData.GetStrings("ui_fallen_hero");
                tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero"));
                tutorialTextList.Add(BData.GetStrings("ui_tutorial_corruptedhero2"));
                tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto01"));
                tutorialImageList.Add(ResourceMgr.GetEtcSprite("prisonertuto02"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eActionCard:
                textTitle.text = BData.GetStrings("UI0225");
                tutorialTextList.Add(BData.GetStrings("UI0226"));
                tutorialTextList.Add(BData.GetStrings("UI0227"));
                tutorialTextList.Add(BData.GetStrings("UI0228"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eDungeon:
                textTitle.text = BData.GetStrings("UI0231");
                tutorialTextList.Add(BData.GetStrings("UI0232"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eBattleReward:
                textTitle.text = BData.GetStrings("UI0240");
                tutorialTextList.Add(BData.GetStrings("UI0241"));
                tutorialTextList.Add(BData.GetStrings("UI0242"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eMonsterSet:
                textTitle.text = BData.GetStrings("UI0243");
                tutorialTextList.Add(BData.GetStrings("UI0244"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eBattle:
                textTitle.text = BData.GetStrings("UI0245");
                tutorialTextList.Add(BData.GetStrings("UI0246"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eDungeonSet:
                textTitle.text = BData.GetStrings("UI0247");
                tutorialTextList.Add(BData.GetStrings("UI0248"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eRoomSpecialModiList:
                textTitle.text = BData.GetStrings("UI0249");
                tutorialTextList.Add(BData.GetStrings("UI0250"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eRoomSpecialModi:
                textTitle.text = BData.GetStrings("UI0249");
                tutorialTextList.Add(BData.GetStrings("UI0251"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eMonsterSpeicalModiList:
                textTitle.text = BData.GetStrings("UI0252");
                tutorialTextList.Add(BData.GetStrings("UI0253"));
                TextTutorial.text = tutorialTextList[0];
                break;
            case TutorialKinds.eMonsterSpeicalModi:
                textTitle.text = BData.GetStrings("UI0252");
                tutorialTextList.Add(BData.GetStrings("UI0254"));
                break;
        }

        // This sets the first page for every kind, including eMonsterSpeicalModi, whose case does
        // not set the text itself.
        if (tutorialTextList.Count > 0)
            TextTutorial.text = tutorialTextList[0];
        
        // When the kind has images, the first image is shown and the text moves to the bottom so
        // it does not cover the image.
        if(tutorialImageList.Count > 0)
        {
            imgTutorial.sprite = tutorialImageList[0];
            TextTutorial.alignment = TextAnchor.LowerCenter;
            imgTutorial.gameObject.SetActive(true);
        }
        // The Next button appears when there is more than one text page or more than one image.
        // Back stays hidden on the first page.
        goTutoNextButton.SetActive(tutorialTextList.Count > 1 || tutorialImageList.Count > 1);
        goTutoBackButton.SetActive(false);
    }
    /// <summary>
    /// Only the popup is hidden. The tutorial button stays visible, so ClickTutorialButton can
    /// reopen the last kind.
    /// </summary>
    public void CloseTutorial()
    {
        goTutorial.SetActive(false);
    }
    
}
