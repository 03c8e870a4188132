/*
 * Holds the shared state fields of this page and a set of pool accessors that recycle UI list
 * items. Each pool property works the same way: it returns the first element of its list whose
 * GameObject is inactive. If every element is in use, it clones element 0 under the same parent
 * and appends the clone, so each list must hold at least one element before the first read. The
 * returned item is not activated here, so the caller must activate it or the next read hands back
 * the same item. Two accessors differ: one returns null instead of growing, and the buff-text
 * accessor tests activeInHierarchy. The battle speed property pushes its value into Unity's global
 * time scale and an on-screen label.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using CC;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class pageDefence : UIMgr {
	//===============================================
	// public var
	// +Equipment Sale
	private Dictionary<GameObject, bool> dictAreaCursor = new Dictionary<GameObject, bool>();
	private Dictionary<Button, bool> dictTopButton = new Dictionary<Button, bool>();
	public Dictionary<GoddessType, float> dictGoddess = new Dictionary<GoddessType, float>();
	public Dictionary<BuffKey, BuffKey> dictReplaceHeroBuff = new Dictionary<BuffKey, BuffKey>();
	public Dictionary<BuffKey, BuffKey> dictReplaceMonsterBuff = new Dictionary<BuffKey, BuffKey>();
	private List<PlayerMonsterData> listSaleEquipmentMon = new List<PlayerMonsterData>();
	[HideInInspector]
	public List<PlayerMonsterData> dataEquipChangeMonster = new List<PlayerMonsterData>();

	// +DarkDealer
	private List<ScrollItemDarkStore> listSelectDarkDealerItem = new List<ScrollItemDarkStore>();

	// +Free Select Item
	private SortType eFreeSelectSortType = SortType.eGrade;
	private DicKinds eFreeSelectKind = DicKinds.eNone;

	// +Monster Sale
	private List<long> listSaleMonsterUID = new List<long>();

	// +Room Exchange
	[Header("Room Exchange")]
	public List<ScrollItemPlayerRoom> listSelectedRoomExchangeItem = new List<ScrollItemPlayerRoom>();
	[HideInInspector]
	public Dictionary<long, PlayerAreaData> dictSelectRoomExchange = new Dictionary<long, PlayerAreaData>();

	// +Hero Upgrade
	[HideInInspector]
	public List<ScrollItemSkill> listSeleCngItem = new List<ScrollItemSkill>();
	[HideInInspector]
	public List<ScrollItemSkill> listSeleRemoveItem = new List<ScrollItemSkill>();
	[HideInInspector]
	public short sSpecialMonsterModiMain = -1;

	// +Battle Reward
	[Header("ViewRoomMonsterBatchAni")]
	public List<long> listBatchParticleArea = new List<long>();

	/// <summary>
	/// ObscuredInt comes from the anti-cheat library and keeps its value encoded in memory. It
	/// converts implicitly to and from int, so the rest of the class reads and assigns it like a
	/// plain int.
	/// </summary>
	private ObscuredInt nBattleExp = 0;
	private ObscuredInt nBattleUnitExp = 0;
	/// <summary>
	/// Starts true, before any battle reward has been processed.
	/// </summary>
	private bool bBattleRewardEnd = true;	

	// +Compose Monster
	[HideInInspector]
	public List<PlayerMonsterData> listComposeMon = new List<PlayerMonsterData>();

	// +Event Reward
	[Header("Battle")]
	[HideInInspector]
	public ObscuredBool bEnterWorldTreeSeed = false;
	public ObscuredFloat fHeroBonus = 1f;
	private List<short> listTempPrisoner = new List<short>();

	/// <summary>
	/// Both power selections start at PowerKey.eNone.
	/// </summary>
	[HideInInspector]
	public PowerKey eSelectedPower = PowerKey.eNone;
	[HideInInspector]
	public PowerKey eLastClickPower = PowerKey.eNone;
	private Dictionary<PowerKey, string> dictPowerDesc = new Dictionary<PowerKey, string>();
	
	//+ Mini World
	[HideInInspector]
	public Dictionary<Vector2, List<long>> dictAreaByInout = new Dictionary<Vector2, List<long>>();
	[HideInInspector]
	public Dictionary<Vector2, Area> dictAreaByCenter = new Dictionary<Vector2, Area>();
	[HideInInspector]
	public Dictionary<long, Area> dictArea = new Dictionary<long, Area>();
	[HideInInspector]
	public Dictionary<long, Room> dictRoom = new Dictionary<long, Room>();
	[HideInInspector]
	public List<Room> listTrap = new List<Room>();
	[HideInInspector]
	public List<KillData> listKill = new List<KillData>();
	[HideInInspector]
	public List<Unit> listAllUnit = new List<Unit>();
	[HideInInspector]
	public List<Unit> listAllMonster = new List<Unit>();
	[HideInInspector]
	public List<Unit> listAllHero = new List<Unit>();
	[HideInInspector]
	public List<Unit> listDeadMonster = new List<Unit>();
	public List<BattleText> listBattleText = new List<BattleText>();
	public List<BuffText> listBuffText = new List<BuffText>();
	public List<GameMsgBox> listGameMsgBox = new List<GameMsgBox>();
	private List<short> listTempCreateHero = new List<short>();	
	private float fHeroCreateEndTimePer = 0.32f;
	[HideInInspector]
	public float fHeroCreateCycle = 1f;
	[HideInInspector]
	public float fHeroCreateRandFactor = 1f;
	private ObscuredLong uHitMW = 0;
	private ObscuredFloat fHeroKillScore = 0f;
	private ObscuredFloat fEliteKillScore = 0f;
	private ObscuredFloat fBossKillScore = 0f;
	private float fTempHeroCreateTime = 59f;
	/// <summary>
	/// Backing field for fBattleSpeed. It starts at 1, but Time.timeScale is only written when the
	/// setter runs, not by this initializer.
	/// </summary>
	private float fAttachVal = 1f;
	public Dictionary<Transform, Vector2> dictStartPos = new Dictionary<Transform, Vector2>();

	//=======================================
	// Game Data
	[Header("Game Data")]
	private ObscuredInt nTempNotoriety = 0;
	private ObscuredInt nMaxHeroCreate = 100;
	[HideInInspector]
	public int nBossDays = 5;
	/// <summary>
	/// Starts at -1, which lies outside any list index range, until something assigns a real value.
	/// </summary>
	[HideInInspector]
	public int nBossIndex = -1;
	public List<Area> listPortal = new List<Area>();

	//=======================================
	// private var
	private Vector2 v2Temp = new Vector2(1,1);
	private List<QuestData> listQuest = new List<QuestData>();
	private List<PlayerAreaData> listAreaData = new List<PlayerAreaData>();
	public List<PlayerMonsterData> listSaveMonster = new List<PlayerMonsterData>();
	private List<Area> listCurrentArea = new List<Area>();
	private StringBuilder sbMWHP = new StringBuilder();
	public List<ScrollItemMessageBox> listWaitOpening = new List<ScrollItemMessageBox>();
	/// <summary>
	/// Pool accessor over listSkillCngItem. It follows the same scan-then-clone steps described at
	/// nextEquipmentSaleItem.
	/// </summary>
	private ScrollItemSkill nextSkillChnItem
	{
		get{
			for(int i=0;i<listSkillCngItem.Count;i++)
			{
				if( !listSkillCngItem[i].gameObject.activeSelf )
				{
					return listSkillCngItem[i];
				}
			}
			GameObject obj = Instantiate(listSkillCngItem[0].gameObject);
			obj.transform.SetParent(listSkillCngItem[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listSkillCngItem[0].transform.localPosition;						
			
			ScrollItemSkill item = obj.GetComponent<ScrollItemSkill>();			
			listSkillCngItem.Add(item);
			return item;
		}
	}
	private List<Unit> listUnitThorns = new List<Unit>();
	private List<Unit> listUnitSkillTarget = new List<Unit>();
	private List<Unit> listUnitAfterDamage = new List<Unit>();
	private List<SkillKey> listToAllies = new List<SkillKey>();
	private List<Unit> listFindTarget = new List<Unit>();
	private List<Unit> listFindTargetResult = new List<Unit>();
	private List<Unit> listAdjacentUnit = new List<Unit>();
	private List<Unit> listAreaUnit = new List<Unit>();
	private StringBuilder sb = new StringBuilder();
	private List<Unit> listGetTarget = new List<Unit>();
	private List<Unit> listGetTargetMulti = new List<Unit>();
	private UIActionType eUIActionBak = UIActionType.eNone;

	public List<PlayerMonsterData> listNonLocPlayerMon = new List<PlayerMonsterData>();
	[HideInInspector]
	public SortType monsterBatchSort = SortType.eHP;
	[HideInInspector]
	public List<PlayerMonsterData> listUnLocationMonsters = new List<PlayerMonsterData>();
	[HideInInspector]
	public int nSelectBatchMonsterPos = -1;
	
	private List<string> listAfterEventCmd = new List<string>();
	private EventKey eNextEventKey = EventKey.eNone;
	/// <summary>
	/// Starts at -1, distinct from any non-negative result that may be stored later.
	/// </summary>
	private int nTempEventSuccess = -1;
	private bool bDarkDealerEnd = true;
	
	[HideInInspector]
	public SceneType eNowSceneTypeMain = SceneType.eNone;
	[HideInInspector]
	public SceneType eNowSceneTypeSub = SceneType.eNone;
	
	private SortType ComposeMonsort = SortType.eGet;
	
	private List<Unit> listUnitBattleTemp = new List<Unit>();
	private List<Unit> listUnitMovingTemp = new List<Unit>();
	private List<string> tutorialTextList = new List<string>();
	private List<Sprite> tutorialImageList = new List<Sprite>();
	public Dictionary<BuffKey, long> dictDungeonVisitBuff = new Dictionary<BuffKey, long>();
	private Color clAutoAtk = new Color(1f, 1f, 1f, 1f);
	private Vector3 v3AutoAtk = new Vector3(0f, 0f, 0f);

	
	//==============================================
	// property
	public Vector2 vCardSize
	{
		// Builds a new Vector2 on every read from fCardWidth and fCardHeight, so later changes to
		// those fields show up without any cache to refresh.
		get{return new Vector2(fCardWidth, fCardHeight);}
	}
	/// <summary>
	/// Pool accessor over listEquipmentSaleItem. A free item is one whose own activeSelf flag is
	/// false, so an item hidden only through an inactive parent still counts as in use.
	/// </summary>
	public ScrollItemActionStore nextEquipmentSaleItem
	{
		get{
			// Scans in list order and returns the first inactive item, so lower indices are reused
			// first. For example, if items 0 and 2 are active and item 1 is inactive, item 1 is
			// returned.
			for(int i=0;i<listEquipmentSaleItem.Count;i++)
			{
				if( !listEquipmentSaleItem[i].gameObject.activeSelf )
				{
					return listEquipmentSaleItem[i];
				}
			}
			// Reached only when every item, including element 0, is active. The clone therefore
			// copies an active object and starts active. An empty list makes the [0] access throw,
			// because nothing here creates the first item.
			GameObject obj = Instantiate(listEquipmentSaleItem[0].gameObject);
			// Passing false for worldPositionStays keeps the clone's local values relative to the
			// new parent. This lets the next two lines copy local scale and position directly.
			obj.transform.SetParent(listEquipmentSaleItem[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listEquipmentSaleItem[0].transform.localPosition;						
			
			// GetComponent returns the ScrollItemActionStore that the template carries. The clone
			// joins the list, so later reads can reuse it once it is deactivated.
			ScrollItemActionStore item = obj.GetComponent<ScrollItemActionStore>();			
			listEquipmentSaleItem.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same scan-then-clone pool over listEquipChangeList, returning ScrollItemCard items.
	/// </summary>
	public ScrollItemCard itemEquipChange
	{
		get
		{
			for(int i=0;i<listEquipChangeList.Count;i++)
			{
				if( !listEquipChangeList[i].gameObject.activeSelf )
				{
					return listEquipChangeList[i];
				}
			}
			GameObject obj = Instantiate(listEquipChangeList[0].gameObject);
			obj.transform.SetParent(listEquipChangeList[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listEquipChangeList[0].transform.localPosition;
			
			ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
			listEquipChangeList.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listDarkDealerActionCard, yielding ActionCard items.
	/// </summary>
	private ActionCard nextDarkDealerActionCard
	{
		get
		{
			for(int i=0;i<listDarkDealerActionCard.Count;i++)
			{
				if( !listDarkDealerActionCard[i].gameObject.activeSelf )
				{
					return listDarkDealerActionCard[i];
				}
			}
			GameObject obj = Instantiate(listDarkDealerActionCard[0].gameObject);
			obj.transform.SetParent(listDarkDealerActionCard[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listDarkDealerActionCard[0].transform.localPosition;						
			
			ActionCard item = obj.GetComponent<ActionCard>();			
			listDarkDealerActionCard.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listDarkStoreCard.
	/// </summary>
	public ScrollItemDarkStore nextDarkStoreCard
	{
		get
		{
			for(int i=0;i<listDarkStoreCard.Count;i++)
			{
				if( !listDarkStoreCard[i].gameObject.activeSelf )
				{
					return listDarkStoreCard[i];
				}
			}
			GameObject obj = Instantiate(listDarkStoreCard[0].gameObject);
			obj.transform.SetParent(listDarkStoreCard[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listDarkStoreCard[0].transform.localPosition;						
			
			ScrollItemDarkStore item = obj.GetComponent<ScrollItemDarkStore>();			
			listDarkStoreCard.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listTortureMaterialCard, returning ScrollItemCard items.
	/// </summary>
	public ScrollItemCard itemTortureMaterial
	{
		get
		{
			for(int i=0;i<listTortureMaterialCard.Count;i++)
			{
				if( !listTortureMaterialCard[i].gameObject.activeSelf )
				{
					return listTortureMaterialCard[i];
				}
			}
			GameObject obj = Instantiate(listTortureMaterialCard[0].gameObject);
			obj.transform.SetParent(listTortureMaterialCard[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listTortureMaterialCard[0].transform.localPosition;						
			
			ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
			listTortureMaterialCard.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listMiniMapImg.
	/// </summary>
	public ScrollItemMiniMap nextMiniMapItem
	{
		get
		{
			for(int i=0;i<listMiniMapImg.Count;i++)
			{
				if( !listMiniMapImg[i].gameObject.activeSelf )
				{
					return listMiniMapImg[i];
				}
			}
			GameObject obj = Instantiate(listMiniMapImg[0].gameObject);
			obj.transform.SetParent(listMiniMapImg[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listMiniMapImg[0].transform.localPosition;						
			
			ScrollItemMiniMap item = obj.GetComponent<ScrollItemMiniMap>();			
			listMiniMapImg.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listFreeSelectItem, yielding DicItem components.
	/// </summary>
	public DicItem nextFreeSelectItem
	{
		get
		{
			for(int i=0;i<listFreeSelectItem.Count;i++)
			{
				if( !listFreeSelectItem[i].gameObject.activeSelf )
				{
					return listFreeSelectItem[i];
				}
			}
			GameObject obj = Instantiate(listFreeSelectItem[0].gameObject);
			obj.transform.SetParent(listFreeSelectItem[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listFreeSelectItem[0].transform.localPosition;
			
			DicItem item = obj.GetComponent<DicItem>();
			listFreeSelectItem.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listMonsterSaleItem. It shares the ScrollItemActionStore type with
	/// the equipment sale pool but draws from a separate list.
	/// </summary>
	public ScrollItemActionStore nextMonsterSaleItem
	{
		get{
			for(int i=0;i<listMonsterSaleItem.Count;i++)
			{
				if( !listMonsterSaleItem[i].gameObject.activeSelf )
				{
					return listMonsterSaleItem[i];
				}
			}
			GameObject obj = Instantiate(listMonsterSaleItem[0].gameObject);
			obj.transform.SetParent(listMonsterSaleItem[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listMonsterSaleItem[0].transform.localPosition;						
			
			ScrollItemActionStore item = obj.GetComponent<ScrollItemActionStore>();			
			listMonsterSaleItem.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listHeroUpgradeItem.
	/// </summary>
	public ScrollItemHeroUpgrade nextHeroUpgradeItem
	{
		get
		{
			for(int i=0;i<listHeroUpgradeItem.Count;i++)
			{
				if( !listHeroUpgradeItem[i].gameObject.activeSelf )
	  			{
					return listHeroUpgradeItem[i];
	  			}
			}
			GameObject obj = Instantiate(listHeroUpgradeItem[0].gameObject);
			obj.transform.SetParent(listHeroUpgradeItem[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listHeroUpgradeItem[0].transform.localPosition;						
			
			ScrollItemHeroUpgrade item = obj.GetComponent<ScrollItemHeroUpgrade>();			
			listHeroUpgradeItem.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Pool over listSelectedRoomExchangeItem. That list is public and shown in the inspector under
	/// Room Exchange, so its first element can be assigned there.
	/// </summary>
	private ScrollItemPlayerRoom nextSelectRoomExchange
	{
		get
		{
			for(int i=0;i<listSelectedRoomExchangeItem.Count;i++)
			{
				if( !listSelectedRoomExchangeItem[i].gameObject.activeSelf )
				{
					return listSelectedRoomExchangeItem[i];
				}
			}
			GameObject obj = Instantiate(listSelectedRoomExchangeItem[0].gameObject);
			obj.transform.SetParent(listSelectedRoomExchangeItem[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listSelectedRoomExchangeItem[0].transform.localPosition;
			
			ScrollItemPlayerRoom item = obj.GetComponent<ScrollItemPlayerRoom>();			
			listSelectedRoomExchangeItem.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listChoiceMonCom.
	/// </summary>
	public ScrollItemCard itemChoiceMonCom
	{
		get
		{
			for(int i=0;i<listChoiceMonCom.Count;i++)
			{
				if( !listChoiceMonCom[i].gameObject.activeSelf )
				{
					return listChoiceMonCom[i];
				}
			}
			GameObject obj = Instantiate(listChoiceMonCom[0].gameObject);
			obj.transform.SetParent(listChoiceMonCom[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listChoiceMonCom[0].transform.localPosition;
			
			ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
			listChoiceMonCom.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listSpecialMonsterModiMaterial.
	/// </summary>
	public ScrollItemCard itemSpecialMonsterModiMaterial
	{
		get
		{
			for(int i=0;i<listSpecialMonsterModiMaterial.Count;i++)
			{
				if( !listSpecialMonsterModiMaterial[i].gameObject.activeSelf )
				{
					return listSpecialMonsterModiMaterial[i];
				}
			}
			GameObject obj = Instantiate(listSpecialMonsterModiMaterial[0].gameObject);
			obj.transform.SetParent(listSpecialMonsterModiMaterial[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listSpecialMonsterModiMaterial[0].transform.localPosition;
			
			ScrollItemCard item = obj.GetComponent<ScrollItemCard>();
			listSpecialMonsterModiMaterial.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Pool over listBattleRewardItem. Unlike the other pools, the clone is placed at the parent's
	/// local origin rather than at element 0's position.
	/// </summary>
	private ScrollItemBattleReward nextBattleReward
	{
		get{
			for(int i=0;i<listBattleRewardItem.Count;i++)
			{
				if( !listBattleRewardItem[i].gameObject.activeSelf )
				{
					return listBattleRewardItem[i];
				}
			}
			GameObject obj = Instantiate(listBattleRewardItem[0].gameObject);
			// The cast to RectTransform yields null if the clone has a plain Transform, and the
			// next line then throws. The template must therefore be a UI object.
			RectTransform rect = obj.transform as RectTransform;
			rect.SetParent(listBattleRewardItem[0].transform.parent, false);
			rect.localScale = Vector2.one;
			rect.localPosition = Vector2.zero;
			ScrollItemBattleReward item = obj.GetComponent<ScrollItemBattleReward>();
			listBattleRewardItem.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Pool over listMessageBox that never grows. When every box is active it returns null, so
	/// callers must check for null, and the number of boxes shown at once is capped by the list
	/// length.
	/// </summary>
	public ScrollItemMessageBox nextMessageBox
	{
		get
		{
			for(int i=0;i<listMessageBox.Count;i++)
			{
				if( !listMessageBox[i].gameObject.activeSelf )
				{
					return listMessageBox[i];
				}
			}
			
			return null;
		}
	}
	/// <summary>
	/// Same pool pattern over listEventReward.
	/// </summary>
	public ScrollItemCard itemEventReward
	{
		get{
			for(int i=0;i<listEventReward.Count;i++)
			{
				if( !listEventReward[i].gameObject.activeSelf )
				{
					return listEventReward[i];
				}
			}
			GameObject obj = Instantiate(listEventReward[0].gameObject);
			obj.transform.SetParent(listEventReward[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listEventReward[0].transform.localPosition;						
			
			ScrollItemCard item = obj.GetComponent<ScrollItemCard>();			
			listEventReward.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Same pool pattern over listMWBuff.
	/// </summary>
	public ScrollItemPlayerBuff itemMWBuff
	{
		get{
			for(int i=0;i<listMWBuff.Count;i++)
			{
				if( !listMWBuff[i].gameObject.activeSelf )
				{
					return listMWBuff[i];
				}
			}
			GameObject obj = Instantiate(listMWBuff[0].gameObject);
			obj.transform.SetParent(listMWBuff[0].transform.parent, false);
			obj.transform.localScale = Vector2.one;
			obj.transform.localPosition = listMWBuff[0].transform.localPosition;
			
			ScrollItemPlayerBuff item = obj.GetComponent<ScrollItemPlayerBuff>();
			listMWBuff.Add(item);
			return item;
		}
	}
	/// <summary>
	/// Pool over listBuffText that stores its result in the class field tempBufftext before
	/// returning it. That field is reset to null first, so a value left over from an earlier call
	/// cannot be returned.
	/// </summary>
	public BuffText nextBuffText
	{
		get
		{
			tempBufftext = null;
			for(int i=0;i<listBuffText.Count;i++)
			{
				// Tests activeInHierarchy rather than activeSelf. A text whose own flag is on but
				// whose parent is inactive therefore counts as free and is returned while still
				// marked active.
				if( !listBuffText[i].gameObject.activeInHierarchy )
				{
					tempBufftext = listBuffText[i];
					break;
				}
			}
			if( tempBufftext == null )
			{
				// Reached only when element 0 is active in the hierarchy, so the clone starts
				// active.
				GameObject obj = Instantiate(listBuffText[0].gameObject);
				obj.transform.SetParent(listBuffText[0].transform.parent, false);
				// The clone is placed at the parent's origin and copies element 0's scale instead
				// of being set to one.
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = listBuffText[0].transform.localScale;
				tempBufftext = obj.GetComponent<BuffText>();			
				listBuffText.Add(tempBufftext);			
			}
			return tempBufftext;		
			
		}
	}
	/// <summary>
	/// Every set writes three things in order: the backing field, Unity's global Time.timeScale,
	/// and the AttachTxt label. Reads return only the backing field.
	/// </summary>
	private float fBattleSpeed
	{
		get{ return fAttachVal; }
		set
		{
			fAttachVal = value;
			// Time.timeScale is global, so it scales Time.deltaTime for every script and animation
			// that uses scaled time. A value of 0 freezes them all.
			Time.timeScale = fAttachVal;
			// The label shows the float's default string after an x. For example, 2f displays as
			// x2 and 1.5f as x1.5.
			AttachTxt.text = "x"+fAttachVal;
		}
	}


	/// <summary>
	/// True only when the focused reference is this exact instance. It is a reference comparison,
	/// not a comparison by type.
	/// </summary>
	public bool isFocusedMain { get{ return focused == this; } }
	/// <summary>
	/// Adds two per difficulty step to one per started block of ten days. For example, with
	/// nDifficult 2 and nRefDay 15, the result is 4 + CeilToInt(1.5) = 6. With nRefDay 1,
	/// CeilToInt(0.1) still adds 1, and only nRefDay 0 adds nothing.
	/// </summary>
	public int nPortalCnt { get{ return GC.nDifficult*2+Mathf.CeilToInt(GC.nRefDay*0.1f); } }
}
