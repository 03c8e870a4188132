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
