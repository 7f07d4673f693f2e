/*
 * Reads a code typed into the coupon popup and acts on it. OnConfirmBtn first checks a set of
 * fixed command words, in debug builds only, and then a four-part slash-separated cheat form
 * handled by Cheat. Anything else of at least two characters goes to Protocol's CheckCoupon
 * coroutine. OnInputState keeps the text in upper case, while the command words are matched
 * against a lower-cased copy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CouponInputPopup : Popup {

    const char spliter = '-';

    public UILabel titleLabel;
    public UIInput input;

    public UILabel btnCancelLabel;
    public UILabel btnConfirmLabel;
    public UILabel messageLabel;
    public UILabel idLabel;


    static Dictionary<string, int> couponCounts;
    static UnicornCallback couponCallback = null;



    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("option_coupon");
        
       
        
        btnCancelLabel.text = GameManager.Instance.GetText("close");
        btnConfirmLabel.text = GameManager.Instance.GetText("confirm");
        input.label.text = GameManager.Instance.GetText("input_coupon");
        messageLabel.text = GameManager.Instance.GetText("coupon_message");
    }

    /// <summary>
    /// Expects four tokens: a fixed key, a kind code from 1 to 10, an int id and a ulong value. A
    /// non-numeric id or value throws at Parse before anything is granted, and a wrong key returns
    /// silently. Kinds 4 and 5 use the id, and every kind but 4 uses the value.
    /// </summary>
    void Cheat(string[] cheatStrs)
    {
        if (cheatStrs[0] != "!9173!")
            return;
        // Kinds 1 to 6 append a line naming what was granted; kinds 7 to 10 append nothing, but
        // the success message still opens.
        string message = "\n"+GameManager.Instance.GetText("rewarded");
        int id = int.Parse(cheatStrs[2]);
        ulong value = ulong.Parse(cheatStrs[3]);
        CrewData crew;
        switch (cheatStrs[1])
        {
            case "1":
                
                GameManager.Instance.ChargeCoin(value);
                message += "\n" + GameManager.Instance.GetText("coin")+" "+GameManager.Instance.GetNumText(value);
                break;
            case "2":
                message += "\n" + GameManager.Instance.GetText("gem") + " " + string.Format(GameManager.Instance.GetText("num"), value);
                GameManager.Instance.ChargeGem((int)value);
                break;
            case "3":
                message += "\n" + GameManager.Instance.GetText("badge") + " " + string.Format(GameManager.Instance.GetText("num"), value);
                GameManager.Instance.ChargeBadge((int)value);
                break;
            case "4":
                message += "\n" + GameManager.Instance.GetText("equip_set_name_"+id);
                GameManager.Instance.ChargeEquipSet(id);
                break;
            case "5":
                crew = GameManager.Instance.GetCrewData(id);
                message += "\n" + GameManager.Instance.GetText(crew.name) + " "+ string.Format(GameManager.Instance.GetText("card_num"), value);
                GameManager.Instance.ChargeCard(id, (int)value);
                break;
            case "6":
                GameManager.Instance.ChargeAutoScroll((int)value);
                // Integer division: a value of 150 is reported as 2.
                message += "\n" + string.Format(GameManager.Instance.GetText("special_auto_scroll"),value/60);
                break;
            case "7":
                BattleManager.Instance.StartStage((int)value);
                break;
            case "8":
                GameManager.Instance.FasterMine((int)value);
                break;
            case "9":
                BattleManager.Instance.overLimitTrialTime = value;
                break;
            case "10":
                BattleManager.Instance.overLimitTrialTime = value;
                break;
        }
        
        UIManager.Instance.OpenMessage("success Cheat !!"+message);

    }


    public void OnConfirmBtn()
    {
        // Debug-only command words, compared with the lower-cased input so any casing matches;
        // each one returns before the coupon check.
        if (Debug.isDebugBuild && "reset limit" == input.value.ToLower())
        {
            for (int i = 0; i < GameManager.Instance.PlayerData.limitInfo.Count; i++)
            {
                GameManager.Instance.PlayerData.enterLimit = 0;
            }
            return;
        }
        if (Debug.isDebugBuild && "show evi" == input.value.ToLower())
        {
            BattleManager.Instance.FlyFairy();
            return;
        }
        if (Debug.isDebugBuild && "show video" == input.value.ToLower())
        {
            GameManager.Instance.adManager.ShowVideoAd(VideoAdCall.FAIRY_COIN, new UnicornCallback(delegate(){ UIManager.Instance.OpenMessage("tada");}));
            return;
        }
        if (Debug.isDebugBuild && "time buff 1" == input.value.ToLower())
        {
            GameManager.Instance.UpdateQuest(QuestType.TIME_BUFF, 0, 1);
            return;
        }
        if (Debug.isDebugBuild && "time buff 2" == input.value.ToLower())
        {
            GameManager.Instance.UpdateQuest(QuestType.TIME_BUFF, 0, 2);
            return;
        }
        if (Debug.isDebugBuild && "time buff 3" == input.value.ToLower())
        {
            GameManager.Instance.UpdateQuest(QuestType.TIME_BUFF, 0, 3);
            return;
        }
        if (Debug.isDebugBuild && "reset player" == input.value.ToLower())
        {
            GameManager.Instance.TestReset();
            Application.Quit();
            return;
        }
        if (Debug.isDebugBuild && "reset quest" == input.value.ToLower())
        {
            GameManager.Instance.ResetDailyQuest();
            return;
        }

        // In debug builds, input with exactly three slashes, in the form key/kind/id/value, is
        // handled as a cheat and never sent as a coupon.
        string[] cheatStrs = input.value.Split('/');
        if (Debug.isDebugBuild && cheatStrs.Length == 4)
        {
            Cheat(cheatStrs);
            return;
        }


        

        // Codes shorter than two characters are dropped without a message.
        if (input.value.Length < 2)
            return;

        StartCoroutine(Protocol.Instance.CheckCoupon(input.value));
    }

    public void OnInputState()
    {
        // Upper-cases the text on every input change, so CheckCoupon receives upper-case text.
        input.value = input.value.ToUpper();
    }
    /// <summary>
    /// Recursively inserts the spliter after every four characters; e.g. ABCDEFGHIJ becomes
    /// ABCD-EFGH-IJ, and ABCDEFGH becomes ABCD-EFGH with no trailing dash, because a remainder of
    /// four or fewer characters is returned unchanged.
    /// </summary>
    string CheckInputSpliter(string str)
    {
        if (str.Length <= 4)
            return str;
        string next = str.Substring(4, str.Length - 4);
        return str.Substring(0, 4) + spliter + CheckInputSpliter(next);
    }
}
