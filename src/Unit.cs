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
	public short sUnitID;
	public int nLevel;
	public List<SkillKey> listSkill = new List<SkillKey>();
	public List<BuffKey> listUnitBuff = new List<BuffKey>();
	public SpriteRenderer srChildSprite;
	[HideInInspector] public Area nowArea;
	[HideInInspector] public Unit lastDealTarget;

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
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void GetStat()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void RefreshStat()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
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
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(BuffKey eKey, float fStack)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(SkillKey eKey, Unit caster)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(BookKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(PowerKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(Dictionary<BuffKey, long> dictStack)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddReplaceBuff(BuffKey eFrom, BuffKey eTo)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddImmune(BuffKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public bool CheckBuff(BuffKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public long GetBuffStack(BuffKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void ReduceBuff(BuffKey eKey, long nStack = 1, bool bShow = false)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void RemoveBuffByType(BuffKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void RemoveRandomDebuff()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void RemoveBuffAll()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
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
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float GetSkillValue02(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public int GetSkillValue01ToInt(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public int GetSkillValue02ToInt(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public float GetSkillValueAtk(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public int GetSkillCharge(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void UseSkillCharge(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddSkillCharge(SkillKey eKey)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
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
