using System;
using System.Collections.Generic;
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

	public void InitRoom(Area area, RoomKey eKey, bool bShow)
	{
		throw new NotImplementedException("The title page, a new run, the dungeon screen, save and continue");
	}

	public Unit CreateMonster(PlayerMonsterData data)
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
	}

	public void CalcAdjacentRoomCount()
	{
		throw new NotImplementedException("The night battle, from the first hero to the result or the game over");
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
