/*
 * Pops up a panel announcing a newly acquired relic or book, with its icon, bracketed name and
 * description. Both public entry points feed ShowAnimation. It resets the visuals and restarts a
 * single coroutine. The coroutine fades in, holds, fades out the text, then slides the background
 * and fades the icon before deactivating the object. All timing uses unscaled time, so the popup
 * still plays when Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class GetRelic : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so callers reach the last instance that woke.
    /// </summary>
    public static GetRelic single;
    public Text txtDesc;
    public Image imgBG;
    public Image imgIcon;

    private RectTransform rtBg, rt;

    private float fStartX, fLastX, fStartY, fLastY;
    
    private Vector2 vDefIconPos;

    private Coroutine cr;
    void Awake() {
        single = this;
        imgIcon.color = new Color(0f, 0f, 0f, 0f);
        rtBg = imgBG.transform as RectTransform;
        txtDesc.gameObject.SetActive(false);
        vDefIconPos = imgIcon.rectTransform.anchoredPosition;
        // The starting and ending positions of the slide are captured once from the layout. The
        // horizontal end is 0 and the vertical position stays fixed.
        fStartX = rtBg.anchoredPosition.x;
        fLastX = 0f;
        fStartY = fLastY = rtBg.anchoredPosition.y;
    }

    public void ShowRelicAcquired(RelicKey _eKey) {
        ShowAnimation(BData.GetRelic(_eKey).sprite, BData.GetRelic(_eKey).strName, GC.GetRelicDesc(_eKey));
    }

    public void ShowBookAcquired(BookKey eKey) {
        // Books append a red warning line to their description.
        ShowAnimation(BData.GetBook(eKey).icon, GC.GetBookName(eKey, true), GC.GetBookDesc(eKey) + "\n<color='red'>" + BData.GetStrings("ui_book_warning_read") + "</color>");
    }

    private void ShowAnimation(Sprite sprite, string strName, string strDesc) {
        gameObject.SetActive(true);
        // A new acquisition cancels any popup in progress, so only one runs at a time.
        if (cr != null)
            StopCoroutine(cr);

        imgIcon.sprite = sprite;
        rtBg.gameObject.SetActive(true);
        txtDesc.gameObject.SetActive(true);
        txtDesc.text = "<" + strName + ">\n" + strDesc;
        // The background is sized to fit the text plus 20 units, so 80 units of text give a
        // 100-unit panel.
        rtBg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, txtDesc.preferredHeight + 20);
        imgIcon.rectTransform.anchoredPosition = vDefIconPos;
        imgIcon.rectTransform.localScale = Vector2.one;
        imgIcon.color = new Color(0f, 0f, 0f, 0f);
        cr = StartCoroutine(YieldShowAcquireAnimation());
    }

    void OnDisable() {
        if (cr != null)
            StopCoroutine(cr);
    }

    IEnumerator YieldShowAcquireAnimation() {
        float fTime = 0;
        float fRate = 0f;
        float fMoveX = fLastX - fStartX;
        float fMoveY = fLastY - fStartY;

        // 켜짐
        fTime = 0;
        Color color = txtDesc.color;
        Color whiteColor = Color.white;
        color.a = 0f;
        whiteColor.a = 0f;
        txtDesc.gameObject.SetActive(true);
        txtDesc.color = color;

        while (true) {
            // Alpha rises by three per second, so the fade-in takes about a third of a second.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1f);
            color.a = fTime;
            whiteColor.a = fTime;
            imgIcon.color = whiteColor;
            txtDesc.color = color;
            if (fTime == 1f) break;
            yield return null;
        }

        yield return new WaitForSecondsRealtime(2f);

        fTime = 0;
        // This loop fades only the text. The icon keeps full alpha until the slide below.
        while (true) {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 3f, 1f);
            color.a = 1f - fTime;
            whiteColor.a = 1f - fTime;
            txtDesc.color = color;
            if (fTime == 1f) break;
            yield return null;
        }

        fMoveX = fStartX - fLastX;
        fMoveY = fStartY - fLastY;
        fTime = 0;

        // The slide runs at 1.5 per second, about 0.67 seconds. Exponential ease-out makes most of
        // the motion happen early, and x moves from fLastX to fStartX.
        while (true) {
            fTime = Mathf.Clamp(fTime + Time.unscaledDeltaTime * 1.5f, 0f, 1f);
            fRate = Easing.Exponential.Out(fTime);
            color.a = 1 - fRate;
            whiteColor.a = 1 - fRate;
            imgIcon.color = whiteColor;
            rtBg.anchoredPosition = new Vector2(fLastX + fMoveX * fRate, fStartY + fMoveY * fRate);
            if (fRate == 1f) break;
            yield return null;
        }
        // The background is hidden before the root object is deactivated, and ShowAnimation turns
        // both back on.
        rtBg.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }
}
