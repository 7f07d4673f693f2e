/*
 * Runs the chest popup, where a default window offers four ways to get rewards and a reward window
 * plays the opening animation. Start fills the localized texts, calls Init and starts the two
 * endless chest-light blinks. Init reads three cooldowns from GameManager, and a one-second Invoke
 * loop counts them down and redraws the buttons. Ad buttons pass GetCoinReward or GetGemReward to
 * the ad manager as the callback, while the card buttons grant directly. Every grant goes through
 * a ShowRewardData overload, which charges and saves the reward, swaps windows, fades in a chest,
 * then reveals halos, items and finally the confirm button, whose OnConfirm returns to Init.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestPopup : Popup
{
    /// <summary>
    /// Sprite names set on the three free-reward buttons: the first while a cooldown runs, the
    /// second once it reaches zero.
    /// </summary>
    const string btnDisableSpriteName = "popup button_01";
    const string btnEnableSpriteName = "popup button_03";
    //UI

    public UILabel chestTitleLabel;

    public UILabel coinChestLabel;
    public UILabel coinDescLabel;
    public UILabel coinBtnLabel;

    public UILabel gemChestLabel;
    public UILabel gemDescLabel;
    public UILabel gemBtnLabel;

    public UILabel freeCardLabel;
    public UILabel freeCardDescLabel;
    public UILabel freeCardBtnLabel;

    public UILabel gemCardLabel;
    public UILabel gemCardDescLabel;
    public UILabel gemCardBtnLabel;

    public UISprite btnCoinSprite;
    public UISprite btnGemSprite;
    public UISprite btnCardSprite;


    /// <summary>
    /// Cooldowns in seconds, refreshed from GameManager by Init and lowered by one on each
    /// TickRemainTime call; any value above zero makes the matching button handler return at once.
    /// </summary>
    int remainCoinTime = 0;
    int remainGemTime = 0;
    int remainCardTime = 0;

    public GameObject defaultWindow;
    public GameObject rewardWindow;

    /// <summary>
    /// Slot 0 shows a single reward; the array form of ShowRewardData fills slots by index, and the
    /// multi-reward reveal lays out every slot in a grid of rowNum columns.
    /// </summary>
    public ChestRewardItem[] rewardItems;
    public UISprite halo1;
    public UISprite halo2;
    public UISprite goldChestSprite;
    public UISprite bronzeChestSprite;
    public UISprite goldChestLightSprite;
    public UISprite bronzeChestLightSprite;
    public UILabel btnConfirmLabel;
    public GameObject btnConfirmObj;
    /// <summary>
    /// Reveal layout: items fly from rewardItemsInitStartPos to rewardItemsCenterPos when alone, or
    /// to grid cells offset from rewardItemsTargetStartPos by the two gap sizes.
    /// </summary>
    public Vector3 rewardItemsInitStartPos;
    public Vector3 rewardItemsTargetStartPos;
    public int rewardItemsGapWidth;
    public int rewardItemsGapHeight;
    public int rowNum;
    public Vector3 rewardItemsCenterPos;


    public override void Start()
    {
        base.Start();
        chestTitleLabel.text = GameManager.Instance.GetText("chest_name");

        coinChestLabel.text = GameManager.Instance.GetText("coin_chest_name");
        // The coin chest description quotes the current monster's total HP as the coin amount.
        ulong coinamount = BattleManager.Instance.currentMonsterInfo.totalHp;
        coinDescLabel.text = string.Format(GameManager.Instance.GetText("coin_chest_desc"),GameManager.Instance.GetNumText(coinamount));

        gemChestLabel.text = GameManager.Instance.GetText("gem_chest_name");
        // Quotes the amount of the last gemRate entry.
        gemDescLabel.text = string.Format(GameManager.Instance.GetText("gem_chest_desc"), GameManager.Instance.gemRate[GameManager.Instance.gemRate.Length-1].amount);

        freeCardLabel.text = GameManager.Instance.GetText("crew_card");
        freeCardDescLabel.text = GameManager.Instance.GetText("free_card_desc");

        gemCardLabel.text = GameManager.Instance.GetText("crew_card");
        gemCardDescLabel.text = GameManager.Instance.GetText("gem_card_desc");
        gemCardBtnLabel.text = GameManager.Instance.crewCardGem.ToString();

        btnConfirmLabel.text = GameManager.Instance.GetText("confirm");
        // The blink loops are started only here and not in Init, so returning from a reward
        // through OnConfirm does not start another pair of loops.
        Init();
        BlingBronzeLight();
        BlingGoldLight();
    }
    private void Init()
    {
        defaultWindow.SetActive(true);
        rewardWindow.SetActive(false);

        remainCoinTime = GameManager.Instance.GetFreeCoinRemainTime();
        remainGemTime = GameManager.Instance.GetFreeGemRemainTime();
        remainCardTime = GameManager.Instance.GetFreeCardRemainTime();

        UpdateBtns();
        // Cancelling first keeps a single pending tick; without it each OnConfirm would add
        // another one-second loop and the cooldowns would drop faster than one per second.
        CancelInvoke("TickRemainTime");
        Invoke("TickRemainTime", 1f);
    }
    /// <summary>
    /// Reschedules itself once per second; the counts stop at zero and never go negative.
    /// </summary>
    void TickRemainTime()
    {
        if (remainCoinTime > 0)
            remainCoinTime -= 1;
        if (remainGemTime > 0)
            remainGemTime -= 1;
        if (remainCardTime > 0)
            remainCardTime -= 1;
        UpdateBtns();
        CancelInvoke("TickRemainTime");
        Invoke("TickRemainTime", 1f);
    }

    /// <summary>
    /// Each button shows its countdown and the disabled sprite while its time is above zero; at
    /// zero it shows a confirm text for premium players or an advertisement prompt otherwise, with
    /// the enabled sprite.
    /// </summary>
    void UpdateBtns()
    {
        if (remainCoinTime > 0)
        {
            coinBtnLabel.text = GameManager.Instance.GetMinSecString(remainCoinTime);
            btnCoinSprite.spriteName = btnDisableSpriteName;
        }
        else
        {
            if (GameManager.Instance.IsPremium)
            {
                coinBtnLabel.text = GameManager.Instance.GetText("confirm");
            }
            else
            {
                coinBtnLabel.text = GameManager.Instance.GetText("view_advertisement");
            }
            btnCoinSprite.spriteName = btnEnableSpriteName;
        }
        if (remainGemTime > 0)
        {
            gemBtnLabel.text = GameManager.Instance.GetMinSecString(remainGemTime);
            btnGemSprite.spriteName = btnDisableSpriteName;
        }
        else
        {
            if (GameManager.Instance.IsPremium)
            {
                gemBtnLabel.text = GameManager.Instance.GetText("confirm");
            }
            else
            {
                gemBtnLabel.text = GameManager.Instance.GetText("view_advertisement");
            }
            btnGemSprite.spriteName = btnEnableSpriteName;
        }
        if (remainCardTime > 0)
        {
            // Card cooldowns can pass an hour, so from 3600 seconds up the hour format is used;
            // e.g. 4000 goes to GetHourSecString and 3599 to GetMinSecString.
            if (remainCardTime >= 3600)
            {
                freeCardBtnLabel.text = GameManager.Instance.GetHourSecString(remainCardTime);
            }
            else
            {
                freeCardBtnLabel.text = GameManager.Instance.GetMinSecString(remainCardTime);
            }
            btnCardSprite.spriteName = btnDisableSpriteName;
        }
        else
        {
            if (GameManager.Instance.IsPremium)
            {
                freeCardBtnLabel.text = GameManager.Instance.GetText("confirm");
            }
            else
            {
                freeCardBtnLabel.text = GameManager.Instance.GetText("view_advertisement");
            }
            btnCardSprite.spriteName = btnEnableSpriteName;
        }
    }

    public void OnCoinBtn()
    {
        if (remainCoinTime > 0)
            return;
        // The reward is granted only through GetCoinReward, handed to the ad manager as the
        // callback.
        ShowVideoAd(VideoAdCall.BOX_COIN ,new UnicornCallback(GetCoinReward));
    }
    private void ShowVideoAd(VideoAdCall callPos,UnicornCallback callback)
    {
        GameManager.Instance.adManager.ShowVideoAd(callPos, callback);
    }
    private void GetCoinReward()
    {
        
        // Coin rewards open the bronze chest; gem rewards below open the gold one.
        RewardData data = GameManager.Instance.GetCoinRewardData();
        ShowRewardData(true, data);
        StartCoroutine(UpdateChestQuest());
    }
    private void GetGemReward()
    {
        RewardData data = GameManager.Instance.GetGemRewardData();
        ShowRewardData(false, data);
        StartCoroutine(UpdateChestQuest());
    }

    /// <summary>
    /// Waits one physics step before counting the chest toward the CHEST quest.
    /// </summary>
    IEnumerator UpdateChestQuest()
    {
        GameManager.Log("UpdateChestQuest!");
        yield return new WaitForFixedUpdate();
        GameManager.Log("UpdateChestQuest!!");
        GameManager.Instance.UpdateQuest(QuestType.CHEST, 1, 0);
    }

    /// <summary>
    /// Shows the free card reward one physics step after the click, following the quest update in
    /// OnFreeCardBtn.
    /// </summary>
    IEnumerator DelayShowRewardData(RewardData reward)
    {
        yield return new WaitForFixedUpdate();
        ShowRewardData(false, reward);
    }
    public void OnGemBtn()
    {
        if (remainGemTime > 0)
            return;
        ShowVideoAd(VideoAdCall.BOX_GEM, new UnicornCallback(GetGemReward));
    }
    public void OnFreeCardBtn()
    {
        if (remainCardTime > 0)
            return;
        // Unlike the ad rewards, the quest is updated at once and the card is granted without a
        // video.
        GameManager.Instance.UpdateQuest(QuestType.CHEST, 1, 0);
        RewardData cardReward = GameManager.Instance.GetFreeCardRewardData();
        StartCoroutine(DelayShowRewardData(cardReward));
    }

    public void OnGemCardBtn()
    {
        // Nothing happens when UseGem returns false; otherwise the gem card rewards go through the
        // array overload and open the gold chest.
        if (GameManager.Instance.UseGem(GameManager.Instance.crewCardGem))
        {
            GameManager.Instance.UpdateQuest(QuestType.CHEST, 1, 0);
            ShowRewardData(GameManager.Instance.GetGemCardRewardData());
        }
    }

    public void OnConfirm()
    {
        Init();
    }

    /// <summary>
    /// Single-reward path: charges the reward, fills slot 0 only, starts the animation and saves
    /// player data.
    /// </summary>
    void ShowRewardData(bool bronzeChest, RewardData data)
    {
        GameManager.Instance.ChargeRewardData(data);
        rewardItems[0].SetData(data);
        ShowRewardWindow();
        ShowRewardAnimation(true, bronzeChest);
        GameManager.Instance.SavePlayerData();
    }

    void SpinTransform(Transform tr, float duration)
    {
        // Stops the loop once the reward window is hidden, e.g. after OnConfirm, since each lap's
        // OnComplete calls this method again.
        if (!rewardWindow.activeSelf)
            return;
        tr.localEulerAngles = Vector3.zero;
        // A new reward within a lap kills the old loop's lap, so one loop turns each halo.
        List<Tween> laps = DOTween.TweensById(tr);
        if (laps != null)
            for (int i = 0; i < laps.Count; i++)
                laps[i].Kill();
        // Each lap turns the halo on z from 0 to -360 degrees at constant speed, tagged with the
        // transform as id so the kill above finds it; halo1 takes 12 seconds per lap, halo2 takes
        // 8.
        DOTween.To(() => tr.localEulerAngles, x => tr.localEulerAngles = x, new Vector3(0, 0, -360), duration).SetEase(Ease.Linear).SetId(tr).OnComplete(delegate () { SpinTransform(tr, duration); });
    }

    /// <summary>
    /// Multi-reward path: charges each entry and fills rewardItems at the same index, so data must
    /// not be longer than rewardItems; the gold chest is used.
    /// </summary>
    void ShowRewardData(RewardData[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            GameManager.Log("SSS   " + data[i].type + "  ||  " + data[i].rewardValue+" || "+data[i].amount);
            GameManager.Instance.ChargeRewardData(data[i]);
            rewardItems[i].SetData(data[i]);
        }
        ShowRewardWindow();
        ShowRewardAnimation(false,false);
        GameManager.Instance.SavePlayerData();
    }

    /// <summary>
    /// Hides the halos, every item and the confirm button so the animation can reveal them in
    /// order, then swaps the default window for the reward window.
    /// </summary>
    private void ShowRewardWindow()
    {
        halo1.gameObject.SetActive(false);
        halo2.gameObject.SetActive(false);
        for (int i = 0; i < rewardItems.Length; i++)
        {
            rewardItems[i].gameObject.SetActive(false);
        }
        btnConfirmObj.SetActive(false);
        defaultWindow.SetActive(false);
        rewardWindow.SetActive(true);
    }
    
    /// <summary>
    /// isOne picks the single or grid reveal and isBronzeChest picks which chest and light are
    /// shown; the chosen chest fades from alpha 0 to 1 over one second before ShowRewardItems runs.
    /// </summary>
    public void ShowRewardAnimation(bool isOne,bool isBronzeChest)
    {
        if (isBronzeChest)
        {
            bronzeChestSprite.gameObject.SetActive(true);
            bronzeChestLightSprite.gameObject.SetActive(true);
            goldChestSprite.gameObject.SetActive(false);
            goldChestLightSprite.gameObject.SetActive(false);
            bronzeChestSprite.alpha = 0;
            DOTween.To(() => bronzeChestSprite.alpha, x => bronzeChestSprite.alpha = x, 1, 1).OnComplete(delegate () { ShowRewardItems(isOne); });
        }else
        {
            bronzeChestSprite.gameObject.SetActive(false);
            bronzeChestLightSprite.gameObject.SetActive(false);
            goldChestSprite.gameObject.SetActive(true);
            goldChestLightSprite.gameObject.SetActive(true);
            goldChestSprite.alpha = 0;
            DOTween.To(() => goldChestSprite.alpha, x => goldChestSprite.alpha = x, 1, 1).OnComplete(delegate() { ShowRewardItems(isOne); });
        }
    }
    /// <summary>
    /// Endless blink: alpha goes from 1 down to 0.2 in half a second and back, so one cycle takes
    /// one second; the tween keeps running while this light's object is inactive.
    /// </summary>
    void BlingBronzeLight()
    {
        bronzeChestLightSprite.alpha = 1;
       DOTween.To(()=>bronzeChestLightSprite.alpha,x=>bronzeChestLightSprite.alpha=x,0.2f,0.5f).OnComplete(delegate () {
           DOTween.To(() => bronzeChestLightSprite.alpha, x => bronzeChestLightSprite.alpha = x, 1, 0.5f).OnComplete(delegate () { BlingBronzeLight(); });
        });
        
    }
    void BlingGoldLight()
    {
        goldChestLightSprite.alpha = 1;
       DOTween.To(()=>goldChestLightSprite.alpha,x=>goldChestLightSprite.alpha=x,0.2f,0.5f).OnComplete(delegate () {
           DOTween.To(() => goldChestLightSprite.alpha, x => goldChestLightSprite.alpha = x, 1, 0.5f).OnComplete(delegate () { BlingGoldLight(); });
        });
        
    }
    /// <summary>
    /// The halos start spinning and fade in to alpha 0.6 and 1 over one second while the items fly
    /// in.
    /// </summary>
    void ShowRewardItems(bool isOne)
    {
        GameManager.Instance.PlayEffect("Present_Tada");
        halo1.gameObject.SetActive(true);
        halo2.gameObject.SetActive(true);
        SpinTransform(halo1.transform, 12);
        SpinTransform(halo2.transform, 8);
        halo1.alpha = 0f;
        halo2.alpha = 0f;
        DOTween.To(() => halo1.alpha, x => halo1.alpha = x, 0.6f, 1);
        DOTween.To(() => halo2.alpha, x => halo2.alpha = x, 1, 1);
        if (isOne)
        {
            rewardItems[0].Show(rewardItemsInitStartPos,rewardItemsCenterPos,0f);
            Invoke("ShowConfirmObj",1f);
        }
        else
        {
            for (int i = 0; i < rewardItems.Length; i++)
            {
                // Column is i % rowNum and row is i / rowNum, each item starting 0.2 seconds after
                // the previous; e.g. with rowNum 3, item 4 lands in column 1, row 1, one gap width
                // and one gap height from the start position, after 0.8 seconds.
                rewardItems[i].Show(rewardItemsInitStartPos, new Vector3(rewardItemsTargetStartPos.x + i % rowNum * rewardItemsGapWidth, rewardItemsTargetStartPos.y + i / rowNum * rewardItemsGapHeight, rewardItemsTargetStartPos.z),i*0.2f);
            }
            // The confirm button appears after 3 seconds for several items and after 1 second for
            // one.
            Invoke("ShowConfirmObj", 3f);
        }
    }
    void ShowConfirmObj()
    {
        btnConfirmObj.SetActive(true);
    }
}
