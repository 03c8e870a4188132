/*
 * Runs the start screen. A coroutine fades the logo in, holds it, fades the logo and a white
 * overlay out, then blinks the start prompt without end. On the first LateUpdate, each hero,
 * monster and eMawang unit in BData.dictUnit gets its sprites loaded from ResourceMgr. A tap
 * counts only after both the fade and the sprite loading are done; it changes to the title scene
 * once and stops the blink.
 */
using CC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class pageStart : UIMgr
{
    public Text textStart;

    public Image imgLogo;
    public Image imgWhite;
    bool bLoaded = false;
    bool bSettingUnitSprite = false;

    public GameObject goTapTapWarn;
    /// <summary>
    /// Handle of the StartBlink coroutine, kept so that Update can stop its endless blink loop when
    /// leaving the page.
    /// </summary>
    Coroutine cr;

	public Text textDMMWarm;

    /// <summary>
    /// Set on the first accepted tap so that repeated taps cannot start the scene change twice.
    /// </summary>
    bool bChange;

    protected override void Awake()
    {
        base.Awake();
        goTapTapWarn.SetActive(false);
    }

    protected override void Start()
	{
		base.Start();

		textStart.text = BData.GetStrings("UI0036");

		textDMMWarm.gameObject.SetActive(false);

        // bLoaded stays false until this coroutine finishes the logo fade-out.
        cr = StartCoroutine(StartBlink());
        GPGSMgr.single.InitializeGPGS();
    }

    public void LateUpdate()
    {
        // UnitData에 스프라이트 셋팅
        if (!bSettingUnitSprite)
        {
            foreach (KeyValuePair<short, UnitData> kv in BData.dictUnit)
            {
                if (kv.Value.isHero)
                {
                    kv.Value.imgIcon = ResourceMgr.GetHeroSprite(kv.Value.strIcon);
                    kv.Value.imgDie = ResourceMgr.GetHeroSprite(kv.Value.strSpriteDead);
                    kv.Value.imgPrisoner = ResourceMgr.GetHeroSprite(kv.Value.strPrisoner);
                    kv.Value.imgAtk = ResourceMgr.GetHeroSprite(kv.Value.strAtk);
                    kv.Value.imgIdle = ResourceMgr.GetHeroSprite(kv.Value.strSprite);
                }
                else if (kv.Value.isMonster)
                {
                    kv.Value.imgIcon = ResourceMgr.GetMonsterSprite(kv.Value.strIcon);
                    kv.Value.imgDie = ResourceMgr.GetMonsterSprite(kv.Value.strSpriteDead);
                    kv.Value.imgPrisoner = ResourceMgr.GetMonsterSprite(kv.Value.strPrisoner);
                    kv.Value.imgAtk = ResourceMgr.GetMonsterSprite(kv.Value.strAtk);
                    kv.Value.imgIdle = ResourceMgr.GetMonsterSprite(kv.Value.strSprite);
                }
                else if (kv.Value.eUnitType == UnitType.eMawang)
                {
                    kv.Value.imgIcon = ResourceMgr.GetMWSprite(kv.Value.strIcon);
                    kv.Value.imgDie = ResourceMgr.GetMWSprite(kv.Value.strSpriteDead);
                    kv.Value.imgPrisoner = ResourceMgr.GetMWSprite(kv.Value.strPrisoner);
                    kv.Value.imgAtk = ResourceMgr.GetMWSprite(kv.Value.strAtk);
                    kv.Value.imgIdle = ResourceMgr.GetMWSprite(kv.Value.strSprite);
                }
            }

            bSettingUnitSprite = true;
        }
    }

    IEnumerator StartBlink()
    {
        float fTime = 0f;
        Color cl = Color.white;
        cl.a = 0f;

        // fadein
        while (true)
        {         
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            // Alpha follows fTime directly and reaches 1 after one second of unscaled time.
            cl.a = fTime;
            imgLogo.color = cl;

            if (fTime >= 1f)
                break;
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        fTime = 0;

        // fadeout
        while (true)
        {
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1f);
            cl.a = 1 - fTime;
            // The white overlay takes the logo's fading colour, so both disappear together, and
            // imgWhite's own starting colour is replaced on the first frame.
            imgWhite.color = imgLogo.color = cl;

            if (fTime >= 1f)
                break;
            yield return null;
        }

        cl = Color.white;
        cl.a = 0f;
        textStart.color = cl;
        fTime = 0f;
        // From here taps are accepted, provided the sprites are also set.
        bLoaded = true;

        // blink
        while (true)
        {
            fTime += Time.unscaledDeltaTime * 0.5f;
            // fTime gains 0.5 per second and |sin(πt)| repeats for each unit of t, so the prompt
            // fades in and out once every two seconds, starting transparent.
            cl.a = Mathf.Abs(Mathf.Sin(fTime * Mathf.PI));
            textStart.color = cl;
            yield return null;
        }
    }

	protected override void Update()
	{
		base.Update();

        // The tap counts only when the fade has finished, the sprites are set and no scene change
        // has started yet.
        if (Input.GetMouseButtonUp(0) && bLoaded && !bChange && bSettingUnitSprite)
		{
            bChange = true;
            PlaySoundOneShot("Menu3D_pageStart");
            ChangeScene("1_Title", 1f, 1f, Color.gray);
            if (cr != null)
                StopCoroutine(cr);
        }
    }
}
