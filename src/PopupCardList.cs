/*
 * Lists the player's monsters or prisoners as pooled cards, ordered by SortMgr, with a tooltip for
 * the tapped card. Init picks the mode, stores the list and sets up sorting. Refresh sorts and
 * rebuilds the cards, and OnNextSort advances the sort and rebuilds from the stored list for the
 * current mode. Prisoner mode also shows a count against GC.nDungeonPrisoner and a one-time
 * tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using CC;

public class PopupCardList : UIPage
{
    public TutorialControl tutorialControl;
    public Image imgTutorialPrisoner;
    public SortMgr mgrSort;
    ItemType eType;
    bool bAddMW;
    public Text textTitle;
    public List<ScrollItemCard> listCard;
    public RectTransform rtBoard;
    public GameObject goCardCnt;
    public Text textCardCntTitle;
    public Text textCardCnt;
    /// <summary>
    /// Reset reads this to show or hide the counter. Each Init sets it before calling Reset, so the
    /// counter appears only in prisoner mode.
    /// </summary>
    private bool isCardCnt = false;

    List<PlayerMonsterData> listPlayerMonster;
    List<PlayerPrisonerData> listPlayerPrisoner;

    /// <summary>
    /// Returns the first inactive card, or a clone of the first card added to the list. The list
    /// needs at least one card, and the getter does not activate what it returns.
    /// </summary>
    public ScrollItemCard nextCard
    {
        get
        {
            for (int i = 0; i < listCard.Count; i++)
            {
                if (listCard[i].gameObject.activeSelf == false)
                {
                    return listCard[i];
                }
            }

            GameObject newObject = Instantiate(listCard[0].gameObject);

            newObject.transform.SetParent(listCard[0].transform.parent, false);
            newObject.transform.localScale = Vector2.one;
            newObject.transform.localPosition = listCard[0].transform.localPosition;

            ScrollItemCard scrollItemCard = newObject.GetComponent<ScrollItemCard>();

            listCard.Add(scrollItemCard);

            return scrollItemCard;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the page only while it has focus, so a page stacked above it gets the
            // key instead.
            if (UIMgr.focused == this)
            {
                OnClose();
            }
        }
    }

    void Reset()
    {
        // Every rebuild closes an open tutorial and hides the prisoner tutorial image; the
        // prisoner Refresh shows the image again.
        tutorialControl.CloseTutorial();
        imgTutorialPrisoner.gameObject.SetActive(false);
        goCardCnt.SetActive(isCardCnt);

        for (int a = 0; a < listCard.Count; a++)
        {
            listCard[a].gameObject.SetActive(false);
        }
    }

    public void Init(List<PlayerMonsterData> _listData, bool bAddMW = false)
    {
        isCardCnt = false;
        Reset();

        textTitle.text = BData.GetStrings("UI0112");
        eType = ItemType.ePlayerMonster;
        this.bAddMW = bAddMW;

        List<SortMgr.SortType> listSortType = new List<SortMgr.SortType>();
        listSortType.AddRange(mgrSort.listMonsterSortStan);

        mgrSort.Init(listSortType, SortMgr.SortType.eNone, "PuCardListMon");

        listPlayerMonster = _listData;

        Refresh(listPlayerMonster, bAddMW);
    }

    public void Init(List<PlayerPrisonerData> _listData)
    {
        isCardCnt = true;
        Reset();

        textTitle.text = BData.GetStrings("ui_have_prisoner");
        eType = ItemType.ePlayerPrisoner;

        List<SortMgr.SortType> listSortType = new List<SortMgr.SortType>();
        listSortType.AddRange(mgrSort.listPrisonerSrotStan);

        mgrSort.Init(listSortType, SortMgr.SortType.eNone, "PuCardListPrisoner");

        listPlayerPrisoner = _listData;

        Refresh(listPlayerPrisoner);

        textCardCntTitle.text = BData.GetStrings("ui_prisoner");
        // For example, 3 prisoners against a limit of 10 reads "3/10". The count is the size of
        // the list passed in.
        textCardCnt.text = listPlayerPrisoner.Count.ToString("N0") + "/" + GC.nDungeonPrisoner.ToString("N0");
    }

    public void Refresh(List<PlayerMonsterData> listData, bool bAddMW = false)
    {
        // Sorting is skipped until mgrSort has been initialised by Init.
        if (mgrSort != null && mgrSort.isInit)
        {
            mgrSort.Sort(listData);
        }

        Reset();

        // The dataMW card goes first, ahead of the sorted list, and gets no isNew call.
        if (bAddMW)
        {
            ScrollItemCard scrollItemCard = nextCard;
            scrollItemCard.InitUnitCard(CardCmd.ePlayerMonsterDetail, GC.current.dataMW, null);
        }

        for (int a = 0; a < listData.Count; a++)
        {
            ScrollItemCard scrollItemCard = nextCard;
            scrollItemCard.InitUnitCard(CardCmd.ePlayerMonsterDetail, listData[a], null);
            // A card is flagged new when its nGetDay equals GC.nRefDay cast to int.
            scrollItemCard.isNew(listData[a].nGetDay == (int)GC.nRefDay);

        }
    }

    public void Refresh(List<PlayerPrisonerData> listData)
    {
        if (mgrSort != null && mgrSort.isInit)
        {
            mgrSort.Sort(listData);
        }

        Reset();

        for (int a = 0; a < listData.Count; a++)
        {
            ScrollItemCard scrollItemCard = nextCard;
            scrollItemCard.InitPrisonerCard(CardCmd.ePlayerPrisonerView, listData[a].sID, listData[a].uID, 1f, listData[a].isTorture);
            scrollItemCard.isNew(listData[a].nGetDay == (int)GC.nRefDay);
        }

        imgTutorialPrisoner.gameObject.SetActive(true);
        // The key is set right after the tutorial is shown, so later refreshes from sort changes
        // do not open it again.
        if (PlayerPrefs.GetInt("TutorialPlayerPrisonerList", 0) == 0) //포로 리스트 진입 시 튜토리얼
        {
            ShowPrisonerTutorial();
            PlayerPrefs.SetInt("TutorialPlayerPrisonerList", 1);
        }
    }

    public void OnNextSort()
    {
        mgrSort.Next();

        // Any other eType leaves the cards as they are.
        if (eType == ItemType.ePlayerMonster)
        {
            Refresh(listPlayerMonster, bAddMW);
        }
        else if (eType == ItemType.ePlayerPrisoner)
        {
            Refresh(listPlayerPrisoner);
        }
    }

    public void OnClick(ScrollItemCard item)
    {
        // Clears the selection mark on every active card so that only the tapped one stays
        // selected.
        for (int a = 0; a < listCard.Count; a++)
        {
            if (listCard[a].gameObject.activeInHierarchy)
            {
                if (listCard[a].isClick)
                {
                    listCard[a].isClick = false;
                }
            }
        }

        item.isClick = true;

        GC.SetTooltip(item.strTooltip, item.rtTransform, rtBoard, false, rtBoard);
    }

    public void OnClickEquip(ScrollItemCard item)
    {
        // Unlike OnClick, this leaves other cards' selection marks as they are.
        item.isClick = true;

        GC.SetTooltip(item.strEquipTooltip, item.rtTransform, rtBoard, false, rtBoard);
    }

    public void OnClose()
    {
        UIMgr.RemoveTop();
    }

    public void ShowPrisonerTutorial() // 포로도감 튜토리얼.
    {
        tutorialControl.ShowTutorial(TutorialKinds.eCorruptedHero);
    }
}
