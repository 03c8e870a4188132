/*
 * Sorts defence monster entries by a chosen stat and plays the card-reveal animation for a row of
 * cards. CompareTo picks one field of the entry's battle stats or data by SortType and returns its
 * plain ascending comparison. ShowCardAnimation lays out paired before and after cards in a
 * centred row. It then either spins them in place, swapping each before card for its after card
 * partway through, or fades the after cards out and hides the background.
 */
using CC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class pageDefence : UIMgr
{
    /// <summary>
    /// Values start at 1, so zero or any value outside 1 to 6 reaches the default branch of
    /// CompareTo.
    /// </summary>
    public enum SortType
    {
        eHP = 1,
        eAtk,
        eDef,
        eLv,
        eGet,
        eGrade,
    }

    public partial class MonsterDataAddBattleStat : System.IEquatable<MonsterDataAddBattleStat>, System.IComparable<MonsterDataAddBattleStat>
    {
        /// <summary>
        /// Each case compares this entry to other in ascending order of the chosen field, so a
        /// caller wanting the highest first must reverse the result.
        /// </summary>
        public int CompareTo(MonsterDataAddBattleStat other, SortType monsterSort)
        {
            // A null other makes this entry sort after it.
            if (other == null)
                return 1;

            switch (monsterSort)
            {
                case SortType.eHP:
                    return battleStat.fCalcHP.CompareTo(other.battleStat.fCalcHP);
                case SortType.eAtk:
                    return battleStat.fCalcAtk.CompareTo(other.battleStat.fCalcAtk);
                case SortType.eDef:
                    return battleStat.fCalcDef.CompareTo(other.battleStat.fCalcDef);
                case SortType.eLv:
                    return data.nLevel.CompareTo(other.data.nLevel);
                // eGet compares uID rather than any time field.
                case SortType.eGet:
                    return data.uID.CompareTo(other.data.uID);
                case SortType.eGrade:
                    return data.byGrade.CompareTo(other.data.byGrade);
                // An unrecognised sort type returns 1 for every pair, whichever entry is on the
                // left.
                default:
                    return 1;
            }
        }
    }

    /// <summary>
    /// rtAfter must hold at least as many elements as rtBefore, since both lists are indexed by the
    /// same i up to rtBefore.Count. The timed loops advance by unscaled delta time, so their speed
    /// ignores Time.timeScale.
    /// </summary>
    private IEnumerator ShowCardAnimation(bool bShowBG, List<RectTransform> rtBefore, List<RectTransform> rtAfter)
    {
        goShowCardBG.SetActive(bShowBG);

        for (int i = 0; i < rtBefore.Count; ++i)
        {
            rtBefore[i].gameObject.SetActive(true);
            rtAfter[i].gameObject.SetActive(false);
            // Before cards are made non-interactive so taps cannot reach them during the
            // animation; GetComponent assumes each card carries a CanvasGroup.
            CanvasGroup cg = rtBefore[i].GetComponent<CanvasGroup>();
            cg.blocksRaycasts = false;
            cg.interactable = false;
            cg.alpha = 1;

            rtAfter[i].localScale = rtBefore[i].localScale = Vector3.one;
            rtAfter[i].pivot = rtBefore[i].pivot = new Vector2(0.5f, 0.5f);
            rtAfter[i].localRotation = rtBefore[i].localRotation = Quaternion.Euler(0, 0, 0);

            if (rtBefore.Count == 1)
            {
                rtAfter[i].anchoredPosition = rtBefore[i].anchoredPosition = new Vector2(0, 0);
            }
            else if (rtBefore.Count > 1)
            {
                // Cards sit 300 units apart, centred on x = 0: for three cards, i = 0, 1, 2 gives
                // -300, 0 and 300.
                rtAfter[i].anchoredPosition = rtBefore[i].anchoredPosition = new Vector2((-150) * (rtBefore.Count - 1) + 300 * i, 0);
            }
        }

        float fTime = 0;
        // Two full turns about the Y axis over the one-second eased run.
        float fMaxAngle = 720;
        bool bSideOut = false;

        yield return new WaitForSeconds(0.3f);

        if (!bShowBG)
        {
            while (true)
            {
                // fTime is clamped to 1 so that the eased value can reach its end and stop the
                // loop.
                fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1);
                float fEaseTime = Easing.Cubic.InOut(fTime);

                if (!bSideOut)
                {
                    for (int i = 0; i < rtBefore.Count; ++i)
                        rtBefore[i].localRotation = Quaternion.Euler(0, fMaxAngle * fEaseTime, 0);
                }
                else
                {
                    for (int i = 0; i < rtAfter.Count; ++i)
                        rtAfter[i].localRotation = Quaternion.Euler(0, fMaxAngle * fEaseTime, 0);
                }

                // Past three quarters of the eased turn, the after cards take over at the same
                // rotation and keep spinning while the before cards hide; bSideOut limits this
                // swap and the particle effect to a single occurrence.
                if (fEaseTime > 0.75f && bSideOut == false)
                {
                    for (int i = 0; i < rtBefore.Count; ++i)
                    {
                        rtAfter[i].localRotation = rtBefore[i].localRotation;
                        rtAfter[i].gameObject.SetActive(true);
                        rtBefore[i].gameObject.SetActive(false);
                    }

                    ParticleMgr.Play("UICardSelect", this.transform.position);
                    bSideOut = true;
                }

                if (fEaseTime == 1)
                {
                    break;
                }
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            fTime = 0;

            List<CanvasGroup> arCg = new List<CanvasGroup>();
            for (int i = 0; i < rtAfter.Count; ++i)
            {
                CanvasGroup cg = rtAfter[i].GetComponent<CanvasGroup>();
                cg.blocksRaycasts = false;
                cg.interactable = false;
                cg.alpha = 1;
                arCg.Add(cg);
            }

            while (true)
            {
                // fTime is not clamped here, so alpha runs from 1 down to 0 or slightly below over
                // one second; the frame on which fTime reaches 1 hides every after card and ends
                // the loop.
                fTime = fTime + Time.unscaledDeltaTime;

                for (int i = 0; i < arCg.Count; ++i)
                {
                    arCg[i].alpha = (1 - fTime);

                    if (fTime >= 1)
                    {
                        arCg[i].gameObject.SetActive(false);
                    }
                }

                if (fTime >= 1)
                {
                    break;
                }
                yield return null;
            }

            // The background is hidden only in this branch; in the spin branch it was already set
            // inactive at the start.
            goShowCardBG.SetActive(false);    
        }
    }
}
