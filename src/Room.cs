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
	public int nMonsterCntInRoom;
	public bool isPossibleBatch;
	[HideInInspector] public Area scArea;
	[HideInInspector] public List<Unit> listMonster = new List<Unit>();
	[HideInInspector] public List<Unit> listHero = new List<Unit>();

	// How many of the areas next to this one hold a room.
	int nAdjacentRoomCount;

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
		nMonsterCntInRoom = 0;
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
		nMonsterCntInRoom++;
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
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(SkillKey eKey, float fValue)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void AddBuff(BuffKey eKey, long nStack)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void OnUnitDeadInRoom(Unit unit)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void OnUnitBattleLeave(Unit unit)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void RefreshFightPosForMonster()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}
}
