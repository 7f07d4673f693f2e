/*
 * Fills a special shop package offer from a ShopItemData: its icon loaded from Resources, name,
 * crew note for two specific ids, prices and reward lines. SetData must run before ClickBuy, since
 * buying passes the stored thisData to GameManager. ClickCloseToday records today's value under
 * "PopupCheckDay" and closes.
 */
using System;
using UnityEngine;

public class SpecialPackagePopup : Popup
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UITexture packageTexture;
    public UILabel beforePriceLabel;
    public UILabel arrowLabel;
    public UILabel packagePriceLabel;
    public UILabel packageGemLabel;
    public UILabel packageAutoLabel;
    ShopItemData thisData;
    public UILabel dontShowToday;
    public GameObject checkObj;
    public UILabel packageNameLabel;
    public UILabel packageCrewLabel;

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("special_package");
        descLabel.text = GameManager.Instance.GetText("special_package_desc");
        dontShowToday.text = GameManager.Instance.GetText("dont_show_today");
    }

    public void SetData(ShopItemData data)
    {
        thisData = data;
        // The icon is loaded from Resources under "Graphic/shop_package/" plus data.icon.
        packageTexture.mainTexture = Resources.Load("Graphic/shop_package/" + data.icon) as Texture2D;
        packageNameLabel.text = GameManager.Instance.GetText(data.name);
        // The crew line is hidden by default and only shown for the ids "package2" and "package3".
        packageCrewLabel.gameObject.SetActive(false);
        if (data.id == "package2")
        {
            packageCrewLabel.gameObject.SetActive(true);
            packageCrewLabel.text = GameManager.Instance.GetText("shop_package2_crew");
        }
        else if (data.id == "package3")
        {
            packageCrewLabel.gameObject.SetActive(true);
            packageCrewLabel.text = GameManager.Instance.GetText("shop_package3_crew");
        }
        beforePriceLabel.text = GameManager.Instance.GetText(data.desc);
        arrowLabel.text = GameManager.Instance.GetText("arrow_char");
        packagePriceLabel.text = data.price;
        packageAutoLabel.gameObject.SetActive(false);
        packageGemLabel.gameObject.SetActive(false);
        // Both optional labels start hidden and each is shown only when a matching reward type
        // appears. COIN and GEM share packageGemLabel, so when both appear the later entry's text
        // wins.
        for (int i = 0; i < data.packageRewards.Count; i++)
        {
            if (data.packageRewards[i].type == RewardType.AUTO_SCROLL)
            {
                packageAutoLabel.gameObject.SetActive(true);
                // The amount is divided by 60 to fill the "minute" format. Example: 1800 gives 30.
                packageAutoLabel.text = GameManager.Instance.GetText("auto_attack") + "\n" + string.Format(GameManager.Instance.GetText("minute"), data.packageRewards[i].amount  / 60);
            }
            if (data.packageRewards[i].type == RewardType.COIN)
            {
                packageGemLabel.gameObject.SetActive(true);
                // "{0:n0}" adds group separators with no decimals. Example: 150000 reads as
                // 150,000, with the separator depending on culture.
                packageGemLabel.text = GameManager.Instance.GetText("coin") + " " + String.Format("{0:n0}", data.packageRewards[i].amount);
            }
            if (data.packageRewards[i].type == RewardType.GEM)
            {
                packageGemLabel.gameObject.SetActive(true);
                packageGemLabel.text = GameManager.Instance.GetText("gem") + " " + string.Format(GameManager.Instance.GetText("num"), GameManager.Instance.GetNumText(data.packageRewards[i].amount));
            }
        }
        // The description line is only visible for packages flagged noneConsume.
        descLabel.gameObject.SetActive(data.noneConsume);
    }

    public void ClickBuy()
    {
        GameManager.Instance.BuyShopItem(thisData);
    }

    public void ClickCloseToday()
    {
        checkObj.SetActive(true);
        Close();
        // Written after Close; the key holds GameManager.GetToday's value.
        PlayerPrefs.SetString("PopupCheckDay", GameManager.Instance.GetToday());
    }
}
