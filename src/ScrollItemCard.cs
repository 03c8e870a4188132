using System;
using System.Collections.Generic;
using CC;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card of the card lists: a monster, room, prisoner, relic, equipment, book or a plain card.
/// </summary>
public class ScrollItemCard : MonoBehaviour
{
	public Button btnCard;
	public Image imgMonEquipment;
	public Button btnMonEquipment;
	[HideInInspector] public PlayerMonsterData dataPlayerMonster;
	[HideInInspector] public string strTooltip = "";
	[HideInInspector] public string strEquipTooltip = "";
	public bool isClick { get; set; }

	public RectTransform rtTransform
	{
		get { return transform as RectTransform; }
	}

	public void isNew(bool bNew)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void OnClick()
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void OnUnClick()
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitUnitCard(CardCmd eCmd, PlayerMonsterData data, object objBefore = null, bool bCompare = false, int nLvDiff = 0, int nHpDiff = 0, int nAtkDiff = 0, int nDefDiff = 0, float fExp = -1f, float fScale = 1f, PlayerEquipmentData dataNewEquip = null, List<SkillKey> listNewSkill = null)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitRoomCard(CardCmd eCmd, PlayerAreaData data, bool bCompare = false, int nLvGain = 0, float fExp = 0f, float fScale = 1f)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitPrisonerCard(CardCmd eCmd, short sID, long uID = 0, float fScale = 1f, bool isTorture = false)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitEquipmentCard(CardCmd eCmd, PlayerEquipmentData data)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitRelicCard(CardCmd eCmd, RelicKey eKey, bool bNew = false)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitSimpleCard(CardCmd eCmd, string strTitle, string strSub, string strDesc, Sprite img, Vector2 vSize, float fScale = 1f, TortureToolKey eTool = TortureToolKey.eNone)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitBookCard(CardCmd eCmd, BookKey eKey)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitMonComposeCard(CardCmd eCmd)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitUnitCardForDic(UnitData data, float fScale = 1f, bool bPrisoner = false, bool bFallen = false, bool bLock = false)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitRelicCardForDic(RelicKey eKey, bool bLock = false)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitRoomCardForDic(RoomKey eKey, float fScale = 1f)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void InitEquipmentCardForDic(EquipmentData data, float fScale = 1f)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void SetUnitCompareDesc(PlayerMonsterData dataBefore, PlayerMonsterData dataAfter)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void SetRoomCompareDesc(PlayerAreaData dataBefore, PlayerAreaData dataAfter)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void ShowAcquire(int nIdx, int nCount, bool bLeftByGap, float fSize)
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void ShowDisappearRelic()
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}

	public void ShowTooltip()
	{
		throw new NotImplementedException("Reward cards, relics, building rooms and placing monsters");
	}
}
