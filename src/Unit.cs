using System;
using System.Collections;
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

	// The buffs that act once a second, the time to the next tick, to the next action, and how long it stays stiff.
	static readonly BuffKey[] arrTickBuff = { BuffKey.eRegen, BuffKey.eVamp, BuffKey.ePoison, BuffKey.eCorpsebomb };
	float fTickTimer;
	float fAttackTimer;
	float fStiffTime;
	// Actions a second.
	float fAttackSpeed = 1f;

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
		fTickTimer = fAttackTimer = fStiffTime = 0f;
		// A hero joins the battle's lists itself; the rooms add the monsters they create.
		if (isHero)
		{
			pageDefence.obj.listAllUnit.Add(this);
			pageDefence.obj.listAllHero.Add(this);
		}
	}

	public void GetStat()
	{
		// A hero's stats are the night's hero stats scaled by its kind: base 100 HP and 10 attack are the night's values.
		if (isHero)
		{
			UnitData dataUnit = BData.GetUnit(sUnitID);
			fFixMaxHP = GC.fHeroHealth * dataUnit.fHPBase / 100f;
			fFixAtk = GC.fHeroAttack * dataUnit.fATKBase / 10f;
			fFixDef = dataUnit.fDEFBase;
			fAttackSpeed = GC.fHeroSpeed;
			return;
		}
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

	/// <summary>
	/// The battle's clock for this unit: buff ticks once a second, charged skills when full, and an
	/// action each 1/fAttackSpeed seconds while an enemy stands in its room.
	/// </summary>
	protected virtual void Update()
	{
		if (!isFighting)
			return;
		fTickTimer += Time.deltaTime;
		if (fTickTimer >= 1f)
		{
			fTickTimer -= 1f;
			foreach (BuffKey eBuff in arrTickBuff)
				if (!isDead && CheckBuff(eBuff))
					pageDefence.obj.OnBuffActive(this, eBuff);
		}
		foreach (SkillKey eSkill in listSkill.ToArray())
		{
			int nCharge = BData.GetSkill(eSkill).nCharge;
			if (!isDead && nCharge > 0 && GetSkillCharge(eSkill) >= nCharge)
				pageDefence.obj.OnActiveSkill(this, eSkill);
		}
		if (fStiffTime > 0f)
		{
			fStiffTime -= Time.deltaTime;
			return;
		}
		isBattle = !isDead && !isMoving && HasEnemy();
		if (!isBattle)
			return;
		fAttackTimer += Time.deltaTime * fAttackSpeed;
		if (fAttackTimer >= 1f)
		{
			fAttackTimer = 0f;
			pageDefence.obj.OnUnitAction(this, SkillKey.eAttack);
		}
	}

	// The night battle runs while its screen is up, heroes are left and the demon lord lives.
	protected bool isFighting
	{
		get
		{
			pageDefence page = pageDefence.obj;
			return !isDead && page != null && GC.eDungeonUIType == UIActionType.eBattle && page.goUIBattle.activeSelf
				&& !page.bClearHero && page.MWUnit != null && !page.MWUnit.isDead;
		}
	}

	// A living enemy in the unit's room.
	protected bool HasEnemy()
	{
		if (nowArea == null || nowArea.scRoom == null)
			return false;
		return (isHero ? nowArea.scRoom.listMonster : nowArea.scRoom.listHero).Exists(u => !u.isDead);
	}

	/// <summary>
	/// eNone stops the unit where it is (the demon lord has fallen); eDead is the dead unit's state.
	/// </summary>
	public void SetState(State eNextState, Unit target)
	{
		eState = eNextState;
		isBattle = false;
		isMoving = false;
	}

	public void SetAttackMotion(bool bAttack = true)
	{
		UnitData data = BData.GetUnit(sUnitID);
		if (srChildSprite != null)
			srChildSprite.sprite = bAttack ? data.imgAtk : data.imgIdle;
	}

	public void SetExecuted()
	{
		SetDamage(fCurrentHP, true);
	}

	public void SetStiffTime(float fTime)
	{
		fStiffTime = Mathf.Max(fStiffTime, fTime);
	}

	// The unit can be clicked: a readied power is cast at it.
	public void OnClick()
	{
		pageDefence.obj.OnUnitClick(this);
	}

	// The demon lord's beyond animation plays once.
	public void PlayBeyondAnimation()
	{
		isBeyondAniPlay = false;
	}

	public void AddBuff(BuffKey eKey, long nStack, bool bShow = true)
	{
		if (listImmune.Contains(eKey) || nStack <= 0)
			return;
		// The night's goddess turns some buffs of each side into others.
		if (pageDefence.obj != null)
		{
			Dictionary<BuffKey, BuffKey> dictSide = isHero ? pageDefence.obj.dictReplaceHeroBuff : pageDefence.obj.dictReplaceMonsterBuff;
			if (dictSide.ContainsKey(eKey))
				eKey = dictSide[eKey];
		}
		if (dictReplace.ContainsKey(eKey))
			eKey = dictReplace[eKey];
		// An Immune stack stops one debuff.
		if (BData.IsDebuff(eKey) && CheckBuff(BuffKey.eImmune))
		{
			ReduceBuff(BuffKey.eImmune, 1);
			return;
		}
		if (!dictBuff.ContainsKey(eKey))
		{
			dictBuff.Add(eKey, 0);
			listUnitBuff.Add(eKey);
		}
		dictBuff[eKey] += nStack;
		if (bShow && pageDefence.obj != null)
			pageDefence.obj.ShowBuffText(eKey, (int)nStack, (int)dictBuff[eKey], this);
	}

	public void AddBuff(BuffKey eKey, float fStack)
	{
		AddBuff(eKey, (long)Mathf.RoundToInt(fStack));
	}

	public void AddBuff(SkillKey eKey, Unit caster)
	{
		SkillData data = BData.GetSkill(eKey);
		for (int i = 0; i < data.arrBuffKey.Length; i++)
			AddBuff(data.arrBuffKey[i], data.arrBuffValue[i] + data.arrBuffAtkFac[i] * (caster != null ? caster.fFixAtk : 0f));
	}

	// A read book's buff, as strong as the book's value.
	public void AddBuff(BookKey eKey)
	{
		AddBuff(BData.GetBook(eKey).eBuff, GC.GetBookReadValue(eKey));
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
		if (bShow && pageDefence.obj != null)
			pageDefence.obj.ShowBuffText(eKey, -(int)nStack, (int)Math.Max(dictBuff[eKey], 0), this);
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

	/// <summary>
	/// Takes the damage (a negative one heals, up to the maximum): Armor stacks soak it first unless it is true
	/// damage. Returns the HP lost; at 0 HP the unit dies.
	/// </summary>
	public float SetDamage(float fDamage, bool bTrueDamage = false, bool bShow = false)
	{
		if (isDead)
			return 0f;
		long nBlock = 0;
		if (fDamage > 0f && !bTrueDamage && CheckBuff(BuffKey.eArmor))
		{
			nBlock = Math.Min(GetBuffStack(BuffKey.eArmor), (long)Mathf.CeilToInt(fDamage));
			ReduceBuff(BuffKey.eArmor, nBlock);
			fDamage = Mathf.Max(0f, fDamage - nBlock);
		}
		fDamage = fDamage > 0f ? Mathf.Min(fDamage, fCurrentHP) : Mathf.Max(fDamage, fCurrentHP - fFixMaxHP);
		fCurrentHP -= fDamage;
		if (isMW)
		{
			GC.current.fMWHP = fCurrentHP;
			pageDefence.obj.bRefreshTopbar = true;
		}
		if (isHero && fDamage > GC.fHighestDmg)
			GC.fHighestDmg = fDamage;
		pageDefence.obj.ShowBattleText(fDamage, nBlock, 1, this);
		if (fCurrentHP <= 0f)
			Dead();
		return fDamage;
	}

	// The page hears of the death first; a hero leaves the field a moment later, the demon lord's fall ends the run.
	void Dead()
	{
		isDead = true;
		SetState(State.eDead, null);
		if (srChildSprite != null)
			srChildSprite.sprite = BData.GetUnit(sUnitID).imgDie;
		pageDefence.obj.OnUnitDead(this);
		if (isHero)
			StartCoroutine(WaitAndDestroy());
		else if (isMW)
			pageDefence.obj.GameOver();
	}

	IEnumerator WaitAndDestroy()
	{
		yield return new WaitForSeconds(0.5f);
		pageDefence.obj.OnHeroDestroy(this);
	}

	/// <summary>
	/// The unit's attack with its Rage stacks added; Weak takes a quarter off.
	/// </summary>
	public float CalcGiveDamage(SkillKey eKey, Unit target)
	{
		float fDamage = fFixAtk + GetBuffStack(BuffKey.eRage);
		if (CheckBuff(BuffKey.eWeak))
			fDamage *= 0.75f;
		return fDamage;
	}

	/// <summary>
	/// A Block stack stops one single-target hit; an area hit goes past it. Defence takes its value off, down to 1.
	/// </summary>
	public float CalcTakeDamage(float fDamage, SkillKey eKey = SkillKey.eNone, bool bArea = false)
	{
		if (fDamage <= 0f)
			return 0f;
		if (!bArea && CheckBuff(BuffKey.eBlock))
		{
			ReduceBuff(BuffKey.eBlock, 1);
			return 0f;
		}
		return Mathf.Max(1f, fDamage - fFixDef);
	}

	public float CalcGiveHeal(float fHeal, SkillKey eKey)
	{
		return fHeal;
	}

	public float CalcTakeHeal(float fHeal, SkillKey eKey)
	{
		return isDead ? 0f : fHeal;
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
		return CheckSkill(eKey) ? BData.GetSkill(eKey).fAtkFac : 0f;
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
		isBattle = true;
	}

	// Each action wears off one stack of what held it: Stun and Entangle.
	public void OnUnitEndAction()
	{
		ReduceBuff(BuffKey.eStun, 1);
		ReduceBuff(BuffKey.eEntangle, 1);
	}

	// An attack made and a hit dealt charge the skills that charge on dealing.
	public void OnAttack()
	{
		ChargeSkills(SkillType.eDmgNDeal);
	}

	public void OnDealDamage()
	{
		ChargeSkills(SkillType.eDmgNDeal);
	}

	void ChargeSkills(SkillType eType)
	{
		foreach (SkillKey eSkill in listSkill)
		{
			SkillData data = BData.GetSkill(eSkill);
			if (data.eType == eType && data.nCharge > 0)
				AddSkillCharge(eSkill);
		}
	}

	// Half an action sooner.
	public void AddAttackTimer()
	{
		fAttackTimer += 0.5f;
	}

	// A death in the dungeon charges the skills that charge on one.
	public void OnActiveSkillDungeonDead()
	{
		ChargeSkills(SkillType.eDungeonDead);
	}

	public bool CheckEquipment(int nID)
	{
		PlayerMonsterData data = isMW ? GC.current.dataMW : GC.GetPlayerMonster(uID);
		return data != null && data.listNewEquipment.Exists(eq => eq.sID == nID);
	}
}
