using System;
using System.Collections.Generic;
using System.Linq;
using CC;

public partial class GC
{
	public static Dictionary<short, int> dictHaveUnitNoTorturing = new Dictionary<short, int>();
	// The demon lord's traits that are active; RefreshMWRebirth fills it.
	public static List<MWRebirthKey> listMWRebirth = new List<MWRebirthKey>();

	/// <summary>
	/// A new monster that is not owned yet. A grade or level below 0 and a null skill list take the
	/// unit's own; an exp below 0 is none. With bAutoLevel, the exp is spent on levels at once.
	/// </summary>
	public static PlayerMonsterData GetNewPlayerMonsterData(short sID, long uBattleArea = 0, int nGrade = -1, List<SkillKey> listSkill = null, long nExp = -1, bool bAutoLevel = true, int nLevel = -1, int nUpgrade = 0)
	{
		UnitData dataUnit = BData.GetUnit(sID);
		PlayerMonsterData data = new PlayerMonsterData();
		data.sID = sID;
		data.uBattleArea = uBattleArea;
		data.byGrade = nGrade < 0 ? dataUnit.byGrade : (byte)nGrade;
		data.listSkill = listSkill == null ? new List<SkillKey>(dataUnit.listStartSkill) : new List<SkillKey>(listSkill);
		data.nNewExp = Math.Max(nExp, 0);
		data.nLevel = Math.Max(nLevel, 0);
		data.nUpgrade = nUpgrade;
		if (bAutoLevel)
			AutoLevelUpMonster(data, true);
		return data;
	}

	/// <summary>
	/// Makes the monster the player's own under a new uID; bShow shows it being acquired.
	/// </summary>
	public static PlayerMonsterData CreateNewPlayerMonster(PlayerMonsterData data, bool bShow = false)
	{
		data.uID = AddLong(ValueKey.eMonsterUID);
		data.nGetDay = nRefDay;
		current.dictMonster.Add(data.uID, data);
		AddItemLog(ItemType.eUnit, data.sID);
		if (bShow)
			pageDefence.obj.ShowAcquireMonster(data);
		return data;
	}

	public static PlayerMonsterData GetPlayerMonster(long uID)
	{
		PlayerMonsterData data;
		return current.dictMonster.TryGetValue(uID, out data) ? data : null;
	}

	/// <summary>
	/// The monsters the player owns, the demon lord not among them; bFree leaves out those busy torturing.
	/// </summary>
	public static List<PlayerMonsterData> GetPlayerMonsterList(bool bFree = false)
	{
		return current.dictMonster.Values.Where(data => !bFree || !data.isTorture).ToList();
	}

	public static List<PlayerMonsterData> GetBatchMonsterByArea(long uAreaID)
	{
		return current.dictMonster.Values.Where(data => data.uBattleArea == uAreaID).ToList();
	}

	/// <summary>
	/// The monster leaves the player; bFreeTorture also ends the torture it was doing.
	/// </summary>
	public static void RemovePlayerMonster(long uID, bool bFreeTorture = true)
	{
		current.dictMonster.Remove(uID);
		if (bFreeTorture)
			foreach (PlayerTortureData data in current.dictTorture.Values)
				if (data.uTortureMonsterID == uID)
					data.uTortureMonsterID = 0;
	}

	public static void UpgradePlayerMonster(PlayerMonsterData data)
	{
		data.bUpgrade = true;
		data.nUpgrade++;
	}

	public static void AddExpPlayerMonster(PlayerMonsterData data, long nExp)
	{
		data.nNewExp += nExp;
	}

	/// <summary>
	/// Spends the monster's exp on levels while it has enough for the next; true when it went up.
	/// </summary>
	public static bool AutoLevelUpMonster(PlayerMonsterData data, bool bMonster = false)
	{
		bool bLevelUp = false;
		while (data.nNewExp >= CalcNeedExpMonster(data.nLevel, data.byGrade))
		{
			data.nNewExp -= CalcNeedExpMonster(data.nLevel, data.byGrade);
			data.nLevel++;
			bLevelUp = true;
		}
		return bLevelUp;
	}

	// The exp a level takes grows with the level and the grade.
	public static long CalcNeedExpMonster(int nLevel, byte byGrade)
	{
		return 100L * (nLevel + 1) * (byGrade + 2) / 2;
	}

	// Two monsters the player owns.
	public static bool CheckComposeMaterial(List<PlayerMonsterData> list)
	{
		return list.Count == 2 && list[0] != list[1] && list.All(data => GetPlayerMonster(data.uID) != null);
	}

	/// <summary>
	/// A unit's HP, attack and defence: its base grown by level and grade, a fifth more per upgrade,
	/// then its equipment.
	/// </summary>
	public static BattleStat CalcBaseStat(short sID, bool bUpgrade, int nUpgrade, bool bMW, bool bBonus, int nLevel, byte byGrade, List<SkillKey> listSkill, Dictionary<LevelUpKey, int> dictLevelUp, List<PlayerEquipmentData> listEquip, int nAddLevel)
	{
		UnitData dataUnit = BData.GetUnit(sID);
		float fRate = (1f + 0.1f * (nLevel + nAddLevel)) * (1f + 0.1f * byGrade) * (1f + 0.2f * (bUpgrade ? Math.Max(nUpgrade, 1) : 0));
		BattleStat stat = new BattleStat();
		stat.fCalcHP = dataUnit.fHPBase * fRate;
		stat.fCalcAtk = dataUnit.fATKBase * fRate;
		stat.fCalcDef = dataUnit.fDEFBase * fRate;
		foreach (PlayerEquipmentData dataEquip in listEquip)
		{
			EquipmentData dataEquipment = BData.GetEquipment(dataEquip.sID);
			stat.fCalcHP += dataEquipment.nHP;
			stat.fCalcAtk += dataEquipment.nAttack;
			stat.fCalcDef += dataEquipment.nDefence;
		}
		return stat;
	}

	// The demon lord's lasting bonuses are added to his.
	public static BattleStat GetBaseStat(PlayerMonsterData data, bool bUpgrade, int nUpgrade, bool bMW)
	{
		BattleStat stat = CalcBaseStat(data.sID, bUpgrade, nUpgrade, bMW, false, data.nLevel, data.byGrade, data.listSkill, data.dictLevelUp, data.listNewEquipment, 0);
		if (bMW)
		{
			int nValue;
			stat.fCalcHP += current.dictMWStat.TryGetValue(BuffKey.eHP, out nValue) ? nValue : 0;
			stat.fCalcAtk += current.dictMWStat.TryGetValue(BuffKey.eAttack, out nValue) ? nValue : 0;
			stat.fCalcDef += current.dictMWStat.TryGetValue(BuffKey.eDefence, out nValue) ? nValue : 0;
		}
		return stat;
	}

	// The demon lord's stats; fCalcHP is its full HP.
	public static BattleStat statMW
	{
		get { return GetBaseStat(current.dataMW, current.dataMW.bUpgrade, current.dataMW.nUpgrade, true); }
	}

	public static List<PlayerMonsterData> listSuccMonster
	{
		get { return current.listSuccMonster; }
	}

	public static void ClearSuccMonster()
	{
		current.listSuccMonster.Clear();
	}

	// A negative rate or number hurts the demon lord.
	public static void HealMawangByRate(float fRate)
	{
		current.fMWHP = UnityEngine.Mathf.Clamp(current.fMWHP + statMW.fCalcHP * fRate, 0f, statMW.fCalcHP);
	}

	public static void HealMawangByNumber(int nValue)
	{
		current.fMWHP = UnityEngine.Mathf.Clamp(current.fMWHP + nValue, 0f, statMW.fCalcHP);
	}

	public static PlayerEquipmentData GetNewPlayerEquipmentData(short sID)
	{
		PlayerEquipmentData data = new PlayerEquipmentData();
		data.sID = sID;
		return data;
	}

	// How many of each unit the player owns that are not torturing.
	public static void RefreshHaveUnit()
	{
		dictHaveUnitNoTorturing.Clear();
		foreach (PlayerMonsterData data in GetPlayerMonsterList(true))
			dictHaveUnitNoTorturing[data.sID] = (dictHaveUnitNoTorturing.ContainsKey(data.sID) ? dictHaveUnitNoTorturing[data.sID] : 0) + 1;
	}

	public static void AddUserUnlockUnitForEvent(short sID)
	{
		if (!current.listUnlockUnitForEvent.Contains(sID))
			current.listUnlockUnitForEvent.Add(sID);
		BData.RefreshGameData();
	}

	/// <summary>
	/// The rebirth record of a demon lord, made on first use.
	/// </summary>
	public static PlayerRebirthData GetMWRebirthData(MawangKey eKey)
	{
		if (!current.dictMWRebirth.ContainsKey(eKey))
			current.dictMWRebirth.Add(eKey, new PlayerRebirthData());
		return current.dictMWRebirth[eKey];
	}

	/// <summary>
	/// The monster becomes another unit in place: its level, exp and place stay, its skills are the new unit's.
	/// </summary>
	public static void ChangePlayerMonster(PlayerMonsterData data, short sNewID)
	{
		data.sID = sNewID;
		data.listSkill = new List<SkillKey>(BData.GetUnit(sNewID).listStartSkill);
		AddItemLog(ItemType.eUnit, sNewID);
	}

	// A lasting bonus to the demon lord's HP, attack or defence.
	public static void AddMWStat(BuffKey eKey, int nValue)
	{
		current.dictMWStat[eKey] = (current.dictMWStat.ContainsKey(eKey) ? current.dictMWStat[eKey] : 0) + nValue;
	}

	// The dealer's level-up: the exp of one level, spent at once.
	public static PlayerMonsterData AddMonsterExpFromStore(PlayerMonsterData data)
	{
		data.nNewExp += CalcNeedExpMonster(data.nLevel, data.byGrade);
		AutoLevelUpMonster(data, true);
		return data;
	}


	// The two monsters swap their equipment.
	public static void ChangeEquipmentUnit(PlayerMonsterData dataFrom, PlayerMonsterData dataTo)
	{
		List<PlayerEquipmentData> list = dataFrom.listNewEquipment;
		dataFrom.listNewEquipment = dataTo.listNewEquipment;
		dataTo.listNewEquipment = list;
	}


	/// <summary>
	/// A random piece of equipment, rare (grade 3 and up) or common, other than those excepted while others are left.
	/// </summary>
	public static PlayerEquipmentData CreateNewPlayerEquipment(bool bRare, List<short> listExcept = null)
	{
		List<EquipmentData> list = BData.dictEquipment.Values.Where(data => (data.byGrade >= 3) == bRare).ToList();
		if (listExcept != null && list.Exists(data => !listExcept.Contains(data.sID)))
			list.RemoveAll(data => listExcept.Contains(data.sID));
		PlayerEquipmentData dataNew = new PlayerEquipmentData();
		dataNew.sID = list[GetRandom(0, list.Count)].sID;
		return dataNew;
	}


	// A special monster is made once: refused while the run holds one.
	public static bool CheckSpecialModiMonster(short sID)
	{
		return GetPlayerMonsterList(false).Exists(data => data.sID == sID);
	}

	/// <summary>
	/// The materials make the special monster, for the dealer's price; it goes to the placing screen.
	/// </summary>
	public static void MakeSpecialModiMonster(short sID, List<PlayerMonsterData> listMaterial)
	{
		foreach (PlayerMonsterData data in listMaterial)
			RemovePlayerMonster(data.uID, false);
		PlayerMonsterData dataNew = CreateNewPlayerMonster(GetNewPlayerMonsterData(sID, 0), false);
		nGold -= GetStorePrice(ActionStoreKey.eMonModi);
		AddLog(LogKey.eSpecialModiMonOneGame, 1);
		pageDefence.obj.ShowCombineMonsters(listMaterial, dataNew);
		pageDefence.obj.RefreshBatchMonster();
		pageDefence.obj.SettingUI(UIActionType.eMonsterSet);
	}


	// A skin fits the unit it was made for.
	public static bool IsSkinMatch(UnitSkinKey eSkin, short sID)
	{
		return BData.GetUnitSkinData(eSkin).sUnitID == sID;
	}

	// The exp each rebirth level of the player and of the demon lord takes grows with the level.
	public static long CalcNeedExpUserRebirth(int nLv)
	{
		return 100L * (nLv + 1);
	}
	public static long CalcNeedExpMawangRebirth(int nLv)
	{
		return 100L * (nLv + 1);
	}
	// A beyond stat's bonus for the points put in it.
	public static float GetMWBeyondValue(BeyondTSKey eKey, int nValue)
	{
		return BData.GetBeyondData(eKey).fValue * nValue;
	}

	// The skills a monster can learn: every skill but the plain attack and those the run has banned.
	public static List<SkillKey> listPossibleSkill
	{
		get { return BData.dictSkill.Keys.Where(e => e != SkillKey.eAttack && !current.listBanUnlockSkill.Contains(e)).ToList(); }
	}

	// Each skill changed costs more the more the run has changed already.
	public static int GetChangeUnitSkillPrice(int nCount)
	{
		return nCount * (20 + 10 * GetInt(ValueKey.eChangeUnitSkill));
	}

	#region Prisoners
	public static PlayerPrisonerData GetPlayerPrisoner(long uID)
	{
		PlayerPrisonerData data;
		return current.dictPrisoner.TryGetValue(uID, out data) ? data : null;
	}

	/// <summary>
	/// The prisoners; bFree leaves out those being tortured.
	/// </summary>
	public static List<PlayerPrisonerData> GetPlayerPrisonerList(bool bFree = false)
	{
		return current.dictPrisoner.Values.Where(data => !bFree || !data.isTorture).ToList();
	}

	/// <summary>
	/// A new prisoner with its mental at fMentalPer of its full; bShow shows it being acquired.
	/// </summary>
	public static PlayerPrisonerData CreateNewPlayerPrisoner(short sID, float fMentalPer = 1f, bool bShow = false)
	{
		PlayerPrisonerData data = new PlayerPrisonerData();
		data.sID = sID;
		data.uID = AddLong(ValueKey.eMonsterUID);
		data.nMaxMental = (int)BData.GetUnit(sID).fHPBase;
		data.nMental = (int)(data.nMaxMental * fMentalPer);
		data.nGetDay = nRefDay;
		current.dictPrisoner.Add(data.uID, data);
		AddItemLog(ItemType.ePrisoner, sID);
		return data;
	}

	/// <summary>
	/// The prisoner leaves; bEndTorture also ends its torture.
	/// </summary>
	public static void RemovePlayerPrisoner(long uID, bool bEndTorture = true)
	{
		current.dictPrisoner.Remove(uID);
		if (bEndTorture)
			foreach (long uKey in current.dictTorture.Where(kv => kv.Value.uPrisonerID == uID).Select(kv => kv.Key).ToList())
				current.dictTorture.Remove(uKey);
	}

	// With no prison left, the prisoners go free.
	public static void ResetPrisoner()
	{
		foreach (long uID in current.dictPrisoner.Keys.ToList())
			RemovePlayerPrisoner(uID);
	}
	// The prison rooms' places for prisoners.
	public static int nDungeonPrisoner
	{
		get { return current.dictAreaBlueprint.Values.Where(data => BData.GetRoom(data.eRoomID).bPrison).Sum(data => (int)(BData.GetRoom(data.eRoomID).fValue01 + BData.GetRoom(data.eRoomID).fGrow01 * data.nLevel)); }
	}

	// A torture takes three days, two with a sadistic torturer.
	public static int GetTortureTerm(TortureToolKey eKey, long uMonsterID)
	{
		PlayerMonsterData data = GetPlayerMonster(uMonsterID);
		return data != null && data.listSkill.Contains(SkillKey.eSadism) ? 2 : 3;
	}

	// Whether the tool's effect on that hero is known, and so the damage it will do.
	public static bool GetExperienceTorture(short sID, TortureToolKey eKey)
	{
		return BData.GetTortureEffect(sID, eKey) > 0;
	}

	// The mental damage by the effect, from immune (1) to best (6); a sadist does half again.
	public static float GetTortureDmgValue(TortureToolKey eKey, int nEffect, bool bSadism)
	{
		float[] arrDmg = { 0f, 0f, 5f, 10f, 20f, 30f };
		float fDmg = nEffect >= 1 && nEffect <= arrDmg.Length ? arrDmg[nEffect - 1] : 0f;
		return bSadism ? fDmg * 1.5f : fDmg;
	}

	public static float GetTortureDmgBonus(TortureToolKey eKey)
	{
		return BData.GetTortureToolData(eKey).fDmgBonus;
	}

	/// <summary>
	/// A torture begins: the prisoner takes its damage when it ends, and the tool is busy until then.
	/// </summary>
	public static void StartTorture(PlayerTortureData data)
	{
		PlayerPrisonerData dataPrisoner = GetPlayerPrisoner(data.uPrisonerID);
		PlayerMonsterData dataMonster = GetPlayerMonster(data.uTortureMonsterID);
		float fDmg = GetTortureDmgValue(data.eTortureKey, BData.GetTortureEffect(dataPrisoner.sID, data.eTortureKey), dataMonster.listSkill.Contains(SkillKey.eSadism));
		dataPrisoner.nDmgMental += (int)Math.Round(fDmg * (1f + GetTortureDmgBonus(data.eTortureKey)));
		data.nEndDay = nDay + GetTortureTerm(data.eTortureKey, data.uTortureMonsterID);
		current.dictTorture[data.uPrisonerID] = data;
		current.listUseTortureTool.Add(data.eTortureKey);
	}

	// The tortures whose day has come end: the prisoner's mental falls and the end is shown at the tree.
	public static void RefreshTorture()
	{
		foreach (PlayerTortureData data in current.dictTorture.Values.Where(data => nDay >= data.nEndDay).ToList())
		{
			PlayerPrisonerData dataPrisoner = GetPlayerPrisoner(data.uPrisonerID);
			dataPrisoner.nMental = Math.Max(0, dataPrisoner.nMental - dataPrisoner.nDmgMental);
			dataPrisoner.nDmgMental = 0;
			current.listUseTortureTool.Remove(data.eTortureKey);
			current.dictTorture.Remove(data.uPrisonerID);
			dictCompleteTorture[data.uPrisonerID] = data;
		}
	}

	// The dark dealer's prices in soul, and the soul a sacrifice gives: more for a higher grade.
	public static int GetConsciousnessPrice(short sID)
	{
		return 10 * (BData.GetUnit(sID).byGrade + 1);
	}

	public static int GetDecadencePrice(short sID)
	{
		return 20 * (BData.GetUnit(sID).byGrade + 1);
	}

	public static int GetSacrificePrice(short sID)
	{
		return 15 * (BData.GetUnit(sID).byGrade + 1);
	}
	#endregion
}
