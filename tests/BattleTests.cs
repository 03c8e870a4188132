using System.Linq;
using CC;
using UnityEngine;
using Xunit;

public class BattleTests
{
	public BattleTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
	}

	// The battle card's way in: the scene reloads on the battle screen.
	static pageDefence StartBattle()
	{
		Scenes.Defence(UIActionType.eActionCardTree).LoadActionBattle(TaskKey.eGeneralBattle, true);
		Engine.Run(3f);
		return pageDefence.obj;
	}

	static void RunUntil(System.Func<bool> until)
	{
		for (int i = 0; i < 300 && !until(); i++)
			Engine.Run(1f);
	}

	[Fact]
	public void ABattleWonEndsInItsResultAndTheNextDay()
	{
		var page = StartBattle();
		Assert.NotEmpty(page.listAllHero);
		RunUntil(() => GC.eDungeonUIType == UIActionType.eBattleResult);

		Assert.Equal(UIActionType.eBattleResult, GC.eDungeonUIType);
		Assert.NotEmpty(page.listKill);
		Assert.Empty(page.listAllHero);
		long nGold = GC.nGold;
		page.listBattleRewardItem.First(item => item.gameObject.activeSelf && GC.listBattleReward.Contains(ItemType.eGold)).OnClick();
		Assert.True(GC.nGold > nGold);

		// A reward left asks first; Yes gives it up.
		page.NextDay();
		((MsgBox)UIMgr.focused).OnClickYes();
		Engine.Run(4f);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}

	/// <summary>The battle reward's cards, dealt again with another seed until one of them gives what is asked; that one is picked.</summary>
	static ScrollItemCard RewardCard(pageDefence page, ItemType eType)
	{
		for (int nSeed = 0; nSeed < 50; nSeed++)
		{
			if (GC.eDungeonUIType != UIActionType.eCardSelector || nSeed > 0)
			{
				GC.SetRandomSeed(RandomKey.eBattleReward, nSeed);
				page.InitSelector(CardCmd.eBattleReward, 3);
			}
			foreach (var card in page.listCardSelectItem.Select(go => go.GetComponent<ScrollItemCard>()))
			{
				card.OnClick();
				if (page.eSeleType == eType && card.isClick)
					return card;
			}
		}
		return null;
	}

	[Fact]
	public void ABattlesRewardCardsAreTakenByWhatTheyGive()
	{
		// A prison, so that the heroes met can be offered as prisoners.
		var page = Scenes.Defence(UIActionType.eActionCardTree);
		GC.listDungeonSetData.Add(GC.GetNewPlayerRoom(RoomKey.ePrison));
		page.SettingUI(UIActionType.eDungeonSet);
		page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eNone).OnClick();
		page.OnDungeonRoomSet();
		page = StartBattle();
		RunUntil(() => GC.eDungeonUIType == UIActionType.eBattleResult);
		page.listBattleRewardItem.First(item => item.gameObject.activeSelf && item.GetComponent<UnityEngine.UI.Text>().text == "eBattleReward").OnClick();
		Engine.Step();
		Assert.Equal(UIActionType.eCardSelector, GC.eDungeonUIType);

		// A room is built where it can go, and a click where it can't changes nothing.
		RewardCard(page, ItemType.eRoom);
		var dataRoom = (PlayerAreaData)page.objSeleItem;
		page.OnSelectCard();
		Assert.Equal(UIActionType.eDungeonSet, GC.eDungeonUIType);
		page.dictArea[GC.current.uDLRoom].OnClick();
		Assert.False(page.btnDungeonChn.gameObject.activeSelf);
		var empty = page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eNone);
		empty.OnClick();
		page.OnDungeonRoomSet();
		Assert.Equal(dataRoom.eRoomID, GC.GetPlayerAreaData(empty.uAreaUID).eRoomID);

		// An egg opens the monster pick, and the new monster goes to the placing screen.
		int nMonsters = GC.current.dictMonster.Count;
		RewardCard(page, ItemType.eEgg);
		page.OnSelectCard();
		page.listCardSelectItem[0].GetComponent<ScrollItemCard>().OnClick();
		page.OnSelectCard();
		Assert.Equal(nMonsters + 1, GC.current.dictMonster.Count);
		// After the battle, the placing screen fills the battle room again once its monsters are taken out.
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
		page.PlayerMonsterReBatch(true);
		page.AutoMonsterBatch();
		var battle = page.dictArea.Values.First(area => GC.GetPlayerAreaData(area.uAreaUID).eRoomID == RoomKey.eBattle);
		Assert.Equal(battle.scRoom.nMaxBatchMonster, GC.GetBatchMonsterByArea(battle.uAreaUID).Count);

		int nPrisoners = GC.GetPlayerPrisonerList(false).Count;
		RewardCard(page, ItemType.eHero);
		page.OnSelectCard();
		Assert.Equal(nPrisoners + 1, GC.GetPlayerPrisonerList(false).Count);

		RewardCard(page, ItemType.eBook);
		var eBook = (BookKey)page.objSeleItem;
		page.OnSelectCard();
		Assert.True(GC.current.dictBook.ContainsKey(eBook));
		Assert.Contains(GC.GetBookName(eBook, true), GetRelic.single.txtDesc.text);

		page.InitSelector(CardCmd.eRareRelic, 3);
		page.listCardSelectItem[0].GetComponent<ScrollItemCard>().OnClick();
		var eRelic = (RelicKey)page.objSeleItem;
		page.OnSelectCard();
		Assert.True(GC.CheckRelic(eRelic));
	}

	[Fact]
	public void TheBattleRewardDealsAnewEachDayAndTheSameAgainOnTheSameDay()
	{
		var page = Scenes.Defence(UIActionType.eActionCardTree);
		string Deal(int nDay)
		{
			GC.nDay = nDay;
			page.SetNight();
			page.InitSelector(CardCmd.eBattleReward, 3);
			return string.Join(",", page.listCardSelectItem.Select(go => go.GetComponent<ScrollItemCard>().btnCard.GetComponent<UnityEngine.UI.Text>().text));
		}
		var listDeal = Enumerable.Range(1, 5).Select(Deal).ToList();
		Assert.True(listDeal.Distinct().Count() > 1, string.Join(" | ", listDeal));
		Assert.Equal(listDeal[2], Deal(3));
	}

	[Fact]
	public void ABattleLostEndsTheRunAndTheTitleStartsANewOne()
	{
		// No monster in the way and the demon lord at 1 HP.
		foreach (var data in GC.GetPlayerMonsterList(false))
			data.uBattleArea = 0;
		GC.current.fMWHP = 1f;
		var page = StartBattle();
		RunUntil(() => page.MWUnit.isDead);

		Assert.True(page.bGameOver);
		Assert.False(GC.current.bActive);
		Engine.Roots().SelectMany(go => go.GetComponentsInChildren<PopupGameOver>()).Single().OnClickTitle();
		Engine.Run(3f);
		Engine.Tap();
		Engine.Run(3f);
		Assert.True(GC.current.bActive);
		Assert.Equal(UIActionType.eStartOption, GC.eDungeonUIType);
	}

	[Fact]
	public void DamageRulesDefenceBlockAreaAndEvasion()
	{
		var page = StartBattle();
		Unit hero = page.listAllHero[0], monster = page.listAllMonster.First(u => !u.isMW);
		monster.fFixAtk = 20f;
		hero.fFixDef = 5f;
		Assert.Equal(15f, page.CalcGiveNTakeDamage(monster, hero, SkillKey.eAttack, false));

		// A Block stack stops one single-target hit, and an area hit goes past it.
		hero.AddBuff(BuffKey.eBlock, 1L, false);
		Assert.Equal(15f, page.CalcGiveNTakeDamage(monster, hero, SkillKey.eAttack, true));
		Assert.Equal(0f, page.CalcGiveNTakeDamage(monster, hero, SkillKey.eAttack, false));
		Assert.False(hero.CheckBuff(BuffKey.eBlock));

		// Rage adds to the attack; an Evade stack makes the hit miss and is spent.
		monster.AddBuff(BuffKey.eRage, 5L, false);
		Assert.Equal(20f, page.CalcGiveNTakeDamage(monster, hero, SkillKey.eAttack, false));
		monster.AddBuff(BuffKey.eEvade, 1L, false);
		float fHP = monster.fCurrentHP;
		hero.nowArea = monster.nowArea;
		monster.nowArea.scRoom.listMonster.RemoveAll(u => u != monster);
		page.OnSkillAttack(hero, SkillKey.eAttack);
		Assert.Equal(fHP, monster.fCurrentHP);
		Assert.False(monster.CheckBuff(BuffKey.eEvade));
	}

	[Fact]
	public void APowerIsCastWithEnoughManaAndRefusedWithout()
	{
		var page = StartBattle();
		Unit hero = page.listAllHero[0];
		page.OnReadyPower(PowerKey.eDarkbolt);

		GC.fMana = 1f;
		page.OnUnitClick(hero);
		Assert.Equal(1f, GC.fMana);
		Assert.Equal(hero.fFixMaxHP, hero.fCurrentHP);

		GC.fMana = 10f;
		page.OnUnitClick(hero);
		Assert.Equal(10f - GC.GetPowerCost(PowerKey.eDarkbolt), GC.fMana);
		Assert.True(hero.fCurrentHP < hero.fFixMaxHP);
	}
}
