using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CC;
using Xunit;

public class DataTests
{
	[Fact]
	public void SaveDataComesBackWholeThroughBinaryFormatter()
	{
		var data = new SaveData();
		data.nDay = 7;
		data.dataMW = new PlayerMonsterData { sID = 301, nLevel = 3 };
		data.dataMW.listSkill.Add(SkillKey.eAttack);
		data.dictMonster.Add(1, new PlayerMonsterData { sID = 101, uID = 1, byGrade = 1, uBattleArea = 2 });
		data.dictAreaBlueprint.Add(2, new PlayerAreaData { uID = 2, eRoomID = RoomKey.eBattle, nGridX = 1 });
		data.dictIntValues[ValueKey.eDifficult] = 3;
		data.dictLongValues[ValueKey.eGold] = 150;
		data.dictFloatValues[ValueKey.eTrapDamage] = 0.5f;
		data.listAttend.Add("2026-12-14");
		data.eTaskTree = new TaskKey[11, 20];
		data.eTaskTree[5, 0] = TaskKey.eGeneralBattle;

		var stream = new MemoryStream();
#pragma warning disable SYSLIB0011
		new BinaryFormatter().Serialize(stream, data);
		stream.Position = 0;
		var back = (SaveData)new BinaryFormatter().Deserialize(stream);
#pragma warning restore SYSLIB0011

		Assert.Equal(7, (int)back.nDay);
		Assert.Equal(301, back.dataMW.sID);
		Assert.Equal(SkillKey.eAttack, back.dataMW.listSkill[0]);
		Assert.Equal(2, back.dictMonster[1].uBattleArea);
		Assert.Equal(RoomKey.eBattle, back.dictAreaBlueprint[2].eRoomID);
		Assert.Equal(3, back.dictIntValues[ValueKey.eDifficult]);
		Assert.Equal(150, back.dictLongValues[ValueKey.eGold]);
		Assert.Equal(0.5f, back.dictFloatValues[ValueKey.eTrapDamage]);
		Assert.Contains("2026-12-14", back.listAttend);
		Assert.Equal(TaskKey.eGeneralBattle, back.eTaskTree[5, 0]);
	}

	[Fact]
	public void TablesHoldTheRowsTheCodeNames()
	{
		foreach (short sID in new short[] { 101, 104, 12, 23, 18, 22, 1, 132, 16, 5, 4, 121, 19, 15, 10023 })
			Assert.True(BData.GetUnit(sID).isMonster || BData.GetUnit(sID).isHero);
		foreach (var eRoom in new[] { RoomKey.eNone, RoomKey.eBattle, RoomKey.eDarkRoad, RoomKey.eProtect, RoomKey.ePrison, RoomKey.eAltar, RoomKey.eWorldTree })
			Assert.Equal(eRoom, BData.GetRoom(eRoom).eRoomKey);
		foreach (var eTask in new[] { TaskKey.eGeneralBattle, TaskKey.eSpecialBattle, TaskKey.eBossBattle, TaskKey.eDungeon, TaskKey.eAstrologer,
			TaskKey.eHeroUpgrade, TaskKey.eDarkDealer, TaskKey.eDealer, TaskKey.eEquipmentDealer, TaskKey.eRoomDealer, TaskKey.eMonsterDealer, TaskKey.eRest })
			Assert.Same(BData.GetAction(eTask), BData.dictAction[eTask]);
		foreach (var eBook in new[] { BookKey.eMWImperial1, BookKey.eDungeonDefence1, BookKey.eSurvivalTraining1 })
			Assert.True(BData.GetMaxBookReadCnt(eBook, 0) > 0);
		foreach (var eMawang in new[] { MawangKey.eMWTest, MawangKey.eMWTest2, MawangKey.eMWTest3, MawangKey.eMWTest4, MawangKey.eMWTest5, MawangKey.eMWTest6, MawangKey.eMWTest7 })
			foreach (var ePower in BData.GetMawang(eMawang).listPower)
				Assert.Equal(ePower, BData.GetPower(ePower).eID);
		foreach (var unit in BData.dictUnit.Values)
			foreach (var eSkill in unit.listStartSkill)
				Assert.Equal(eSkill, BData.GetSkill(eSkill).eID);
		for (int i = 0; i <= 20; i++)
			Assert.Equal(i, new List<DifficultData>(BData.dictDifficult.Values)[i].nLevel);

		Assert.True(BData.GetUnlockRoomByType(RoomType.eShrine).Count >= 3);
		Assert.NotEmpty(BData.GetMonsterByGrade(0, 4));
		Assert.Equal(EventKey.eStartOptionEnd, BData.GetStartOption(EventKey.eStartOptionEnd).eKey);
		Assert.NotNull(BData.GetWorld(WorldKey.eNormal));
		Assert.NotNull(BData.GetRelic(RelicKey.eDragonEgg).sprite);
		Assert.NotNull(BData.GetEgg(1).strName);
		Assert.NotNull(BData.GetHeroUpgradeData(HeroUpgradeKey.eHUReduceMWHP));
		Assert.True(BData.GetRebirthStore(ValueKey.eSavePrisonerPro).nMax > 0);
		foreach (var eShop in new[] { ShopID.eOriBoostPack, ShopID.eTortureFullPack })
			Assert.NotEmpty(BData.GetRebirthStorePackData(System.Enum.Parse<ValueKey>(eShop.ToString())).listDetail);
		Assert.NotEmpty(BData.GetRebirthStorePackByCategory(RebirthStoreCategory.eMaseog));
	}
}
