using System;
using System.Collections.Generic;
using System.Linq;
using CC;
using UnityEngine;

/// <summary>
/// The room built on an area: its monsters, the heroes in it and its trap.
/// </summary>
public class Room : MonoBehaviour
{
	public RoomType eType;
	public RoomKey eRoom;
	public float fValue1;
	public int nMaxBatchMonster;
	public int nMonsterCntInRoom { get { return listMonster.Count; } }
	public bool isPossibleBatch;
	[HideInInspector] public Area scArea;
	[HideInInspector] public List<Unit> listMonster = new List<Unit>();
	[HideInInspector] public List<Unit> listHero = new List<Unit>();

	// How many of the areas next to this one hold a room.
	int nAdjacentRoomCount;
	// What monsters' skills have charged the trap with, for its next firing.
	float fTrapDamage;
	readonly Dictionary<BuffKey, long> dictBuff = new Dictionary<BuffKey, long>();

	/// <summary>
	/// Builds the room of that kind on the area; only a fight room that can be visited takes monsters.
	/// </summary>
	public void InitRoom(Area area, RoomKey eKey, bool bVisit)
	{
		RoomData data = BData.GetRoom(eKey);
		PlayerAreaData dataArea = GC.GetPlayerAreaData(area.uAreaUID);
		scArea = area;
		area.scRoom = this;
		eRoom = eKey;
		eType = data.eRoomType;
		fValue1 = GC.GetRoomValue1(eKey, dataArea.nLevel);
		nMaxBatchMonster = data.nBatchMonster;
		isPossibleBatch = bVisit && eType == RoomType.eFight;
		listMonster.Clear();
		listHero.Clear();
		area.srAreaFrame.enabled = false;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Puts a unit for the monster, or the demon lord, into the room and the page's unit lists.
	/// </summary>
	public Unit CreateMonster(PlayerMonsterData data)
	{
		Unit unit = pageDefence.obj.GetMonsterPrefab();
		unit.transform.SetParent(transform, false);
		unit.transform.localPosition = Vector3.zero;
		unit.gameObject.SetActive(true);
		unit.SetUnit(data.sID, data.nLevel, data.byGrade, data.listSkill, data.uID, data == GC.current.dataMW, false, data.eSkinKey);
		unit.nowArea = scArea;
		listMonster.Add(unit);
		pageDefence.obj.listAllUnit.Add(unit);
		pageDefence.obj.listAllMonster.Add(unit);
		return unit;
	}

	public void CalcAdjacentRoomCount()
	{
		nAdjacentRoomCount = GC.dictAdjacentArea[scArea.uAreaUID].Count(uID => GC.GetPlayerAreaData(uID).eRoomID != RoomKey.eNone);
	}

	public void GiveDamageToSide(bool bHero, float fDamage, bool bBook = false)
	{
		foreach (Unit unit in (bHero ? listHero : listMonster).ToArray())
		{
			if (unit.isDead)
				continue;
			unit.SetDamage(unit.CalcTakeDamage(fDamage, SkillKey.eNone, true));
			if (unit.isHero && bBook)
				unit.AddBuff(BookKey.eDeadManCity);
		}
	}

	/// <summary>
	/// A monster's skill charges the trap: the skill's damage on the caster's attack, and its buffs, go with the next firing.
	/// </summary>
	public void AddBuff(SkillKey eKey, float fValue)
	{
		SkillData data = BData.GetSkill(eKey);
		fTrapDamage += data.fDamage + data.fAtkFac * fValue;
		for (int i = 0; i < data.arrBuffKey.Length; i++)
			AddBuff(data.arrBuffKey[i], Mathf.RoundToInt(data.arrBuffValue[i] + data.arrBuffAtkFac[i] * fValue));
	}

	public void AddBuff(BuffKey eKey, long nStack)
	{
		dictBuff[eKey] = (dictBuff.ContainsKey(eKey) ? dictBuff[eKey] : 0) + nStack;
	}

	/// <summary>
	/// A hero reaches the middle of the room: the demon lord's room tells the page, a trap fires at it.
	/// </summary>
	public void OnHeroEnter(Unit hero)
	{
		listHero.Add(hero);
		if (this == pageDefence.obj.MWRoom)
			pageDefence.obj.OnMWRoomEnter(hero, this);
		if (eType != RoomType.eTrap)
			return;
		// A Trapevade stack lets the hero pass one trap.
		if (hero.CheckBuff(BuffKey.eTrapevade))
		{
			hero.ReduceBuff(BuffKey.eTrapevade, 1);
			return;
		}
		RoomData data = BData.GetRoom(eRoom);
		int nLevel = GC.GetPlayerAreaData(scArea.uAreaUID).nLevel;
		hero.SetDamage(hero.CalcTakeDamage(data.fDamage + data.fDamageGrow * nLevel + fTrapDamage, SkillKey.eNone, true));
		for (int i = 0; i < data.arrBuffKey.Length; i++)
			hero.AddBuff(data.arrBuffKey[i], (long)(data.arrBuffValue[i] + data.arrBuffGrow[i] * nLevel));
		hero.AddBuff(dictBuff);
		dictBuff.Clear();
		fTrapDamage = 0f;
		if (hero.isDead)
			pageDefence.obj.OnTrapKillUnit(this, hero);
	}

	public void OnUnitDeadInRoom(Unit unit)
	{
		listHero.Remove(unit);
		listMonster.Remove(unit);
	}

	// A hero leaving the fight walks on; a monster leaves the room.
	public void OnUnitBattleLeave(Unit unit)
	{
		if (unit is Hero hero)
		{
			hero.LeaveRoom();
			return;
		}
		listMonster.Remove(unit);
		unit.nowArea = null;
	}

	// The monsters stand side by side in the room.
	public void RefreshFightPosForMonster()
	{
		for (int i = 0; i < listMonster.Count; i++)
			listMonster[i].transform.localPosition = new Vector3((i - (listMonster.Count - 1) * 0.5f) * 60f, 0f, 0f);
	}
}
