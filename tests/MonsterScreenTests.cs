/*
 * Exercises the monster screens of pageDefence: the list, composing, feeding to the demon lord,
 * equipment, the astrologer's skill change, leveling and hero upgrade. The usual pattern sets
 * eCardSelectCmd or loads a card and calls OnSelectCard to open the pick screen. A shown card is
 * then clicked, and OnSelectCard is called again to confirm. Each test asserts the change in GC's
 * monsters, gold or screen type.
 */
using System.Collections.Generic;
using System.Linq;
using CC;
using UnityEngine;
using Xunit;

public class MonsterScreenTests
{
	readonly pageDefence page;

	public MonsterScreenTests()
	{
		Scenes.Reset();
		Scenes.NewRun();
		page = Scenes.Defence(UIActionType.eActionCardTree);
		// A card of the tree's first row is the day's task.
		GC.SetTaskTreePoint(5, 0);
	}

	static ScrollItemCard Shown(List<ScrollItemCard> list, int i = 0)
	{
		// Returns the i-th active card, and ElementAt throws if fewer than i + 1 are active.
		return list.Where(card => card.gameObject.activeSelf).ElementAt(i);
	}

	[Fact]
	public void TheMonsterListShowsTheRunsMonsters()
	{
		page.OnClickMonsterListMenu();
		// There must be one active card for each monster of the run.
		Assert.Equal(GC.GetPlayerMonsterList(false).Count, page.listMonsterLists.Count(card => card.gameObject.activeSelf));
	}

	[Fact]
	public void ComposingTakesTwoMaterialsAndMakesOne()
	{
		int nMonsters = GC.current.dictMonster.Count;
		page.eCardSelectCmd = CardCmd.eMonCompose;
		// With eMonCompose set, this first OnSelectCard opens the compose pick, and later calls
		// attempt the compose.
		page.OnSelectCard();

		// One material is refused.
		Shown(page.listMonsterComposeTargetLists).OnClick();
		Assert.False(page.goMonsterComposeSelect.activeSelf);
		page.OnSelectCard();
		Assert.Equal(nMonsters, GC.current.dictMonster.Count);

		Shown(page.listMonsterComposeTargetLists).OnClick();
		Assert.True(page.goMonsterComposeSelect.activeSelf);
		// Two materials go in and one monster comes out, so the count drops by exactly one.
		page.OnSelectCard();
		Assert.Equal(nMonsters - 1, GC.current.dictMonster.Count);
		// The engine runs on until the screen has moved to monster placing.
		Engine.Run(4f);
		Assert.Equal(UIActionType.eMonsterSet, GC.eDungeonUIType);
	}

	[Fact]
	public void FeedingAMonsterToTheDemonLord()
	{
		int nMonsters = GC.current.dictMonster.Count;
		page.eCardSelectCmd = CardCmd.eMWCompose;
		page.OnSelectCard();
		Shown(page.listMWComposeMon).OnClick();
		page.OnSelectCard();

		Assert.Equal(nMonsters - 1, GC.current.dictMonster.Count);
		// The assert accepts either a gained level or new exp on the demon lord's data.
		Assert.True(GC.current.dataMW.nLevel > 0 || GC.current.dataMW.nNewExp > 0);
	}

	[Fact]
	public void EquippingAMonsterAndSwappingEquipment()
	{
		var list = GC.GetPlayerMonsterList(false);
		page.eCardSelectCmd = CardCmd.eEquipment;
		// The equipment is set as the selected item before the monster pick opens, so the later
		// confirm hands it to the monster clicked.
		page.SetSelectItem(ItemType.eEquipment, GC.CreateNewPlayerEquipment(false));
		page.OnSelectCard();
		page.listMWComposeMon.First(card => card.gameObject.activeSelf && card.dataPlayerMonster == list[0]).OnClick();
		page.OnSelectCard();
		Assert.Single(list[0].listNewEquipment);

		page.LoadActionCardStore(ActionStoreKey.eEquipChange);
		page.listEquipChangeList.First(card => card.gameObject.activeSelf && card.dataPlayerMonster == list[0]).OnClick();
		page.listEquipChangeList.First(card => card.gameObject.activeSelf && card.dataPlayerMonster == list[1]).OnClick();
		// The first click picks list[0] as the source and the second picks list[1].
		// ChangeUnitEquipment then moves the single piece across.
		page.ChangeUnitEquipment();
		Assert.Empty(list[0].listNewEquipment);
		Assert.Single(list[1].listNewEquipment);
	}

	[Fact]
	public void TheAstrologerChangesASkillForGoldAndNotWithout()
	{
		page.LoadActionCard(TaskKey.eAstrologer);
		Shown(page.listPlayerCardItem, 1).OnClick();
		var data = (PlayerMonsterData)page.objSeleItem;
		page.OnSelectCard();
		Assert.Equal(UIActionType.eUnitSkillChange, GC.eDungeonUIType);

		GC.nGold = 0;
		// With no gold, the change click leaves goSkillCng hidden. OnChangeSkill then changes
		// nothing, and the skills stay only eAttack.
		page.listSkillCngItem[0].OnClickChange();
		Assert.False(page.goSkillCng.activeSelf);
		page.OnChangeSkill();
		Engine.Run(2f);
		Assert.Equal(new[] { SkillKey.eAttack }, data.listSkill);

		GC.nGold = 100;
		page.listSkillCngItem[0].OnClickChange();
		// With 100 gold, the test expects this pair of clicks to leave goSkillCng shown.
		page.listSkillCngItem[0].OnClickChange();
		Assert.True(page.goSkillCng.activeSelf);
		// The price is read before the change, so that the gold can be checked as 100 minus it
		// afterwards.
		int nPrice = GC.GetChangeUnitSkillPrice(1);
		page.OnChangeSkill();
		Engine.Run(2f);
		Assert.Equal(100 - nPrice, GC.nGold);
		Assert.NotEqual(new[] { SkillKey.eAttack }, data.listSkill);
	}

	[Fact]
	public void TheLevelUpListRaisesTheChosenMonster()
	{
		page.InitPlayerCardList(CardCmd.eMonsterLvUpItem);
		var card = Shown(page.listPlayerCardItem);
		int nLevel = card.dataPlayerMonster.nLevel;
		card.OnClick();
		page.OnSelectCard();
		// The card keeps the same monster data, so reading nLevel through it shows the rise by
		// one.
		Assert.Equal(nLevel + 1, card.dataPlayerMonster.nLevel);
	}

	[Fact]
	public void AHeroUpgradeCardIsTakenAndASkipAsksFirst()
	{
		page.LoadActionCard(TaskKey.eHeroUpgrade);
		page.listHeroUpgradeItem.First(item => item.gameObject.activeSelf).OnClick();
		page.OnSaveHeroUpgrade();
		Assert.Single(GC.current.dictHeroUpgrade);

		page.eCardSelectCmd = CardCmd.eMonCompose;
		page.OnSelectCard();
		// Leaving compose with the day's task open asks first through a message box, and Yes goes
		// back to the action tree.
		page.NextSceneFroMonsterCompose();
		((MsgBox)UIMgr.focused).OnClickYes();
		Engine.Run(4f);
		Assert.Equal(UIActionType.eActionCardTree, GC.eDungeonUIType);
	}
}
