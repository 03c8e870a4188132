/*
 * Holds the fields for a defence-game screen. Inspector-assigned references cover UI panels,
 * labels, images, scroll lists and sort managers, grouped under Header sections for battle, card
 * selection, stores, dealers, torture, minimap, battle results and tutorial. Private runtime state
 * sits beside them: current selections, temporary player data, counters, flags and coroutine
 * handles. A static field gives one reference shared by the whole class. Gold and soul earned in
 * battle are kept in anti-cheat obscured longs instead of plain numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;
using CC;

public partial class pageDefence : UIMgr {

    /// <summary>
    /// HideInInspector only removes the field from the inspector. A public field is still
    /// serialized, so other classes can assign it and stored scene data can overwrite it.
    /// </summary>
    [HideInInspector] public Tooltip tooltip;
	/// <summary>
	/// Static, so there is one slot for the whole class, not one per instance. Every reader sees
	/// the last value assigned, and the field stays null until something sets it.
	/// </summary>
	public static pageDefence obj;
	/// <summary>
	/// Hidden but still serialized, so a value saved in the scene replaces the false initializer
	/// when the object loads.
	/// </summary>
	[HideInInspector] public bool bGameOver = false; 
    /// <summary>
    /// A rectangular two-dimensional array that starts null. Indexing it before an array is
    /// allocated throws a NullReferenceException.
    /// </summary>
    int[,] nTempCardPoint = null;
    public TaskKey eBattleKind = TaskKey.None;
    public Text textBuildSkip;
    /// <summary>
    /// Card dimensions are plain private floats that start at 0 until code assigns them.
    /// </summary>
    float fCardWidth;
    float fCardHeight;
    public Image imgTopUnderScreen;

	/// <summary>
	/// Header attributes only label groups in the inspector; they have no runtime effect. Each
	/// group covers the fields that follow it, up to the next Header.
	/// </summary>
	[Header("Setting UI")]
	public GameObject goUIBattle;
	public GameObject goUICardSelect;
	public GameObject goUIPlayerCardList;
	public GameObject goUIDealerStore;
	public GameObject goUIActionEvent;
	public GameObject goUIMonsterSet;
    public GameObject goUIDungeonSet;
    public GameObject goUIBattleResult;
    public GameObject goUIStartGame;
    public GameObject goUIQuest;
    public GameObject goUITopbarMonView;
    public GameObject goUIMWCompose;
    public GameObject goUIRoomSpecialModiList;
    public GameObject goUIRoomSpecialModi;
    public GameObject goUIMonsterSpecialModiList;
    public GameObject goUIMonsterSpecialModi;
    public GameObject goUIMonsterList;
    public GameObject goUIMonsterComposeList;
    public GameObject goUIChoiceMonCompose;
    public GameObject goUIUnitSkillChange;
    public GameObject goUIRoomExchange;
    public GameObject goUIHeroUpgrade;
    public GameObject goUIRoomUpgrade;
    public GameObject goUIMonsterSale;
    public GameObject goUIFreeSelectItem;
    public GameObject goUIMiniMap;
    public GameObject goUITorture;
    public GameObject goUIDarkDealer;
    public GameObject goUIDarkDealerMain;
    public GameObject goAttend;
    public GameObject goUIEquipmentChange;
    public GameObject goUIEquipmentSale;
    public GameObject goTopbarMWTitle;
    /// <summary>
    /// Created by the field initializer, unlike the dictionaries declared later, so it is non-null
    /// from construction. Reading a GameObject key that was never added through the indexer throws
    /// KeyNotFoundException; TryGetValue avoids that.
    /// </summary>
    private Dictionary<GameObject, bool> dictUIActive = new Dictionary<GameObject, bool>();

    public GameObject goMenuTitle;
    public Text txtMenuTitle;
    public GameObject goTopDesc;
    public GameObject goMiddleDesc;
    public GameObject goTopWorldDesc;
    public RectTransform rtTopWorld;
    public Image imgTopWorldThumb;
    public Text textTopWorldDesc;
    public Text txtTopDesc;
    public Text txtMiddleDesc;
    public Text txtBack;
    private bool bFullPrison;

    [Header("Equipment Sale")]
    public List<ScrollItemActionStore> listEquipmentSaleItem;
    public Text textEquipmentSaleBtn;
    public Text textEquipmentSaleBack;
    public SortMgr mgrSortEquipmentSale;

    [Header("EquipmentChange")]
    public ScrollItemCard itemEquipChangeFirst;
    public ScrollItemCard itemEquipChangeSecond;
    public List<ScrollItemCard> listEquipChangeList;
    public Text textEquipChangeNext;
    public Text textEquipChangeSelect;
    public RectTransform rtEquipChangeList;
    public RectTransform rtEquipChangeListScrollPick;
    public GameObject goEquipChangeSelect;

    [Header("DarkDealer")]
    public List<ActionCard> listDarkDealerActionCard;
    public Text textDarkDealerMainNext;
    [Header("DarkDealerSub")]
    public Text textDarkDealerBack;
    public Text textDarkDealerSelect;
    public List<ScrollItemDarkStore> listDarkStoreCard;
    /// <summary>
    /// Starts at CardCmd.None and is hidden but public, so other classes can read or set the
    /// current dark dealer action.
    /// </summary>
    [HideInInspector] public CardCmd eNowDarkDealerAction = CardCmd.None;
    ScrollItemDarkStore itemSelectDarkDealerItem;
    public Button btnDarkDealerSelect;
    public SortMgr mgrSortDarkDealer;

    [Header("Torture")]
    public SortMgr mgrSortTorture;
    public Image imgTortureExpectEffect;
    public Image imgTortureDefMental;
    public Image imgTortureExpectMental;
    public Image imgTorturePrisoner;
    /// <summary>
    /// Private and unserialized; it holds nothing until runtime code assigns a PlayerTortureData.
    /// </summary>
    PlayerTortureData dataTempTorture;
    /// <summary>
    /// Explicitly zero; an int field would start at zero without the initializer anyway.
    /// </summary>
    int nTortureProcessIdx = 0;
    public Image imgTortureTool;
    public Image imgTorturer;
    public Text textTortureExpectDay;
    public List<ScrollItemCard> listTortureMaterialCard;
    public Text textBackTorture;
    public Text textNextTorture;
    public GameObject goNextTorture;
    public Text textStartTorture;
    public GameObject goStartTorture;

    [Header("MiniMap")]
    public List<ScrollItemMiniMap> listMiniMapImg;
    public RectTransform rtMiniMapContent;
    public GridLayoutGroup glgMiniMapScroll;
    public ScrollRect srMiniMap;

    [Header("Free Select Item")]
    public List<DicItem> listFreeSelectItem;
    public GameObject goFreeSelectDetail;
    public ScrollItemCard itemFreeSelectDetail;
    public Text textFreeSelectAdd;
    public Text textFreeSelectClose;
    DicItem itemSelectFreeItem;
    public Text textFreeSelectSortType;

    [Header("Monster Sale")]
    public List<ScrollItemActionStore> listMonsterSaleItem;
    public Text textMonsterSaleBtn;
    public Text textMonsterSaleBack;
    public SortMgr mgrSortMonsterSale;

    [Header("Room Upgrade")]
    public Text textRoomUpgradeBack;
    public Text textRoomUpgradeConfirm;
    public GameObject goRoomUpgradeConfirm;
    public GameObject goRoomUpgradeBack;

    [Header("Hero Upgrade")]
    public List<ScrollItemHeroUpgrade> listHeroUpgradeItem;
    /// <summary>
    /// Defaults to HeroUpgradeKey.None until a hero upgrade key is chosen.
    /// </summary>
    [HideInInspector] public HeroUpgradeKey eHeroUpgradeKey = HeroUpgradeKey.None;
    public GameObject goHeroUpgradeConfirm;
    public Text textHeroUpgradeConfirm;

    PlayerAreaData dataTempSelectExchnRoom;
    public GameObject goSaveExchangeRoom;
    public Text textSaveExchangeRoom;
    public GameObject goExchangeRoom;
    public Text textExchangeRoom;
    public Text textExchangeBack;

    [Header("Unit Skill Change")]
    public Text textChangeUnitSkillPrice;
    public ScrollItemCard itemSkillCngUnit;
    public List<ScrollItemSkill> listSkillCngItem;
    [HideInInspector] public PlayerMonsterData dataSkillCngMon;
    public GameObject goSkillCng;
    public Text textSkillCng;
    public Text textSkillCngBack;

	[Header("Choice Mon Compose")]
	public Button btnChoiceConfirm;
	public Text textChoiceConfirm;
	public Text textChoiceBack;
	PlayerMonsterData dataChoiceMon;
	public List<PlayerMonsterData> listChoiceMaterial;
	public List<ScrollItemCard> listChoiceMonCom;

    [Header("MonsterSpecialModi")]
    public ScrollItemMonsterSpecialModi itemSpecialMonsterModi;
    public Text txtSpecialMonsterModiStart;
    public Text textSpecialMonsterModiBack;
    public List<ScrollItemCard> listSpecialMonsterModiMaterial;

    [Header("MonsterSpecialModiList")]
    public List<ScrollItemMonsterSpecialModi> listSpecialMonsterModiList;
    public Button btnSpecialMonsterModiSelect;
    public Text textMonsterSpecialModiListTitle;
    public Text textMonsterSpecialModiListNext;
    public Text textMonsterSpecialModiListSelect;
    public GameObject goMonsterSpecialLoading;
    public Text textMonsterSepcialModiListAlert;


    [Header("RoomSpecialModi")]
    public ScrollItemRoomSpecialModi itemSpecialModi;
    /// <summary>
    /// Starts at RoomKey.None.
    /// </summary>
    [HideInInspector] public RoomKey eSpecialModiMain = RoomKey.None;
    public Text txtSpecialModiStart;
    public Text textSpecialModiBack;

    [Header("RoomSpecialModiList")]
    public List<ScrollItemRoomSpecialModi> listSpecialModiList;
    public Button btnSpecialModiSelect;
    public Text textRoomSpecialModiListTitle;
    public Text textRoomSpecialModiListNext;
    public Text textRoomSpecialModiListSelect;
    public GameObject goRoomSpecialLoading;
    public Text textRoomSpecialModiListAlert;

    [Header("DungeonSet")]
	public ScrollItemCard itemDungeonChn;
	public ScrollItemCard itemDungeonUpg;
	public ScrollItemCard itemDungeonSet;
	public Button btnDungeonChn;
	public Text txtDungeonChn;
	public Button btnDungeonUpg;
	public Text txtDungeonUpg;
	public Button btnDungeonSet;
	public Text txtDungeonSet;
	/// <summary>
	/// The three area references start explicitly null, and each matches one of the change, upgrade
	/// and set card slots above.
	/// </summary>
	PlayerAreaData dataDungeonChn = null;
	PlayerAreaData dataDungeonUpg = null;
	PlayerAreaData dataDungeonSet = null;

    [Header("MWCompose")]
    public ScrollItemCard itemMWComposeCard;
    public List<ScrollItemCard> listMWComposeMon;
    public GameObject goMWComposeConfirm;
    public GameObject goMWComposeBack;
    public Text textMWComposeBack;
    public Text textMWComposeConfirm;
    public Text textMWComposeNext;

    [Header("RelicGetView")]
    public GetRelic itemGetRelic;

    [Header("Topbar Mon View")]
    public List<ScrollItemCard> listTopbarMonViewItem;
    public ScrollRect srTopbarMonListScroll;

    [Header("Quest")]
    public List<ScrollItemQuest> listQuestItem;

    [Header("BattleResult")]
    Dictionary<long, int> dictUnitExp;
    int nMWExp;
    int nResultTouch;
    public Text txtBattleResultTitle;
    public Text textBattleResultNext;
    public Text textBattleResultMon;
    public Text textBattleResultRoom;
    public Text textBattleResultMonExp;
    public Text textBattleResultRoomExp;
	public Text textBattleResultMWName;
    public Text textBattleResultMWLevel;
    public Text textBattleResultMWExp;
    public Animator aniBattleResultMW;
	public Image imgBattleResultMWExpFill;
	public Image imgBattleResultMWExpFillInc;
	RelicKey eSelectBattleResultRelicKey;
	public ScrollItemCard itemBattleResultDecideCard;
	public GameObject goBattleResultDecide;
	public Text textBattleResultRelicGet;
	public Text textBattleResultRelicGiveUp;
	public Image imgBattleResultMWSym;

	public List<ScrollItemBattleReward> listBattleRewardItem;

    [Header("TopBarIcons")]
    public Button btnTopBarActionCard;
    public Button btnTopBarDungeon;
    public RectTransform rtTopBoard;
    public ParticleElt psUpgrade;
    public ParticleElt psSelect;
    public GraphicRaycaster grTopbar;
    public TopbarControl singleTopbar;
    public GameObject goEventSelectForDEV;

    public List<ScrollItemMessageBox> listMessageBox;

    [Header("ActionEvent")]
    public List<EventDistItem> listEventItem;
    EventData dataActionEvent;
    public Text txtEventDesc;
    public Image imgEventImage;
    public Image imgActionEventBG;
    public List<ScrollItemCard> listEventReward;
    public GameObject goEventRewardDetail;

    [Header("CardSelect")]
    public List<GameObject> listCardSelectItem;
    int nCardSelectCnt;
    public GameObject goCardSelectSave;
    [HideInInspector] public CardCmd eCardSelectCmd;
    /// <summary>
    /// Sits next to eCardSelectCmd with the same enum type. Having no initializer, it holds the
    /// enum's zero value until set.
    /// </summary>
    [HideInInspector] public CardCmd eCardSelectCmdBak;
    public Text textCardSelect;
    public Text textCardSkip;
    public GameObject goCardSkip;
    public GridLayoutGroup glgCardSelect;
    [HideInInspector] public ItemType eSeleType;
    /// <summary>
    /// Typed as object, so value types stored here are boxed and readers must cast them back. It
    /// sits next to the ItemType field eSeleType.
    /// </summary>
    [HideInInspector] public object objSeleItem;

    [Header("PlayerCardList")]
    public List<ScrollItemCard> listPlayerCardItem;
    public GameObject goPlayerCardListSkip;
    public GameObject goPlayerCardListSelect;
    public ScrollRect srPlayerCardListScroll;
    public GameObject goPlayerCardListNext;
    public Text textPlayerCardListNext;
    public Text textPlayerCardListSkip;
    public Text textPlayerCardListSelect;
    public SortMgr mgrSortPlayerCardList;

    [Header("CardStore")]
    public List<ScrollItemActionStore> listStoreCard;
    public RectTransform rtTopRelic;
    public List<TopRelicElt> listTopRelic;
    public Button btnStoreBuy;
    public Text txtStoreBuy;
    public GridLayoutGroup glgTopRelic;
    public ScrollRect srStoreScroll;

    public Button btnActionStoreSelect;
    public Text txtActionStoreSelect;

	[HideInInspector] public bool bMonsterLvUpEnd = false;
    /// <summary>
    /// Unlike bMonsterLvUpEnd above, these two flags are public and not hidden, so they show in the
    /// inspector and a value set there overrides the false initializer.
    /// </summary>
    public bool bRoomLvUpEnd = false;
    public bool bMonEquipChangeEnd = false;

    [Header("RoomBuild")]
    public ScrollItemCard itemLeftCard;
    public ScrollItemCard itemRightCard;
    long uBuildAreaUID;
    bool bEnterNight;
    /// <summary>
    /// A short holds only -32768 to 32767, a narrower range than the long used for the area UID
    /// above.
    /// </summary>
    short sStoreItemID;

    public GameObject goGameSpeed;

    [HideInInspector] public bool bMWAutoAtk;

    public Image imgTempBossEndBlack;
    public Text txtTempBossEnd;
    public Text textBossEndScore;
    public Text textBossEndNextWrold;
    public Image imgBossEndNextWorld;
    public GameObject goBossEndNextWorld;
    public GameObject goEndBossBattle;

    public List<ScrollItemPlayerMonster> listBatchMonItem;
    public BattleBackground bgBattle;
    public RectTransform rtBotPanel;
    public Text textBuff;
    long uBatchMonID;
    public Text textAutoBatch;
    public Text textReBatch;

    public GameObject goAutoAtkElt;
    public Text textAutoAtkDesc;
    public Toggle toggleAutoAtk;
    public Image imgToggleAutoAtk;
    public Text textToggleAutoAtk;
    public Transform trToggleAutoAtk;

    public List<PowerElt> listPower;
    public RectTransform rtManaPanel;
    public RectTransform rtPowerPanel;
    public Image imgMana;
    public Text textManaCnt;
    public Text textManaTotalCnt;

    public List<ScrollItemPlayerBuff> listMWBuff;
    public TooltipItem itemBuffDesc;
    ScrollItemPlayerBuff itemSelectBuff;

    bool bActionReset;

    // Defence
    [Header("Defence")]
    public List<Unit> listMonsterPool; // - 던전에 편성되어있는 몬스터
    public AudioSource aBgmAudio;
    public AudioSource aEffectAudio;
    public Transform trAreaGrp;
    public Transform HeroGrp;
    public Text AttachTxt;
    public Text textGoldText;
    public Text textSoulText;
    public GameObject goDay;
    public Text textDay;
    public Text textMawangName;
    public Text textMawangHP;
    public RectTransform rtMawngHP;
    public Image imgHpGage;
    public Image imgMawangSym;
    public GameObject GoVictory;
    public Text txtVictory;
    // 현재 전투에서 획득한 재화 정보값들
    [HideInInspector] public ObscuredLong nBattleGold;
    [HideInInspector] public ObscuredLong uBattleSoul;

    public GameObject topMenuRollbackButton;

    bool bSetArea;
    [HideInInspector] public Room MWRoom;
    BuffText tempBufftext;
    /// <summary>
    /// No initializer, so the list is null until code creates it.
    /// </summary>
    List<float> listAttackSpd;
    int nAttackSpdIdx;
    /// <summary>
    /// Vector2 is a struct, so this private field starts as (0, 0).
    /// </summary>
    Vector2 vGoldTextPos;
    int nCreateHeroListIdx;
    public Transform trYT;
    public Transform trYM;
    public Transform trYB;
    [HideInInspector] public Unit MWUnit;
    [HideInInspector] public bool bClearHero;
    [HideInInspector] public float fBuffTimer;
    public AlertBox AlertBox;
    public AlertBox BossAlertBox;
    public Text txtGoddess;

    [Header("ShowCard")]
    public GameObject goShowCardBG;
    public ActionTreeCanvas actionTreeCanvas;
    public List<ScrollItemCard> listShowCard;
    public List<Image> listShowGoods;
    float fCurrentMWHP;
    float fMaxMWHP;
    float fMWHPRate;
    /// <summary>
    /// Coroutine fields like this one hold handles that StopCoroutine can use. Unity does not null
    /// a stored handle when its coroutine ends, so a non-null value does not prove the coroutine is
    /// still running.
    /// </summary>
    Coroutine coOpeningMessages;
    bool isPlayingMessage;
    [HideInInspector] public bool bRefreshTopbar;
    /// <summary>
    /// Public and unhidden, so the inspector shows this flag and a scene value overrides its
    /// default.
    /// </summary>
    public bool bHaveWorldSeedling;
    Coroutine crAddGoldAni;
    Coroutine crAddSoulAni;
    Coroutine crRechargeMana;
    Coroutine crSetNight;
    int iSB;
    bool bUIActiveSave;
    [HideInInspector] public bool bTopDungeonMenu;
    [HideInInspector] public bool bTopPlayerMonMenu;
    [HideInInspector] public bool bTopActionCardMenu;
    [HideInInspector] public bool bTopQuestMenu;
    [HideInInspector] public bool bTopRelicInvenMenu;
    [HideInInspector] public bool bTopPlayerPrisonerMenu;
    Coroutine crMenuTitle;
    Coroutine crTopWorld;
    public SortMgr mgrSortMonsterSet;
    /// <summary>
    /// The field is private and has no SerializeField, so Unity neither serializes nor shows it,
    /// whatever the HideInInspector attribute says. Its value exists only at runtime.
    /// </summary>
    [HideInInspector] long nSelectBatchMonsterUID;
    bool bMWRoomEnter;
    Coroutine crLoadingRoomSpeList;
    Coroutine crLoadingMonsterSpeList;
    /// <summary>
    /// Public, unlike the other coroutine handles, so other classes can read this handle or stop
    /// the coroutine it refers to.
    /// </summary>
    public Coroutine crShowCardSelect;
    Coroutine crMainPanel;
    bool bAfterCmdIsNotAction;
    /// <summary>
    /// Null until assigned; the array holds EventKey values.
    /// </summary>
    EventKey[] aryNextEventKeys;
    bool isInitEvent;
    [HideInInspector] public bool bMonCompose;
    [HideInInspector] public bool bGetRelicAni;
    Coroutine crGetRelicAni;

    public Text BtCompareSortText;
    public ScrollRect ScrollRectCompareItems;

    [Header("MonsterList")]
    public Image imgMonsterTitle;
    public Text textMonsterTitle;
    public List<ScrollItemCard> listMonsterLists;
    public ScrollItemCard MWMonsterLists;
    public ScrollRect ScrollRectMonsterLists;
    public Text BtTextMonsterList;
    
    public GameObject goPlayerMonsterListSort;

    [Header("MonsterComposeList")]
    public List<ScrollItemCard> listMonsterComposeTargetLists;
    public ScrollItemCard monsterComposeFirst;
    public ScrollItemCard monsterComposeSecond;
    public RectTransform rtMonsterComposeLists;
    public RectTransform rtMonsterComposeScrollPick;
    public ScrollRect ScrollRectMonsterComposeLists;
    public GameObject goMonsterComposeSelect;
    public GameObject goMonsterComposeNext;
    public Text txtMonsterComposeList;
    public Text txtMonsterComposeConfirm;
    public Text txtMonsterComposeBack;
    /// <summary>
    /// Public but hidden, so other classes can read and set it while the inspector does not show
    /// it.
    /// </summary>
    [HideInInspector] public bool bUnitSkillChangeEnd = false;

	/// <summary>
	/// Public and not hidden, so the card can be assigned in the inspector.
	/// </summary>
	public ActionCard selectActionCard;

    /// <summary>
    /// The two private store items are unserialized and stay null until runtime code assigns them.
    /// </summary>
    private ScrollItemActionStore itemSpecialModiStore;
    private ScrollItemActionStore itemSpecialMonModiStore;
    Coroutine crBattleResultAni;

    [HideInInspector] public bool bManaChanged;
    [HideInInspector] public bool bAutoAtk;
    Coroutine crPower;

    Coroutine crSpindrift;

    [Header("Tutorial")]
    public GameObject goTutorial;
    public GameObject goTutoBackButton;
    public GameObject goTutoNextButton;
    public Text textTitle;
    public Text TextTutorial;
    public Image imgTutorial;
    public GameObject goTutorialButton;
    /// <summary>
    /// The tutorial position counter, tutorial kind and minimap position are private and start at
    /// their type defaults: 0, the enum's zero value and 0f.
    /// </summary>
    int tutorialTextListPos;
    TutorialKinds nowTutorialKind;
    float miniMapPos;
}
