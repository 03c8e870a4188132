using System;
using System.Collections.Generic;
using CC;
using UnityEngine;

/// <summary>
/// A unit of the night battle: a hero, a monster or the demon lord.
/// </summary>
public class Unit : MonoBehaviour
{
	public enum State
	{
		eNone,
		eDead,
	}

	public State eState;
	public bool isDead;
	public bool isHero;
	public bool isMW;
	// The monsters' side without the demon lord.
	public bool isMonster;
	public bool isBoss;
	public bool isNoMiss;
	public bool isTrueDamage;
	public bool isBattle;
	public bool isMoving;
	public bool isBeyondAniPlay;
	public float fCurrentHP;
	public float fFixMaxHP;
	public float fFixAtk;
	public float fExecuteChance;
	public float fFixDef;
	public long uID;
	public byte byGrade;
	public short sUnitID;
	public int nLevel;
	public List<SkillKey> listSkill = new List<SkillKey>();
	public List<BuffKey> listUnitBuff = new List<BuffKey>();
	public SpriteRenderer srChildSprite;
	[HideInInspector] public Area nowArea;
	[HideInInspector] public Unit lastDealTarget;

	// The buffs' stacks, the buffs it is immune to and the buffs that turn into others on it.
	readonly Dictionary<BuffKey, long> dictBuff = new Dictionary<BuffKey, long>();
	readonly List<BuffKey> listImmune = new List<BuffKey>();
	readonly Dictionary<BuffKey, BuffKey> dictReplace = new Dictionary<BuffKey, BuffKey>();
	readonly Dictionary<SkillKey, int> dictSkillCharge = new Dictionary<SkillKey, int>();

	// What the unit's skills and equipment add; 0 or false is none.
	public int nAttackRepeatBonus;
	public int nAttackTargetBonus;
	public int nTargetPlusOnAttack;
	public int nStunToAttacker;
	public int nStiffToAttacker;
	public int nEntagleToAttacker;
	public int nGainHasteOnDealBurn;
	public int nTargetCurseOnDeal;
	public int nAttackStiffAmount;
	public int nTargetRdcImmuneOnDeal;
	public int nTargetRdcUndeadOnDeal;
	public int nTargetRdcBlindOnDeal;
	public int nTargetCorruptOnDealDaze;
	public int nTargetCorruptFromBlockAndFocus;
	public int nImmuneOnDamaged;
	public int nTrapevadeToAllOnTrapKilled;
	public int nEvadeToAllOnKilled;
	public int nHateOnKill;
	public float fBonusDmgGunner;
	public float fBonusDmgFallenGunner;
	public float fCurrentLifeToPoison;
	public float fTargetConfuseChanceOnDeal;
	public float fBurnVatkToAttacker;
	public float fAttackStiffChance;
	public float fTargetCharmChanceOnDeal;
	public float fBSPCChangeToRageRate;
	public float fHitDmgToRage;
	public float fHitDmgToArmor;
	public float fBurnToDmgArea;
	public float fPoisonToDmgArea;
	public bool bEliteHeavyGunner;
	public bool bBlaster;
	public bool bFallenBlaster;
	public bool bFallenHeavyGunner;
	public bool bFallenEliteHeavyGunner;
	public bool bIgnoreAreaTarget;
	public bool bRemoveArmorOnDeal;
	public bool bFiregolem;
	public bool bEqDarkSeeker;
	public bool bFallenGemMage;
	public bool bObeyOnAttackBetray;
	public bool bFallenEliteGuard;
	public bool bFallenEliteVillager;
	public bool bFallenElitePaladin;
	public bool bFallenBlackknight;
	public bool bFallenBiologist;
	public bool bFallenEskimo;
	public bool bFallenDancer;
	public bool bAlchemist;
	public bool bEliteAlchemist;
	public bool bEqDeathGrip;

	public float fHpRate
	{
		get { return fCurrentHP / fFixMaxHP; }
	}

	public bool CheckSkill(SkillKey eKey)
	{
		return listSkill.Contains(eKey);
	}

	public void SetUnit(short sID, int nLevel, byte byGrade, List<SkillKey> listSkill, long uID, bool bMW, bool bBoss, UnitSkinKey eSkin)
	{
		UnitData data = BData.GetUnit(sID);
		sUnitID = sID;
		this.nLevel = nLevel;
		this.byGrade = byGrade;
		this.listSkill = new List<SkillKey>(listSkill ?? data.listStartSkill);
		this.uID = uID;
		isMW = bMW;
		isBoss = bBoss;
		isHero = data.isHero;
		isMonster = !isHero && !bMW;
		isDead = false;
		eState = State.eNone;
		RemoveBuffAll();
		dictSkillCharge.Clear();
		GetStat();
		fCurrentHP = isMW ? GC.current.fMWHP : fFixMaxHP;
	}

	public void GetStat()
	{
		PlayerMonsterData data = isMW ? GC.current.dataMW : GC.GetPlayerMonster(uID);
		BattleStat stat = data != null
			? GC.GetBaseStat(data, data.bUpgrade, data.nUpgrade, isMW)
			: GC.CalcBaseStat(sUnitID, false, 0, false, false, nLevel, byGrade, listSkill, new Dictionary<LevelUpKey, int>(), new List<PlayerEquipmentData>(), 0);
		fFixMaxHP = stat.fCalcHP;
		fFixAtk = stat.fCalcAtk;
		fFixDef = stat.fCalcDef;
	}

	public void RefreshStat()
	{
		GetStat();
		fCurrentHP = isMW ? Mathf.Min(GC.current.fMWHP, fFixMaxHP) : Mathf.Min(fCurrentHP, fFixMaxHP);
	}

	public void SetState(State eNextState, Unit target)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void SetAttackMotion(bool bAttack = true)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void SetExecuted()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void SetStiffTime(float fTime)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void PlayBeyondAnimation()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(BuffKey eKey, long nStack, bool bShow = true)
	{
		if (listImmune.Contains(eKey) || nStack <= 0)
			return;
		if (dictReplace.ContainsKey(eKey))
			eKey = dictReplace[eKey];
		if (!dictBuff.ContainsKey(eKey))
		{
			dictBuff.Add(eKey, 0);
			listUnitBuff.Add(eKey);
		}
		dictBuff[eKey] += nStack;
	}

	public void AddBuff(BuffKey eKey, float fStack)
	{
		AddBuff(eKey, (long)Mathf.RoundToInt(fStack));
	}

	public void AddBuff(SkillKey eKey, Unit caster)
	{
		SkillData data = BData.GetSkill(eKey);
		for (int i = 0; i < data.arrBuffKey.Length; i++)
			AddBuff(data.arrBuffKey[i], data.arrBuffValue[i]);
	}

	public void AddBuff(BookKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(PowerKey eKey)
	{
		PowerData data = BData.GetPower(eKey);
		for (int i = 0; i < data.arrBuffKey.Length; i++)
			AddBuff(data.arrBuffKey[i], data.arrBuffValue[i]);
	}

	public void AddBuff(Dictionary<BuffKey, long> dictStack)
	{
		foreach (KeyValuePair<BuffKey, long> kv in dictStack)
			AddBuff(kv.Key, kv.Value);
	}

	public void AddReplaceBuff(BuffKey eFrom, BuffKey eTo)
	{
		dictReplace[eFrom] = eTo;
	}

	public void AddImmune(BuffKey eKey)
	{
		if (!listImmune.Contains(eKey))
			listImmune.Add(eKey);
	}

	public bool CheckBuff(BuffKey eKey)
	{
		return GetBuffStack(eKey) > 0;
	}

	public long GetBuffStack(BuffKey eKey)
	{
		long nStack;
		return dictBuff.TryGetValue(eKey, out nStack) ? nStack : 0;
	}

	public void ReduceBuff(BuffKey eKey, long nStack = 1, bool bShow = false)
	{
		if (!dictBuff.ContainsKey(eKey))
			return;
		dictBuff[eKey] -= nStack;
		if (dictBuff[eKey] <= 0)
			RemoveBuffByType(eKey);
	}

	public void RemoveBuffByType(BuffKey eKey)
	{
		dictBuff.Remove(eKey);
		listUnitBuff.Remove(eKey);
	}

	public void RemoveRandomDebuff()
	{
		List<BuffKey> listDebuff = listUnitBuff.FindAll(e => BData.IsDebuff(e));
		if (listDebuff.Count > 0)
			RemoveBuffByType(listDebuff[GC.GetRandom(0, listDebuff.Count)]);
	}

	public void RemoveBuffAll()
	{
		dictBuff.Clear();
		listUnitBuff.Clear();
		listImmune.Clear();
		dictReplace.Clear();
	}

	public float SetDamage(float fDamage, bool bTrueDamage = false, bool bShow = false)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float CalcGiveDamage(SkillKey eKey, Unit target)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float CalcTakeDamage(float fDamage, SkillKey eKey = SkillKey.eNone, bool bArea = false)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float CalcGiveHeal(float fHeal, SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float CalcTakeHeal(float fHeal, SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float GetSkillValue01(SkillKey eKey)
	{
		return CheckSkill(eKey) ? BData.GetSkill(eKey).fValue01 : 0f;
	}

	public float GetSkillValue02(SkillKey eKey)
	{
		return CheckSkill(eKey) ? BData.GetSkill(eKey).fValue02 : 0f;
	}

	public int GetSkillValue01ToInt(SkillKey eKey)
	{
		return Mathf.RoundToInt(GetSkillValue01(eKey));
	}

	public int GetSkillValue02ToInt(SkillKey eKey)
	{
		return Mathf.RoundToInt(GetSkillValue02(eKey));
	}

	public float GetSkillValueAtk(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public int GetSkillCharge(SkillKey eKey)
	{
		int nCharge;
		return dictSkillCharge.TryGetValue(eKey, out nCharge) ? nCharge : 0;
	}

	public void UseSkillCharge(SkillKey eKey)
	{
		dictSkillCharge[eKey] = 0;
	}

	public void AddSkillCharge(SkillKey eKey)
	{
		dictSkillCharge[eKey] = GetSkillCharge(eKey) + 1;
	}

	public void OnStartAction()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void OnUnitEndAction()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void OnAttack()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void OnDealDamage()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddAttackTimer()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void OnActiveSkillDungeonDead()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public bool CheckEquipment(int nSlot)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
