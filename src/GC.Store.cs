using System;
using System.Collections.Generic;
using System.Linq;
using CC;

public partial class GC
{
	#region Difficulty and challenges
	// The rule of that level is in force.
	public static bool CheckDifficult(int nLevel)
	{
		return nDifficult >= nLevel;
	}

	public static bool CheckDifficult(DifficultType eType)
	{
		for (int nLevel = 0; nLevel <= nDifficult; nLevel++)
			if (BData.GetDifficultData(nLevel).eType == eType)
				return true;
		return false;
	}

	// The size of the rule of that level, 0 while it is not in force.
	public static float GetDifficultValue(int nLevel)
	{
		return CheckDifficult(nLevel) ? BData.GetDifficultData(nLevel).fValue : 0f;
	}

	public static bool isPlayingChallenge(ChallengeBattleKey eKey)
	{
		return current.eBattleMode == BattleMode.eChallenge && current.eChallengeBatteKey == eKey;
	}

	public static bool CheckChallengeBattleClear(ChallengeBattleKey eKey)
	{
		PlayerChallengeBattle data;
		return current.dictChallenge.TryGetValue(eKey, out data) && data.bClear;
	}

	// What a clear of the challenge gives, as a number.
	public static string GetChallengeReward(ChallengeBattleKey eKey) { return BData.dictChallenge[eKey].nReward.ToString(); }
	#endregion

	#region Rebirth store and shop
	// What the purchases of an item add; 0 when none was bought.
	public static float GetRebirthStoreFactor(ValueKey eKey)
	{
		int nCount = GetRebirthStoreTotalBuyCnt(eKey);
		return nCount == 0 ? 0f : nCount * BData.GetRebirthStore(eKey).fValue;
	}

	public static bool CheckBuyRebirthStoreItem(ValueKey eKey)
	{
		return GetRebirthStoreTotalBuyCnt(eKey) > 0;
	}

	// How often the item was bought, over every pack that holds it.
	public static int GetRebirthStoreTotalBuyCnt(ValueKey eKey)
	{
		int nCount = 0;
		foreach (PlayerRebirthStoreData data in current.dictRebirthStore.Values)
			if (data.dictDetail.ContainsKey(eKey))
				nCount += data.dictDetail[eKey];
		return nCount;
	}

	// Made on first use.
	public static PlayerRebirthStoreData GetPlayerRebirthStoreData(ValueKey eKey)
	{
		if (!current.dictRebirthStore.ContainsKey(eKey))
			current.dictRebirthStore.Add(eKey, new PlayerRebirthStoreData());
		return current.dictRebirthStore[eKey];
	}

	public static bool CheckShopPurchase(ShopID eID)
	{
		return current.dictShop.ContainsKey(eID) && current.dictShop[eID] > 0;
	}

	public static string GetRebirthStoreName(ValueKey eKey)
	{
		return BData.GetStrings(BData.GetRebirthStore(eKey).strName);
	}
	public static long GetStorePrice(ActionStoreKey eKey)
	{
		return BData.dictActionStore[eKey].nPrice;
	}

	/// <summary>
	/// The monsters are sold: they leave the run and their price is paid in gold, which is returned.
	/// </summary>
	public static int MonsterSale(List<long> listUID)
	{
		int nPrice = 0;
		foreach (long uID in listUID)
		{
			nPrice += GetMonsterSalePrice(GetPlayerMonster(uID));
			RemovePlayerMonster(uID, false);
		}
		nGold += nPrice;
		return nPrice;
	}

	// The equipment of each monster is sold, as MonsterSale.
	public static int EquipmentSale(List<PlayerMonsterData> list)
	{
		int nPrice = 0;
		foreach (PlayerMonsterData data in list)
		{
			nPrice += GetEquipmentSalePrice(data.listNewEquipment[0]);
			data.listNewEquipment.RemoveAt(0);
		}
		nGold += nPrice;
		return nPrice;
	}

	// A higher grade and level sell for more.
	public static int GetMonsterSalePrice(PlayerMonsterData data)
	{
		return 20 * (data.byGrade + 1) + 5 * data.nLevel;
	}

	public static int GetEquipmentSalePrice(PlayerEquipmentData data)
	{
		return 15 * BData.GetEquipment(data.sID).byGrade;
	}
	#endregion
}
