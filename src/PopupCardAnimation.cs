/*
 * Plays short card animations in a popup: merging two or three cards into a result card, flipping
 * one card into another, showing a gained gold or soul count, shrinking removed cards away, and
 * fading the popup out. Cards come from the listCard pool through nextCard, and the combine and
 * change Start methods call Reset first, so the pool is handed out from its first card again.
 * Those methods fill cards with data and launch coroutines, and the combine coroutines end by
 * starting CardChangeAnimation on the merged card. Tweens step with unscaled time, while the waits
 * use WaitForSeconds and so follow Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class PopupCardAnimation : UIPage
{
    public Image imgBG;
    public Image imgGoods;
    public Text textGoodsCnt;
    public Outline outlineGoodsText;
    /// <summary>
    /// Pool of card views. The first entry is the template that gets cloned when every card is in
    /// use, so the list must hold at least one card.
    /// </summary>
    public List<ScrollItemCard> listCard;

    private int nMaxY = 100;
    private int nMaxX = 200;
    private int nMinY = -100;
    private int nMinX = -200;

    /// <summary>
    /// Returns the first pooled card whose GameObject is inactive. If there is none, it clones the
    /// first card under the same parent, with unit scale and the first card's local position, and
    /// adds the clone to the pool. A card counts as free only while it is inactive, and this getter
    /// does not activate it. Calling it twice with nothing activated in between returns the same
    /// card.
    /// </summary>
    ScrollItemCard nextCard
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

    protected override void Awake()
    {
        base.Awake();

        // Hides the pooled cards and the goods display as soon as the page loads, before any Start
        // call.
        Reset();
    }

    /// <summary>
    /// Hides every pooled card so nextCard hands them out again from the start of the list, with the
    /// scale, rotation and centre anchors that the remove animation changes put back.
    /// </summary>
    void Reset()
    {
        for (int a = 0; a < listCard.Count; a++)
        {
            listCard[a].gameObject.SetActive(false);
            listCard[a].rtTransform.localScale = Vector3.one;
            listCard[a].rtTransform.localRotation = Quaternion.identity;
            listCard[a].rtTransform.anchorMin = listCard[a].rtTransform.anchorMax = new Vector2(0.5f, 0.5f);
        }

        imgGoods.gameObject.SetActive(false);
        textGoodsCnt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits fDelay seconds of scaled time, then plays the named sound once through UIMgr.
    /// </summary>
    System.Collections.IEnumerator PlaySound(string strSound, float fDelay = 0f)
    {
        yield return new WaitForSeconds(fDelay);
        UIMgr.PlaySoundOneShot(strSound);
    }

    /// <summary>
    /// Three cards merge into dataAfter: four cards are taken in order, the first three are
    /// animated by ThreeCardCombineAnimation and the fourth is shown as the result. An empty
    /// strSound skips the sound; otherwise it plays one second in, which is after the 0.3 s pause
    /// and the 0.5 s slide.
    /// </summary>
    public void StartCombineMonsterAndMonster(PlayerMonsterData data1, PlayerMonsterData data2, PlayerMonsterData data3, PlayerMonsterData dataAfter, string strSound = "")
    {
        Reset();

        ScrollItemCard scrollItemCard1 = nextCard;
        scrollItemCard1.InitUnitCard(CardCmd.ePlayerMonsterDetail, data1, null);

        ScrollItemCard scrollItemCard2 = nextCard;
        scrollItemCard2.InitUnitCard(CardCmd.ePlayerMonsterDetail, data2, null);

        ScrollItemCard scrollItemCard3 = nextCard;
        scrollItemCard3.InitUnitCard(CardCmd.ePlayerMonsterDetail, data3, null);

        ScrollItemCard scrollItemCard4 = nextCard;
        scrollItemCard4.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataAfter, null);

        StartCoroutine(ThreeCardCombineAnimation(scrollItemCard1.rtTransform, scrollItemCard2.rtTransform, scrollItemCard3.rtTransform, scrollItemCard4.rtTransform));

        if (strSound.Length > 0)
        {
            StartCoroutine(PlaySound(strSound, 1f));
        }
    }

    public void StartCombineMonsterAndMonster(PlayerMonsterData data1, PlayerMonsterData data2, PlayerMonsterData dataAfter, string strParticle = "", string strSound = "")
    {
        Reset();

        ScrollItemCard scrollItemCard1 = nextCard;
        scrollItemCard1.InitUnitCard(CardCmd.ePlayerMonsterDetail, data1, null);

        ScrollItemCard scrollItemCard2 = nextCard;
        scrollItemCard2.InitUnitCard(CardCmd.ePlayerMonsterDetail, data2, null);

        ScrollItemCard scrollItemCard3 = nextCard;
        scrollItemCard3.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataAfter, null);

        StartCoroutine(TwoCardCombineAnimation(scrollItemCard1.rtTransform, scrollItemCard2.rtTransform, scrollItemCard3.rtTransform));

        if (strParticle.Length > 0)
        {
            // The particle position is the result card's world position at call time, and the
            // effect fires two seconds later.
            PlayParticle(strParticle, scrollItemCard3.transform.position, 2f);
        }

        if (strSound.Length > 0)
        {
            StartCoroutine(PlaySound(strSound, 1f));
        }
    }

    /// <summary>
    /// Same flow as the three-monster merge, with room cards set up by InitRoomCard.
    /// </summary>
    public void StartCombineRoomAndRoom(PlayerAreaData data1, PlayerAreaData data2, PlayerAreaData data3, PlayerAreaData dataAfter, string strSound = "")
    {
        Reset();

        ScrollItemCard scrollItemCard1 = nextCard;
        scrollItemCard1.InitRoomCard(CardCmd.ePlayerRoomDetail, data1, false);

        ScrollItemCard scrollItemCard2 = nextCard;
        scrollItemCard2.InitRoomCard(CardCmd.ePlayerRoomDetail, data2, false);

        ScrollItemCard scrollItemCard3 = nextCard;
        scrollItemCard3.InitRoomCard(CardCmd.ePlayerRoomDetail, data3, false);

        ScrollItemCard scrollItemCard4 = nextCard;
        scrollItemCard4.InitRoomCard(CardCmd.ePlayerRoomDetail, dataAfter, false);

        StartCoroutine(ThreeCardCombineAnimation(scrollItemCard1.rtTransform, scrollItemCard2.rtTransform, scrollItemCard3.rtTransform, scrollItemCard4.rtTransform));

        if (strSound.Length > 0)
        {
            StartCoroutine(PlaySound(strSound, 1f));
        }
    }

    public void StartCombineRoomAndRoom(PlayerAreaData data1, PlayerAreaData data2, PlayerAreaData dataAfter, string strSound = "")
    {
        Reset();

        ScrollItemCard scrollItemCard1 = nextCard;
        scrollItemCard1.InitRoomCard(CardCmd.ePlayerRoomDetail, data1, false);

        ScrollItemCard scrollItemCard2 = nextCard;
        scrollItemCard2.InitRoomCard(CardCmd.ePlayerRoomDetail, data2, false);

        ScrollItemCard scrollItemCard3 = nextCard;
        scrollItemCard3.InitRoomCard(CardCmd.ePlayerRoomDetail, dataAfter, false);

        StartCoroutine(TwoCardCombineAnimation(scrollItemCard1.rtTransform, scrollItemCard2.rtTransform, scrollItemCard3.rtTransform));

        if (strSound.Length > 0)
        {
            StartCoroutine(PlaySound(strSound, 1f));
        }
    }

    /// <summary>
    /// Slides two cards together and hands the survivor to CardChangeAnimation at speed 1.5. rt1 is
    /// pivoted on its right edge and rt2 on its left, so at -20 and 20 they sit side by side with a
    /// 40-unit gap. At ±fSizeHalf each one covers the centre. For example, with width 200, rt1's
    /// right edge moves from -20 to 100 and rt2's left edge from 20 to -100, so both end up
    /// spanning -100..100.
    /// </summary>
    IEnumerator TwoCardCombineAnimation(RectTransform rt1, RectTransform rt2, RectTransform rtAfter)
    {
        rtAfter.gameObject.SetActive(false);
        rt1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(true);

        rt1.pivot = new Vector2(1f, 0.5f);
        rt2.pivot = new Vector2(0f, 0.5f);

        rt1.anchoredPosition = new Vector2(-20f, 0f);
        rt2.anchoredPosition = new Vector2(20f, 0f);

        yield return new WaitForSeconds(0.3f);

        float fTime = 0f;
        float fRate = 0f;

        // The width is read from rt1 only, so both cards are taken to share one width.
        float fSizeHalf = rt1.sizeDelta.x * 0.5f;

        while (true)
        {
            // Doubling the unscaled delta makes the slide last 0.5 s. Mathf.Min pins fTime to
            // exactly 1f, which the equality test below relies on to end the loop.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);

            fRate = Easing.Exponential.In(fTime);

            rt1.anchoredPosition = new Vector2(fSizeHalf * fRate, 0f);
            rt2.anchoredPosition = new Vector2(-fSizeHalf * fRate, 0f);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }

        // rt1 is now hidden under rt2. rt2 is re-pivoted to its centre at the origin, which leaves
        // it in the same place, so the Y spin in CardChangeAnimation turns it about its middle.
        rt1.gameObject.SetActive(false);

        rt2.pivot = new Vector2(0.5f, 0.5f);
        rt2.anchoredPosition = Vector2.zero;

        StartCoroutine(CardChangeAnimation(rt2, rtAfter, 1.5f));
    }

    /// <summary>
    /// Three cards start touching in a row, and the outer two slide over the middle one. With
    /// half-width h, rt1 (right-edge pivot at -h) spans -3h..-h, rt2 spans -h..h, and rt3
    /// (left-edge pivot at h) spans h..3h. The term h*(2*fRate-1) moves rt1's pivot from -h to h
    /// and rt3's from h to -h, so both finish covering rt2. For example, with h=100, rt1's right
    /// edge goes from -100 to 100.
    /// </summary>
    IEnumerator ThreeCardCombineAnimation(RectTransform rt1, RectTransform rt2, RectTransform rt3, RectTransform rtAfter)
    {
        rtAfter.gameObject.SetActive(false);
        rt1.gameObject.SetActive(true);
        rt2.gameObject.SetActive(true);
        rt3.gameObject.SetActive(true);

        rt1.pivot = new Vector2(1f, 0.5f);
        rt3.pivot = new Vector2(0f, 0.5f);
        rt2.pivot = new Vector2(0.5f, 0.5f);

        float fSizeHalf = rt1.sizeDelta.x * 0.5f;

        rt1.anchoredPosition = new Vector2(-fSizeHalf, 0f);
        rt3.anchoredPosition = new Vector2(fSizeHalf, 0f);
        rt2.anchoredPosition = new Vector2(0f, 0f);

        yield return new WaitForSeconds(0.3f);

        float fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2f, 1f);

            fRate = Easing.Exponential.In(fTime);

            rt1.anchoredPosition = new Vector2(fSizeHalf * (2f * fRate - 1f), 0f);
            rt3.anchoredPosition = new Vector2(-fSizeHalf * (2f * fRate - 1f), 0f);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }

        // Both covered cards are hidden, and rt3 is centred to play the change into the result, as
        // in the two-card path.
        rt1.gameObject.SetActive(false);
        rt2.gameObject.SetActive(false);

        rt3.pivot = new Vector2(0.5f, 0.5f);
        rt3.anchoredPosition = Vector2.zero;

        StartCoroutine(CardChangeAnimation(rt3, rtAfter, 1.5f));
    }

    /// <summary>
    /// Turns a prisoner card into a monster card with one flip at default speed; the sound, when
    /// given, plays after one second.
    /// </summary>
    public void StartCardChangePrisonerToMonster(PlayerPrisonerData dataPrisoner, PlayerMonsterData dataMonster, string strSound = "")
    {
        Reset();

        ScrollItemCard scrollItemCard1 = nextCard;
        scrollItemCard1.InitPrisonerCard(CardCmd.ePlayerPrisonerView, dataPrisoner.sID, dataPrisoner.uID, 1f, false);

        ScrollItemCard scrollItemCard2 = nextCard;
        scrollItemCard2.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataMonster, null);

        StartCoroutine(CardChangeAnimation(scrollItemCard1.rtTransform, scrollItemCard2.rtTransform));

        if (strSound.Length > 0)
        {
            StartCoroutine(PlaySound(strSound, 1f));
        }
    }

    public void StartCardChangeMonsterToEquipment(PlayerMonsterData dataMonster, PlayerEquipmentData dataEquipment, string strSound = "")
    {
        Reset();

        ScrollItemCard scrollItemCard1 = nextCard;
        scrollItemCard1.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataMonster, null);

        ScrollItemCard scrollItemCard2 = nextCard;
        scrollItemCard2.InitEquipmentCard(CardCmd.eEquipmentDetail, dataEquipment);

        StartCoroutine(CardChangeAnimation(scrollItemCard1.rtTransform, scrollItemCard2.rtTransform));

        if (strSound.Length > 0)
        {
            StartCoroutine(PlaySound(strSound, 1f));
        }
    }

    /// <summary>
    /// Spins rtBefore two full turns about Y with an ease-in, swaps it for rtAfter, spins rtAfter
    /// two more turns with an ease-out, holds for 0.5 s and then hides rtAfter. Since 720 degrees
    /// is the same pose as 0, each card starts and ends facing front. fSpeed scales only the first
    /// spin: at 1.5 it lasts about 0.67 s of unscaled time, while the second spin always takes 1 s.
    /// </summary>
    IEnumerator CardChangeAnimation(RectTransform rtBefore, RectTransform rtAfter, float fSpeed = 1f)
    {
        rtAfter.gameObject.SetActive(false);
        rtBefore.gameObject.SetActive(true);

        float fDefRoY = 720f;
        rtAfter.localRotation = Quaternion.Euler(0f, fDefRoY, 0f);

        float fTime = 0f;
        float fRate = 0f;

        bool bChange = false;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime*fSpeed, 1f);

            fRate = Easing.Cubic.In(fTime);

            rtBefore.localRotation = Quaternion.Euler(0f, fDefRoY * fRate, 0f);

            // The loop ends on the eased value rather than on fTime. Since fTime stops at 1, this
            // needs Easing.Cubic.In to return at least 1 for an input of 1.
            if (fRate >= 1f)
            {
                break;
            }

            yield return null;
        }

        rtAfter.gameObject.SetActive(true);
        rtBefore.gameObject.SetActive(false);

        fTime = 0f;
        fRate = 0f;

        rtAfter.localRotation = Quaternion.Euler(0f, fDefRoY, 0f);

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            fRate = Easing.Cubic.Out(fTime);

            rtAfter.localRotation = Quaternion.Euler(0f, fDefRoY * fRate, 0f);

            if (fRate >= 1f)
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        rtAfter.gameObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Sets up an icon that drops in with a count. Gold and soul choose the sprite and outline
    /// colour; any other type keeps the sprite and colour the previous call left. "N0" formats with
    /// group separators and no decimals, so 12345 becomes "12,345" under a comma-grouping culture.
    /// </summary>
    public void StartGetGoodsAni(CC.ItemType eType, int nCnt, float fDelayTime = 0f)
    {
        textGoodsCnt.text = nCnt.ToString("N0");

        switch (eType)
        {
            case ItemType.eGold:
                {
                    imgGoods.sprite = ResourceMgr.GetEtcSprite("coin");
                    outlineGoodsText.effectColor = new Color(1f, 0.71f, 0.14f);
                }
                break;
            case ItemType.eSoul:
                {
                    imgGoods.sprite = ResourceMgr.GetEtcSprite("soul");
                    outlineGoodsText.effectColor = new Color(0.69f, 0.01f, 0.95f);
                }
                break;
        }

        StartCoroutine(GetGoodsAnimation(imgGoods.rectTransform, textGoodsCnt, fDelayTime));
    }

    /// <summary>
    /// The icon starts 700 units above centre with the count transparent. After fDelayTime it drops
    /// to centre, the count fades in over 1 s, and both fade out over 1 s before being hidden. The
    /// fades act on the imgGoods and textGoodsCnt fields.
    /// </summary>
    IEnumerator GetGoodsAnimation(RectTransform rt, Text textCnt, float fDelayTime = 0f)
    {
        rt.anchoredPosition = new Vector2(0f, 700f);

        textGoodsCnt.color = new Color(1f, 1f, 1f, 0f);
        imgGoods.color = Color.white;

        imgGoods.gameObject.SetActive(true);
        textGoodsCnt.gameObject.SetActive(true);

        yield return new WaitForSeconds(fDelayTime);

        float fTime = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 2.5f, 1f);

            // Lerping from the current position toward zero each frame gives a fast start that
            // slows near the centre. At rate 2.5, fTime reaches 1 after 0.4 s, and the lerp lands
            // exactly on zero.
            rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, Vector2.zero, fTime);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }

        fTime = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            textGoodsCnt.color = new Color(1f, 1f, 1f, fTime);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }

        fTime = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            textGoodsCnt.color = new Color(1f, 1f, 1f, 1f - fTime);
            // The icon fades out with the count; the next run shows it again.
            imgGoods.color = new Color(1f, 1f, 1f, 1f - fTime);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }

        imgGoods.gameObject.SetActive(false);
        textGoodsCnt.gameObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// Builds one prisoner card per entry and sends them to SettingRemoveCard. Reset is not called
    /// here, so cards still active from an earlier animation are not reused.
    /// </summary>
    public void StartRemoveCardAni(List<PlayerPrisonerData> listData)
    {
        List<RectTransform> listRt = new List<RectTransform>();

        for (int a = 0; a < listData.Count; a++)
        {
            ScrollItemCard scrollItemCard = nextCard;
            scrollItemCard.InitPrisonerCard(CardCmd.ePlayerPrisonerView, listData[a].sID, 0, 1f, false);
            // Disabling the button keeps the cards from reacting to taps while they are being
            // removed.
            scrollItemCard.btnCard.enabled = false;
            listRt.Add(scrollItemCard.rtTransform);
        }

        SettingRemoveCard(listRt);
    }

    /// <summary>
    /// Monster version, shown with the ePlayerMonView command.
    /// </summary>
    public void StartRemoveCardAni(List<PlayerMonsterData> listData)
    {
        List<RectTransform> listRt = new List<RectTransform>();

        for (int a = 0; a < listData.Count; a++)
        {
            ScrollItemCard scrollItemCard = nextCard;
            scrollItemCard.InitUnitCard(CardCmd.ePlayerMonView, listData[a], null);
            scrollItemCard.btnCard.enabled = false;
            listRt.Add(scrollItemCard.rtTransform);
        }

        SettingRemoveCard(listRt);
    }

    public void StartRemoveEquipmentCardAni(List<PlayerEquipmentData> listData)
    {
        List<RectTransform> listRt = new List<RectTransform>();

        for (int a = 0; a < listData.Count; a++)
        {
            ScrollItemCard scrollItemCard = nextCard;
            scrollItemCard.InitEquipmentCard(CardCmd.eEquipmentDetail, listData[a]);
            scrollItemCard.btnCard.enabled = false;
            listRt.Add(scrollItemCard.rtTransform);
        }

        SettingRemoveCard(listRt);
    }

    /// <summary>
    /// With two or more cards, each is anchored and pivoted at the parent's left-middle and placed
    /// 90 units after the previous one, starting at 20, so three cards sit at x = 20, 110 and 200.
    /// A single card keeps its current anchors and pivot. The list must hold at least one card,
    /// because RemoveAnimation indexes its last entry.
    /// </summary>
    public void SettingRemoveCard(List<RectTransform> listRt)
    {
        if (listRt.Count > 1)
        {
            for (int a = 0; a < listRt.Count; a++)
            {
                listRt[a].pivot = new Vector2(0f, 0.5f);

                listRt[a].anchorMax = new Vector2(0f, 0.5f);
                listRt[a].anchorMin = new Vector2(0f, 0.5f);

                listRt[a].anchoredPosition = new Vector2(20 + 90 * a, 0f);
            }
        }

        StartCoroutine(RemoveAnimation(listRt, 1f));
    }

    /// <summary>
    /// After 0.5 s, a multi-card list is drawn together to one point and every card but the last is
    /// hidden. The last card then spins 720 degrees about Z while its scale falls from 1 to 0 over
    /// 1 s. It is left active at scale zero until Reset restores its scale, rotation and anchors.
    /// </summary>
    System.Collections.IEnumerator RemoveAnimation(List<RectTransform> listRt, float fSpeed)
    {
        float fTime = 0f;
        float fRate = 0f;

        yield return new WaitForSeconds(0.5f);

        if (listRt.Count > 1)
        {
            // The target is a localPosition, relative to the parent's pivot, so it does not depend
            // on the left anchors set in SettingRemoveCard.
            Vector2 vCenter = new Vector2(-120, 0);

            while (true)
            {
                fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

                for (int a = 0; a < listRt.Count; a++)
                {
                    // Lerping from each card's current position makes the cards converge in
                    // shrinking steps and land exactly on vCenter when fTime reaches 1 after 1 s.
                    listRt[a].localPosition = Vector2.Lerp(listRt[a].localPosition, vCenter, fTime);
                }

                if (fTime == 1f)
                {
                    break;
                }

                yield return null;
            }

            for (int a = 0; a < listRt.Count - 1; a++)
            {
                listRt[a].gameObject.SetActive(false);
            }
        }

        int nMaxIdx = listRt.Count - 1;
        fTime = 0f;

        listRt[nMaxIdx].pivot = new Vector2(0.5f, 0.5f);

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            fRate = Easing.Cubic.Out(fTime);
            // This is an inverted ease-out: fRate runs from 1 to 0, fast at first, and drives both
            // the rotation (720 down to 0 degrees) and the scale.
            fRate = 1f - fRate;

            listRt[nMaxIdx].localRotation = Quaternion.Euler(0f, 0f, 720f * fRate);
            listRt[nMaxIdx].localScale = new Vector2(fRate, fRate);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }
    }

    public void ExitPopup(float fDelay = 0f)
    {
        StartCoroutine(PopupExitAnimation(fDelay));
    }

    /// <summary>
    /// Fades the background alpha from 1 to 0 over 1 s after fDelay, then removes this popup
    /// through UIMgr.
    /// </summary>
    IEnumerator PopupExitAnimation(float fDelay = 0f)
    {
        yield return new WaitForSeconds(fDelay);

        float fTime = 0f;
        float fRate = 0f;

        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);

            // The colour is forced to black, so any other tint on imgBG is replaced as it fades.
            imgBG.color = new Color(0f, 0f, 0f, 1f - fTime);

            if (fTime == 1f)
            {
                break;
            }

            yield return null;
        }

        UIMgr.RemovePopup(this);
    }

    IEnumerator PlayParticleAnimation(string strParticle, Vector3 vPosition, float fDelay = 0f)
    {
        yield return new WaitForSeconds(fDelay);
        ParticleMgr.Play(strParticle, vPosition);
    }

    /// <summary>
    /// Plays the named particle at vPosition after fDelay seconds, using the position passed at
    /// call time.
    /// </summary>
    public void PlayParticle(string strParticle, Vector3 vPosition, float fDelay = 0f)
    {
        StartCoroutine(PlayParticleAnimation(strParticle, vPosition, fDelay));
    }
}
