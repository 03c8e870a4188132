/*
 * Activates a power chosen by the player in the defence battle and applies its effect. The call
 * returns early, doing nothing, when the game is paused, when MWUnit is missing or dead, or when
 * GC.fMana is below the power's cost. Otherwise a switch on the power key applies the effect:
 * units in listAllHero mostly receive OnActivePowerToUnit, and units in listAllMonster, which can
 * include MWUnit, receive buffs. After the switch the shared tail plays the sound, plays MWUnit's
 * attack motion, deducts mana, applies any HP or hate side costs and highlights the matching entry
 * in listPower. Cases that return early for lack of a target skip that whole tail.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public partial class pageDefence : UIMgr
{
	public void OnActivePower(PowerKey eID = PowerKey.eNone, Unit unit = null)
	{
		// A time scale of zero means the game is paused, so no power can be cast and no mana is
		// spent.
		if (Time.timeScale == 0)
		{
			return;
		}

		// 技能無效 (子彈裝備到著時會呼叫)
		if (eID == PowerKey.eNone) return;

		// no mw, return
		if (MWUnit == null)
		{
			return;
		}

		// if is dead, cannot active power
		if (MWUnit.isDead)
		{
			return;
		}

		// powerData supplies every per-power number used below, such as fValue01, fValue02,
		// fValueAtk and arrBuffValue.
		PowerData powerData = BData.GetPower(eID);
		// 技能有指定個體, ex: eDrain

		List<Unit> listRange = new List<Unit>(); // 選定範圍敵人
		// Mana is only compared here and is deducted after the switch. For example, a cost of 3
		// with 2 mana shows the description alert, without the trailing true argument, and
		// returns.
		if (GC.GetPowerCost(powerData.eID) > GC.fMana)
		{
			if (GC.option.bShowPowerDesc && AlertBox != null)
			{
				AlertBox.InitAlert("<color='orange'>" + BData.GetStrings("UI0124") + " : " + powerData.strName + "</color>", GetPowerDesc(powerData.eID));
			}

			return;
		}

		// The description alert with the trailing true is shown only when the cast goes ahead.
		if (GC.option.bShowPowerDesc && AlertBox != null)
		{
			AlertBox.InitAlert("<color='orange'>" + BData.GetStrings("UI0124") + " : " + powerData.strName + "</color>", GetPowerDesc(powerData.eID), true);
		}


		#region 發送技能

		switch (powerData.eID)
		{
			case PowerKey.eSpindrift:
				// Repeat count example: fValue01 of 2.6 rounds to 3, and the rebirth bonus adds
				// its value on top, so a bonus of 1 gives 4. The coroutine handle is kept in
				// crSpindrift.
				int nRepeat = Mathf.RoundToInt(powerData.fValue01);

				if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleSpindriftRepeat))
				{
					nRepeat += GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleSpindriftRepeat);
				}

				crSpindrift = StartCoroutine(AddBuffByTimer(PowerKey.eSpindrift, 1, nRepeat));

				break;

			case PowerKey.eHarvest:
				// nLiveUnit counts every living unit in listAllUnit, both heroes and others, and
				// it sets the size of the seed gain.
				int nLiveUnit = 0;

				int seedOnKill = 0;

				if (GC.CheckMWRebirth(MWRebirthKey.eFloriaSeedOnMonDead))
				{
					seedOnKill = GC.GetMWRebirthValueToInt(MWRebirthKey.eFloriaSeedOnMonDead);
				}

				for (int i = 0; i < listAllUnit.Count; i++)
				{
					if (listAllUnit[i] == null)
					{
						continue;
					}

					if (listAllUnit[i].isDead)
					{
						continue;
					}

					nLiveUnit++;

					if (seedOnKill > 0)
					{
						// Heroes get eWill and every other living unit gets eRage, each with
						// seedOnKill stacks.
						listAllUnit[i].AddBuff(listAllUnit[i].isHero ? BuffKey.eWill : BuffKey.eRage, seedOnKill);
					}
				}

				// Seed gain is fValue01 multiplied by the live count, so 0.5 with 6 living units
				// adds 3 seeds.
				MWUnit.AddBuff(BuffKey.eSeed, powerData.fValue01 * nLiveUnit);

				{
					int nElastic = 0;

					if (GC.CheckRelic(RelicKey.eHarvestAddElastic))
					{
						nElastic = GC.GetRelicValue01ToInt(RelicKey.eHarvestAddElastic);
					}

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] == null || listAllMonster[i].isDead)
						{
							continue;
						}

						// A monster that already has eRegen gains eRage equal to its current
						// eRegen stack.
						if (listAllMonster[i].CheckBuff(BuffKey.eRegen))
						{
							listAllMonster[i].AddBuff(BuffKey.eRage, listAllMonster[i].GetBuffStack(BuffKey.eRegen));
						}

						if (nElastic > 0)
						{
							listAllMonster[i].AddBuff(BuffKey.eElastic, nElastic);
						}
					}
				}

				if (GC.option.bShowEffect)
				{
					ParticleMgr.Play(powerData.strEffect, MWUnit.transform.position);
				}

				break;


			case PowerKey.eCombust:
				listRange.AddRange(listAllHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					if (listRange[i] == null || listRange[i].isDead)
					{
						continue;
					}

					OnActivePowerToUnit(listRange[i], PowerKey.eCombust);
				}

				break;

			case PowerKey.eDecay:
				// dmgDecay is computed once, and baseDecay is reset to it for each monster so that
				// the HP scaling does not build up across the loop.
				float dmgDecay = powerData.fValueAtk * MWUnit.fFixAtk;
				float baseDecay = 0;
				bool incByMonHpLost = GC.CheckMWRebirth(MWRebirthKey.eRebeccaDecayIncDmg);

				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] == null || listAllMonster[i].isDead)
					{
						continue;
					}

					baseDecay = dmgDecay;

					if (incByMonHpLost)
					{
						// The multiplier is 2 minus the HP rate. For example, at 25% HP the factor
						// is 1.75, so 40 becomes 70.
						baseDecay *= (1f + (1f - listAllMonster[i].fHpRate));
					}

					listAllMonster[i].AddBuff(BuffKey.eRage, baseDecay);

					OnActivePowerToUnit(listAllMonster[i], eID);
				}
				break;

			case PowerKey.eEncourage:

				float nVal = powerData.fValueAtk * MWUnit.fFixAtk;

				// The regen part runs only when this value is positive.
				float hoTrigger = GC.GetMWRebirthValue(MWRebirthKey.eEmmaEncourageToMon);

				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] == null)
					{
						continue;
					}

					if (listAllMonster[i].isDead)
					{
						continue;
					}

					listAllMonster[i].AddBuff(BuffKey.eRage, nVal);

					OnActivePowerToUnit(listAllMonster[i], eID);

					if (hoTrigger > 0)
					{
						// Regen is missing HP times hoTrigger, so a monster with 200 max HP, 150
						// current HP and a 0.2 trigger gets 10.
						listAllMonster[i].AddBuff(BuffKey.eRegen, (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * hoTrigger);
					}

					// 粒子效果
					if (GC.option.bShowEffect)
					{
						ParticleMgr.Play(powerData.strEffect, listAllMonster[i].transform.position);
					}
				}

				// 粒子效果
				if (GC.option.bShowEffect)
				{
					// Besides the effect on each monster, one more effect plays at MWUnit's
					// position.
					ParticleMgr.Play(powerData.strEffect, MWUnit.transform.position);
				}

				break;


			case PowerKey.eBloodflow:

				// 吸血大於0 再公開
				if (MWUnit.CheckBuff(BuffKey.eVamp))
				{
					long nStack = MWUnit.GetBuffStack(BuffKey.eVamp);
					// The vamp value is the stack count times fValue01. For example, 5 stacks at
					// 1.5 gives 7.5 to each hero, and each other monster gets ceil(7.5) = 8 eVamp.
					float nVamp = nStack * powerData.fValue01;

					listRange.AddRange(listAllHero);

					for (int i = 0; i < listRange.Count; i++)
					{
						if (listRange[i] == null || listRange[i].isDead)
						{
							continue;
						}

						OnActivePowerToUnit(listRange[i], PowerKey.eBloodflow, nVamp);
					}

					bool addBloodlust = GC.CheckRelic(RelicKey.eBloodflowAddBloodlust);
					int nAddBloodlust = GC.GetRelicValue01ToInt(RelicKey.eBloodflowAddBloodlust);

					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] == null || listAllMonster[i].isDead)
						{
							continue;
						}

						// MWUnit is in listAllMonster and is skipped, so it does not give vamp to
						// itself.
						if (listAllMonster[i] == MWUnit)
						{
							continue;
						}

						listAllMonster[i].AddBuff(BuffKey.eVamp, (long)Mathf.CeilToInt(nVamp));

						if (addBloodlust)
						{
							listAllMonster[i].AddBuff(BuffKey.eBloodlust, nAddBloodlust);
						}

						if (GC.option.bShowEffect)
						{
							ParticleMgr.Play("BloodMoon", listAllMonster[i].transform.position, Vector3.one);
						}
					}

					// MWUnit keeps its eVamp stacks only when the rebirth is owned and the random
					// roll falls below its value; otherwise all eVamp is removed.
					if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBloodflowNoCost) && Random.Range(0, 1f) < GC.GetMWRebirthValue(MWRebirthKey.eElizabethBloodflowNoCost))
					{

					}
					else
					{
						MWUnit.RemoveBuffByType(BuffKey.eVamp);
					}
				}
				break;

			case PowerKey.eObey:

				listRange.AddRange(listAllHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					if (listRange[i] == null || listRange[i].isDead)
					{
						continue;
					}

					OnActivePowerToUnit(listRange[i], PowerKey.eObey);
				}

				break;

			case PowerKey.ePurify:

				long nSeed = MWUnit.GetBuffStack(BuffKey.eSeed);

				// At least 1 stack is applied even when MWUnit holds no seeds.
				if (nSeed < 1)
				{
					nSeed = 1;
				}

				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] == null || listAllMonster[i].isDead)
					{
						continue;
					}

					// Each living monster gets eHate and eRebound equal to the full seed count,
					// and afterwards every eSeed stack on MWUnit is removed.
					listAllMonster[i].AddBuff(BuffKey.eHate, nSeed);

					listAllMonster[i].AddBuff(BuffKey.eRebound, nSeed);
				}

				MWUnit.RemoveBuffByType(BuffKey.eSeed);
				break;


			case PowerKey.eNature:

				// nHot is truncated to an int, and nDmg is nHot times the rebirth value, also
				// truncated.
				int nHot = (int)(powerData.fValueAtk * MWUnit.fFixAtk);

				int nDmg = 0;

				if (GC.CheckMWRebirth(MWRebirthKey.eFlorialPurifySeed))
				{
					nDmg = (int)(nHot * GC.GetMWRebirthValue(MWRebirthKey.eFlorialPurifySeed));
				}

				// Seeds used are the smaller of the current eSeed stack and fValue01 truncated.
				// With fValue01 of 5, a stack of 7 uses 5 and a stack of 3 uses 3.
				long nUseSeed = (MWUnit.GetBuffStack(BuffKey.eSeed) > powerData.fValue01 ? (long)powerData.fValue01 : MWUnit.GetBuffStack(BuffKey.eSeed));

				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] != null && !listAllMonster[i].isDead)
					{
						listAllMonster[i].AddBuff(BuffKey.eRegen, nHot);

						if (nDmg > 0)
						{
							listAllMonster[i].AddBuff(BuffKey.eRage, nDmg);
						}

						if (nUseSeed > 0)
						{
							listAllMonster[i].AddBuff(BuffKey.eAbsorb, nUseSeed);

							listAllMonster[i].AddBuff(BuffKey.eRebound, nUseSeed);
						}
					}
				}

				// Only the seeds used are removed from MWUnit, so any stacks above the cap stay.
				if (nUseSeed > 0)
				{
					MWUnit.ReduceBuff(BuffKey.eSeed, nUseSeed);
				}

				break;

			case PowerKey.eDrain:

				// With no target passed in, the unit nearest MWUnit is used. With no target at
				// all, or a dead one, the method returns before mana is spent.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, powerData.eID);

				MWUnit.AddBuff(BuffKey.eSeed, (int)powerData.fValue01);

				if (GC.CheckMWRebirth(MWRebirthKey.eFlorialDrainSeed))
				{
					// isDead is checked after the hit, so the extra seeds are granted only when
					// this cast kills the target.
					if (unit.isDead)
					{
						MWUnit.AddBuff(BuffKey.eSeed, GC.GetMWRebirthValueToInt(MWRebirthKey.eFlorialDrainSeed));
					}
				}
				break;


			case PowerKey.eLivingbomb:

				// Burning heroes are collected first because their eBurn is removed during the
				// next loop.
				List<Unit> listBurnHero = new List<Unit>();

				for (int i = 0; i < listAllHero.Count; i++)
				{
					if (listAllHero[i] == null || listAllHero[i].isDead)
					{
						continue;
					}
					if (listAllHero[i].CheckBuff(BuffKey.eBurn))
					{
						listBurnHero.Add(listAllHero[i]);
					}
				}

				int nBurnKill = 0;

				for (int i = 0; i < listBurnHero.Count; i++)
				{
					if (listBurnHero[i].nowArea == null)
					{
						continue;
					}

					// Burst damage is the eBurn stack times fValue01, and it hits every living
					// unit in the hero's area. The burning hero itself is hit when it is in that
					// area.
					float nDmgBurn = listBurnHero[i].GetBuffStack(BuffKey.eBurn) * powerData.fValue01;

					listRange.Clear();

					listRange.AddRange(GetUnitInArea(listBurnHero[i].nowArea.uAreaUID));

					for (int j = 0; j < listRange.Count; j++)
					{
						if (listRange[j] == null || listRange[j].isDead)
						{
							continue;
						}

						OnActivePowerToUnit(listRange[j], powerData.eID, nDmgBurn);

						// Kills are counted per hit, so a unit killed in an area burst adds to
						// nBurnKill.
						if (listRange[j].isDead)
						{
							nBurnKill++;
						}
					}

					listBurnHero[i].RemoveBuffByType(BuffKey.eBurn);
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eTaniaHasteFocus))
				{
					if (nBurnKill > 0)
					{
						for (int i = 0; i < listAllMonster.Count; i++)
						{
							if (listAllMonster[i] != null && !listAllMonster[i].isDead)
							{
								// eHaste and eFocus scale with kills, so a value of 2 with 3 kills
								// gives 6 stacks of each.
								listAllMonster[i].AddBuff(BuffKey.eHaste, GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaHasteFocus) * nBurnKill);
								listAllMonster[i].AddBuff(BuffKey.eFocus, GC.GetMWRebirthValueToInt(MWRebirthKey.eTaniaHasteFocus) * nBurnKill);
							}
						}
					}
				}

				break;

			case PowerKey.eCrushingwave:
				{
					for (int i = 0; i < listAllHero.Count; i++)
					{
						if (listAllHero[i] != null && !listAllHero[i].isDead)
						{
							OnActivePowerToUnit(listAllHero[i], eID);

							// eDaze is added only to heroes that already have eSlow.
							if (listAllHero[i].CheckBuff(BuffKey.eSlow))
								listAllHero[i].AddBuff(BuffKey.eDaze, powerData.fValue01);

							if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleCrushingWaveMWLV))
							{
								listAllHero[i].AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleCrushingWaveMWLV));
							}
						}
					}

					// listUnitMoving is handled separately from heroes: those units get a stiff
					// time of fValue02 and take their eDaze amount from arrBuffValue[0] instead of
					// fValue01.
					listRange.AddRange(listUnitMoving);

					for (int i = 0; i < listRange.Count; i++)
					{
						if (listRange[i] != null && !listRange[i].isDead)
						{
							listRange[i].SetStiffTime(powerData.fValue02);

							if (listRange[i].CheckBuff(BuffKey.eSlow))
								listRange[i].AddBuff(BuffKey.eDaze, (long)powerData.arrBuffValue[0]);

							if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleCrushingWaveMWLV))
							{
								listRange[i].AddBuff(BuffKey.eVulnerable, GC.GetMWRebirthValueToInt(MWRebirthKey.eMaryelleCrushingWaveMWLV));
							}
						}
					}
				}
				break;

			case PowerKey.eTidalwave:
				{
					for (int i = 0; i < listAllMonster.Count; i++)
					{
						if (listAllMonster[i] != null && !listAllMonster[i].isDead)
						{
							// Both buffs use fValue01 truncated to an int.
							listAllMonster[i].AddBuff(BuffKey.eEvade, (int)powerData.fValue01);
							listAllMonster[i].AddBuff(BuffKey.eHaste, (int)powerData.fValue01);

							if(GC.CheckMWRebirth(MWRebirthKey.eMaryelleTidalWaveDbfRemove))
							{
								listAllMonster[i].RemoveRandomDebuff();
							}

							if (GC.CheckMWRebirth(MWRebirthKey.eMaryelleTidalWaveMonHpMax))
							{
								// With this rebirth each living monster's HP is set straight to
								// its max.
								listAllMonster[i].fCurrentHP = listAllMonster[i].fFixMaxHP;
							}
						}
					}

					listRange.AddRange(listAllHero);

					for (int i = 0; i < listRange.Count; i++)
					{
						if (listRange[i] != null && !listRange[i].isDead)
						{
							OnActivePowerToUnit(listRange[i], powerData.eID);
						}
					}
				}
				break;

			case PowerKey.eFrostbolt:

				// Same target fallback as eDrain; a missing or dead target returns before the
				// tail.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, powerData.eID);

				break;

			case PowerKey.eBurning:
				// Only listAllMonster is the target set here, with no hero loop.
				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] != null && !listAllMonster[i].isDead)
					{
						OnActivePowerToUnit(listAllMonster[i], powerData.eID);
					}
				}
				break;

			case PowerKey.eIgnite:
				// Same nearest-unit fallback and early return as the other single-target powers.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, powerData.eID);

				break;

			case PowerKey.eLifedeath:

				// The attack-scaled value is rounded once and given to every living hero as
				// eCorpsebomb. Monsters get eUndead from arrBuffValue[0].
				int nAtk = Mathf.RoundToInt(MWUnit.fFixAtk * powerData.fValueAtk);
				for (int i = 0; i < listAllHero.Count; i++)
				{
					if (listAllHero[i] != null && !listAllHero[i].isDead)
					{
						listAllHero[i].AddBuff(BuffKey.eCorpsebomb, nAtk);
					}
				}

				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] != null && !listAllMonster[i].isDead)
					{
						listAllMonster[i].AddBuff(BuffKey.eUndead, powerData.arrBuffValue[0]);
					}
				}
				break;


			case PowerKey.eScream:

				// Only units in listUnitBattleHero are targeted, not all heroes.
				listRange.AddRange(listUnitBattleHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					if (listRange[i] != null && !listRange[i].isDead)
					{
						OnActivePowerToUnit(listRange[i], powerData.eID);
					}
				}
				break;

			case PowerKey.eDarkbolt:

				// Same nearest-unit fallback and early return as the other single-target powers.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, powerData.eID);

				break;

			case PowerKey.eRagebomb:

				listRange.AddRange(listAllHero);

				// Damage is the eRage stack times fValue01, truncated to long. The visible code
				// here does not remove MWUnit's eRage.
				long bombDmg = (long)(MWUnit.GetBuffStack(BuffKey.eRage) * powerData.fValue01);

				for (int i = 0; i < listRange.Count; i++)
				{
					if (listRange[i] != null && !listRange[i].isDead)
					{
						OnActivePowerToUnit(listRange[i], powerData.eID, bombDmg);
					}
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eEmmaRagebombArmor))
				{
					// Armor is computed from the same eRage stack times the rebirth value.
					long armor = (long)(MWUnit.GetBuffStack(BuffKey.eRage) * GC.GetMWRebirthValue(MWRebirthKey.eEmmaRagebombArmor));

					MWUnit.AddBuff(BuffKey.eArmor, armor);
				}

				if (GC.CheckRelic(RelicKey.eRagebombRemainRage))
				{
					for (int i = 0; i < listAllMonster.Count; i++)
					{
						// Every entry in listAllMonster gets eUnforgiving with the relic value.
						listAllMonster[i].AddBuff(BuffKey.eUnforgiving, GC.GetRelicValue01ToInt(RelicKey.eRagebombRemainRage));
					}
				}

				break;

			case PowerKey.eShout:

				// Shout targets listUnitBattleMonster, and with the rebirth it also gives eStiff
				// to listUnitBattleHero.
				listRange.AddRange(listUnitBattleMonster);

				for (int i = 0; i < listRange.Count; i++)
				{
					if (listRange[i] != null && !listRange[i].isDead)
					{
						OnActivePowerToUnit(listRange[i], powerData.eID);
					}
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eEmmaSplitDmg2))
				{
					int nStiff = GC.GetMWRebirthValueToInt(MWRebirthKey.eEmmaSplitDmg2);

					listRange.Clear();

					listRange.AddRange(listUnitBattleHero);

					for (int i = 0; i < listRange.Count; i++)
					{
						if (listRange[i] != null && !listRange[i].isDead)
						{
							listRange[i].AddBuff(BuffKey.eStiff, nStiff);
						}
					}
				}

				break;

			case PowerKey.eSplit:

				// Same nearest-unit fallback and early return as the other single-target powers.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, powerData.eID);
				// Rage gain is attack times fValueAtk, and each owned relic multiplies it. For
				// example, 20 × 1.5 × 1.2 gives 36 when both relics apply to a vulnerable target.
				float fRageAdd = MWUnit.fFixAtk * powerData.fValueAtk;

				if (GC.CheckRelic(RelicKey.eSplitAddRage))
				{
					fRageAdd *= (1 + GC.GetRelicValue01(RelicKey.eSplitAddRage));
				}

				// The vulnerability check runs after the hit, so it reads the target's eVulnerable
				// state after OnActivePowerToUnit.
				if (GC.CheckRelic(RelicKey.eSplitVulAddRage) && unit.CheckBuff(BuffKey.eVulnerable))
				{
					fRageAdd *= (1 + GC.GetRelicValue01(RelicKey.eSplitVulAddRage));
				}

				MWUnit.AddBuff(BuffKey.eRage, (long)Mathf.RoundToInt(fRageAdd));

				if (GC.CheckMWRebirth(MWRebirthKey.eEmmaSplitRage))
				{
					if (listAllMonster.Count > 0)
					{
						// One monster is chosen by a random index and gets fValue01 plus MWUnit
						// level times fValue02, truncated to an int.
						listAllMonster[GC.GetRandom(0, listAllMonster.Count)].AddBuff(BuffKey.eRage, (int)(powerData.fValue01 + MWUnit.nLevel * powerData.fValue02));
					}
				}

				break;


			case PowerKey.eBite:
				// Same nearest-unit fallback and early return as the other single-target powers.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, PowerKey.eBite);

				if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBiteWeak))
				{
					unit.AddBuff(BuffKey.eWeak, GC.GetMWRebirthValueToInt(MWRebirthKey.eElizabethBiteWeak));
				}

				// The eBiteNoHeal relic value is added without a CheckRelic guard. Base vamp is
				// fValue01 + fValue02 × level, rounded, so 3 + 0.5 × 4 gives 5 before the relic
				// value.
				MWUnit.AddBuff(BuffKey.eVamp, Mathf.RoundToInt(powerData.fValue01 + (powerData.fValue02 * MWUnit.nLevel)) + GC.GetRelicValue01ToInt(RelicKey.eBiteNoHeal));

				if (GC.CheckRelic(RelicKey.eBiteVampAffect))
				{
					if (MWUnit.GetBuffStack(BuffKey.eVamp) > 0)
					{
						// A negative damage value is passed to SetDamage, and its size is
						// CalcTakeHeal of the current eVamp stack.
						MWUnit.SetDamage(-MWUnit.CalcTakeHeal(MWUnit.GetBuffStack(BuffKey.eVamp), SkillKey.eNone), false, false);
					}
				}

				// The kill bonus depends on the target being dead after the bite.
				if (unit != null && unit.isDead)
				{
					if (GC.CheckRelic(RelicKey.eBiteKillBonus))
					{
						MWUnit.AddBuff(BuffKey.eAttack, GC.GetRelicValue01ToInt(RelicKey.eBiteKillBonus));
					}
				}

				break;


			case PowerKey.eWhip:

				// Same nearest-unit fallback and early return as the other single-target powers.
				if (unit == null)
				{
					unit = unitCloseMW;
				}

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				OnActivePowerToUnit(unit, powerData.eID);

				if (GC.CheckRelic(RelicKey.eWhipKillReturnMana))
				{
					// The hate grant depends on the target having eObey after the whip.
					if (unit.CheckBuff(BuffKey.eObey))
					{
						MWUnit.AddBuff(BuffKey.eHate, GC.GetRelicValue01ToInt(RelicKey.eWhipKillReturnMana));
					}
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eLilithWhipTwo))
				{
					listRange.Clear();

					listRange.AddRange(listAllHero);

					// The first target is removed, so the second whip goes to a different hero
					// chosen at random.
					listRange.Remove(unit);

					if (listRange.Count > 0)
					{
						unit = listRange[GC.GetRandom(0, listRange.Count)];
						if (!unit.isDead)
						{
							OnActivePowerToUnit(unit, powerData.eID);
						}
					}
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eLilithWhipHaste) && listAllMonster.Count > 0)
				{
					// This reuses the unit variable for a random monster, which gets eHaste equal
					// to the rounded rebirth value.
					unit = listAllMonster[GC.GetRandom(0, listAllMonster.Count)];
					unit.AddBuff(BuffKey.eHaste, Mathf.RoundToInt(GC.GetMWRebirthValue(MWRebirthKey.eLilithWhipHaste)));
				}
				break;

			case PowerKey.eCharm:

				listRange.AddRange(listUnitBattleHero);

				// The relic check is read once before the loop; each target then gets 1 eCorrupt
				// when the relic is owned.
				bool obeyCostReduce = GC.CheckRelic(RelicKey.eObeyCostReduce);

				for (int i = 0; i < listRange.Count; i++)
				{
					OnActivePowerToUnit(listRange[i], eID);

					if (obeyCostReduce)
					{
						listRange[i].AddBuff(BuffKey.eCorrupt, 1);
					}
				}

				break;


			case PowerKey.eBatswarm:

				listRange.AddRange(listUnitBattleHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					OnActivePowerToUnit(listRange[i], PowerKey.eBatswarm);
				}

				// Vamp gain scales with the number of battle heroes. For example, (2 + 0.5 × 4) ×
				// 3 heroes gives 12.
				MWUnit.AddBuff(BuffKey.eVamp, (long)((powerData.fValue01 + (powerData.fValue02 * MWUnit.nLevel)) * listRange.Count));

				break;

			case PowerKey.eLove:

				listRange.AddRange(listAllHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					OnActivePowerToUnit(listRange[i], powerData.eID);
				}

				for (int i = 0; i < listAllMonster.Count; i++)
				{
					if (listAllMonster[i] == null || listAllMonster[i].isDead) { continue; }

					listAllMonster[i].AddBuff(BuffKey.eMirror, powerData.fValue01);
					// Rage is missing HP times fValue02, so 300 max HP, 200 current HP and 0.1
					// give 10.
					listAllMonster[i].AddBuff(BuffKey.eRage, (listAllMonster[i].fFixMaxHP - listAllMonster[i].fCurrentHP) * powerData.fValue02);
				}

				break;


			case PowerKey.eBloodlord:
				// The self-damage is max HP times fValue01. For example, 500 × 0.1 gives 50, which
				// is then dealt to MWUnit and also added as eArmor and eRage.
				float fBloodlordDmg = MWUnit.fFixMaxHP * powerData.fValue01;

				MWUnit.SetDamage(fBloodlordDmg);

				MWUnit.AddBuff(BuffKey.eArmor, (long)Mathf.RoundToInt(fBloodlordDmg));
				MWUnit.AddBuff(BuffKey.eRage, (long)Mathf.RoundToInt(fBloodlordDmg));

				if (GC.CheckMWRebirth(MWRebirthKey.eElizabethBloodlordVamp))
				{
					// With the rebirth, half the damage is added as eVamp, so 50 gives 25.
					MWUnit.AddBuff(BuffKey.eVamp, (long)Mathf.RoundToInt(fBloodlordDmg * 0.5f));
				}

				listRange.AddRange(listAllHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					OnActivePowerToUnit(listRange[i], powerData.eID, fBloodlordDmg);
				}

				if (GC.CheckRelic(RelicKey.eBloodMoonCostReduce))
				{
					for (int i = 0; i < listAllMonster.Count; i++)
					{
						// The MW unit is skipped, so only the other monsters are healed by the
						// same amount.
						if (listAllMonster[i].isMW)
						{
							continue;
						}

						OnUnitHeal(listAllMonster[i], fBloodlordDmg, null, SkillKey.eNone);
					}
				}
				break;

			case PowerKey.eThunderbolt:

				// Any unit passed in is ignored; the target is always the unit nearest MWUnit.
				unit = unitCloseMW;

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				if (unit.nowArea != null && GC.CheckMWRebirth(MWRebirthKey.eIreaShockToNearOnDead))
				{
					// With the rebirth and a known area, every unit in the target's area is hit
					// instead of the target alone.
					listRange.AddRange(GetUnitInArea(unit.nowArea.uAreaUID));

					for (int i = 0; i < listRange.Count; i++)
					{
						OnActivePowerToUnit(listRange[i], eID);
					}
				}
				else
				{
					OnActivePowerToUnit(unit, powerData.eID);
				}

				break;

			case PowerKey.eBlindingFlash:

				listRange.AddRange(listAllHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					OnActivePowerToUnit(listRange[i], powerData.eID);
				}

				break;

			case PowerKey.eElectricCharge:
				listRange.AddRange(listAllHero);
				// Shock is attack times fValueAtk, rounded up.
				int shockVal = Mathf.CeilToInt(MWUnit.fFixAtk * powerData.fValueAtk);

				// 電場釋放，相互轉換Shock Slow, Slow會被吸收於Shock
				bool blindingFlashAddShock = GC.CheckMWRebirth(MWRebirthKey.eIreaBlindingFlashAddShock);

				for (int i = 0; i < listRange.Count; i++)
				{
					// The slow check must come before the ReduceBuff below. A slowed hero gets
					// double shock only while the rebirth is active.
					listRange[i].AddBuff(BuffKey.eShock, (blindingFlashAddShock && listRange[i].CheckBuff(BuffKey.eSlow) ? shockVal * 2 : shockVal));

					// 移除IREA LV4前置
					if (blindingFlashAddShock)
						listRange[i].ReduceBuff(BuffKey.eSlow);

					OnActivePowerToUnit(listRange[i], powerData.eID);
				}

				break;

			case PowerKey.eThunderBranding:

				listRange.AddRange(listAllHero);

				for (int i = 0; i < listRange.Count; i++)
				{
					OnActivePowerToUnit(listRange[i], powerData.eID);
				}
				break;


			case PowerKey.eVenomFang:

				// As with Thunderbolt, any unit passed in is ignored and the nearest unit is used.
				unit = unitCloseMW;

				if (unit == null)
				{
					return;
				}

				if (unit.isDead)
				{
					return;
				}

				List<Unit> listFangHero = new List<Unit>();

				OnActivePowerToUnit(unit, powerData.eID);
				// Each target hit is recorded so that the kill checks below look only at units
				// this cast struck.
				listFangHero.Add(unit);

				if (GC.CheckMWRebirth(MWRebirthKey.eViperVenomFangAddTarget))
				{
					listRange.AddRange(listAllHero);

					// The second fang excludes the first target. Only the units in listFangHero are
					// checked for kills.
					listRange.Remove(unit);

					if (listRange.Count > 0)
					{
						unit = listRange[GC.GetRandom(0, listRange.Count)];

						if (!unit.isDead)
						{
							OnActivePowerToUnit(unit, powerData.eID);

							listRange.Remove(unit);

							listFangHero.Add(unit);
						}
					}
				}

				if (GC.CheckMWRebirth(MWRebirthKey.eViperGainHateOnVenomKill) || GC.CheckRelic(RelicKey.ePoisonSting))
				{
					// nFeather is a chance: each dead target rolls once, and a roll below it gives
					// 1 mana. This runs before the cost is deducted in the tail.
					float nFeather = GC.GetRelicValue01(RelicKey.ePoisonSting);
					float nHate = GC.GetMWRebirthValueToInt(MWRebirthKey.eViperGainHateOnVenomKill);

					for (int i = 0; i < listFangHero.Count; i++)
					{
						if (listFangHero[i].isDead)
						{
							// 洛奇 Hate
							if (GC.CheckMWRebirth(MWRebirthKey.eViperGainHateOnVenomKill))
							{
								MWUnit.AddBuff(BuffKey.eHate, nHate);
							}

							// 羽毛
							if (GC.GetRandom(0.0f, 1.0f) < nFeather)
							{
								GC.fMana += 1;
							}
						}
					}
				}

				break;

			case PowerKey.eInfect:
				for (int i = 0; i < listAllHero.Count; i++)
				{
					if (listAllHero[i] == null || listAllHero[i].isDead)
					{
						continue;
					}

					if (listAllHero[i].CheckBuff(BuffKey.ePoison))
					{
						// Poisoned heroes take their ePoison stack times fValue01 as damage, and
						// the visible code leaves their poison in place.
						OnActivePowerToUnit(listAllHero[i], powerData.eID, listAllHero[i].GetBuffStack(BuffKey.ePoison) * powerData.fValue01);
					}
				}
				break;

			case PowerKey.eSnakeTrap:
				List<Unit> listSnakeTrapRoles = new List<Unit>();

				for (int i = 0; i < listTrap.Count; i++)
				{
					// Units next to different traps can be added more than once here.
					listRange.AddRange(GetAdjacentUnit(listTrap[i].scArea.uAreaUID));
				}

				for (int i = 0; i < listRange.Count; i++)
				{
					// listSnakeTrapRoles keeps each unit to a single hit even when it is next to
					// several traps.
					if (listSnakeTrapRoles.Contains(listRange[i]))
					{
						continue;
					}
					OnActivePowerToUnit(listRange[i], powerData.eID);
					listSnakeTrapRoles.Add(listRange[i]);
				}
				break;

			case PowerKey.eGaze:

				List<Unit> GazeHero = new List<Unit>();

				for (int i = 0; i < listAllHero.Count; i++)
				{
					if (listAllHero[i] == null || listAllHero[i].isDead)
					{
						continue;
					}
					if (listAllHero[i].CheckBuff(BuffKey.ePoison))
					{
						GazeHero.Add(listAllHero[i]);
					}
				}

				for (int i = 0; i < GazeHero.Count; i++)
				{

					// 5 Gaze 目標中毒轉換為傷害
					float nDmgGaze = GazeHero[i].GetBuffStack(BuffKey.ePoison) * powerData.fValue01;

					if (GazeHero[i].nowArea == null)
					{
						continue;
					}

					listRange.Clear();

					// Units adjacent to the poisoned hero's area take the damage, with no null or
					// death check on them.
					listRange.AddRange(GetAdjacentUnit(GazeHero[i].nowArea.uAreaUID));

					for (int j = 0; j < listRange.Count; j++)
					{
						OnActivePowerToUnit(listRange[j], powerData.eID, nDmgGaze);
					}

					GazeHero[i].RemoveBuffByType(BuffKey.ePoison);
				}

				break;
		}

		#endregion

		if (!string.IsNullOrEmpty(powerData.strSound))
		{
			UIMgr.PlaySoundOneShot(powerData.strSound);
		}

		// The tail runs only for casts that did not return early inside the switch.
		MWUnit.SetAttackMotion();

		// The cost is read again here and subtracted as a whole number. With
		// GC.bMWGainHatePerManaConsume, MWUnit also gains that many eHate.
		int costvalue = GC.GetPowerCost(powerData.eID);
		GC.fMana -= costvalue;

		if (GC.bMWGainHatePerManaConsume)
		{
			MWUnit.AddBuff(BuffKey.eHate, costvalue);
		}

		if (GC.CheckGoddess(GoddessType.eGoddessPowerCostHP))
		{
			// HP cost scales with current HP and the mana cost, so 100 HP × 0.02 × 3 gives 6
			// damage.
			MWUnit.SetDamage(MWUnit.fCurrentHP * GC.GetGoddessValue01(GoddessType.eGoddessPowerCostHP) * costvalue, false);
		}

		// This second self-damage runs only if MWUnit is still alive after the goddess cost, and
		// it always deals at least 1.
		if (MWUnit.fCurrentHP > 0 && GC.GetHeroUpgradeCount(HeroUpgradeKey.eHUReduceMWHP) > 0)
		{
			MWUnit.SetDamage(Mathf.Max(1, MWUnit.fCurrentHP * GC.fMWTakeDmgOnPower));
		}

		// Only the first entry in listPower with a matching eID is highlighted.
		for (int i = 0; i < listPower.Count; i++)
		{
			if (listPower[i].eID == eID)
			{
				listPower[i].SetHighlight(true);
				break;
			}
		}
	}
}
