/*
 * Drives the settings popup. Four on/off switches are stored in PlayerPrefs with 1 meaning on, and
 * the links, text pages, save, restore and coupon actions go through GameManager and UIManager.
 * UpdateText draws every label and switch from the stored values. Each toggle handler flips its
 * own key and redraws only its own button. The terms, privacy and credit pages share one text
 * panel that replaces the first main window until CloseTerm brings it back.
 */
using UnityEngine;

public class OptionPopup : Popup
{
    public UILabel bgmLabel;
    public UISprite btnBGMSprite;
    public UILabel btnBGMLabel;

    public UILabel effectLabel;
    public UISprite btnEffectSprite;
    public UILabel btnEffectLabel;

    public UILabel languageLabel;
    public UILabel btnLanguageLabel;

    public UILabel pushLabel;
    public UISprite btnPushSprite;
    public UILabel btnPushLabel;

    public UILabel pushBuffLabel;
    public UISprite btnPushBuffSprite;
    public UILabel btnPushBuffLabel;

    public UILabel termLabel;
    public UILabel btnTermLabel;
    public UILabel privercyLabel;
    public UILabel btnPrivercyLabel;
    public UILabel cafeLabel;
    public UILabel btnCafeLabel;
    public UILabel creditLabel;
    public UILabel btnCreditLabel;

    public UILabel rateLabel;
    public UILabel btnRateLabel;

    public UILabel couponLabel;
    public UILabel btnCouponLabel;

    public UILabel userIdNameLabel;
    public UILabel userIdLabel;

    public UILabel restoreLabel;
    public UILabel btnRestoreLabel;

    public UILabel versionLabel;
    public UILabel versionContentLabel;

    public GameObject termObj;
    public UILabel termTitleLabel;
    public UILabel termMessageLabel;
    public UIScrollView scroll;

    /// <summary>
    /// Sprite names for the on and off switch looks.
    /// </summary>
    private const string btnSpriteOn = "option button_03";
    private const string btnSpriteOff = "option button_02";

    /// <summary>
    /// A missing key reads as 0, so a switch never set shows as off; button labels name the action
    /// rather than the state, so an enabled switch shows the option_off text.
    /// </summary>
    public override void UpdateText()
    {
        base.UpdateText();

        btnBGMSprite.spriteName = PlayerPrefs.GetInt("SettingBGM") == 1 ? btnSpriteOn : btnSpriteOff;
        btnBGMLabel.text = PlayerPrefs.GetInt("SettingBGM") == 1 ? GameManager.Instance.GetText("option_off") : GameManager.Instance.GetText("option_on");

        btnEffectSprite.spriteName = PlayerPrefs.GetInt("SettingEffect") == 1 ? btnSpriteOn : btnSpriteOff;
        btnEffectLabel.text = PlayerPrefs.GetInt("SettingEffect") == 1 ? GameManager.Instance.GetText("option_off") : GameManager.Instance.GetText("option_on");

        this.languageLabel.text = GameManager.Instance.GetText("select_language");
        btnLanguageLabel.text = GameManager.Instance.GetText("confirm");

        btnPushSprite.spriteName = PlayerPrefs.GetInt("SettingPush") == 1 ? btnSpriteOn : btnSpriteOff;
        btnPushLabel.text = PlayerPrefs.GetInt("SettingPush") == 1 ? GameManager.Instance.GetText("option_off") : GameManager.Instance.GetText("option_on");

        btnPushBuffSprite.spriteName = PlayerPrefs.GetInt("SettingPushBuff") == 1 ? btnSpriteOn : btnSpriteOff;
        btnPushBuffLabel.text = PlayerPrefs.GetInt("SettingPushBuff") == 1 ? GameManager.Instance.GetText("option_off") : GameManager.Instance.GetText("option_on");

        this.bgmLabel.text = GameManager.Instance.GetText("option_bgm");
        this.effectLabel.text = GameManager.Instance.GetText("option_effect");
        this.pushLabel.text = GameManager.Instance.GetText("option_push");
        this.pushBuffLabel.text = GameManager.Instance.GetText("option_push_buff");
        this.termLabel.text = GameManager.Instance.GetText("option_term");
        this.privercyLabel.text = GameManager.Instance.GetText("option_privercy");
        this.cafeLabel.text = GameManager.Instance.GetText("option_cafe");
        this.creditLabel.text = GameManager.Instance.GetText("option_credit");
        this.rateLabel.text = GameManager.Instance.GetText("save_data");
        this.couponLabel.text = GameManager.Instance.GetText("option_coupon");
        this.userIdNameLabel.text = "ID";
        this.userIdLabel.text = GameManager.Instance.PlayerData.id;
        this.versionLabel.text = GameManager.Instance.GetText("option_version");
        this.btnTermLabel.text = GameManager.Instance.GetText("confirm");
        this.btnPrivercyLabel.text = GameManager.Instance.GetText("confirm");
        this.btnCafeLabel.text = GameManager.Instance.GetText("confirm");
        this.btnCreditLabel.text = GameManager.Instance.GetText("confirm");
        this.btnRateLabel.text = GameManager.Instance.GetText("confirm");
        this.btnCouponLabel.text = GameManager.Instance.GetText("confirm");
        this.restoreLabel.text = GameManager.Instance.GetText("load_server_data");
        this.btnRestoreLabel.text = GameManager.Instance.GetText("restore");

        // Shows GameManager.version, which has to be changed by hand on each release.
        this.versionContentLabel.text = GameManager.version;
    }

    // Use this for initialization
    public override void Start () 
    {
        // The base call starts the open slide; the banner shown here is hidden again by
        // Popup.Close.
        base.Start();
		// banner
		GameManager.Instance.adManager.ShowBanner(true);
        this.UpdateText();
    }

    public void OnLanguage()
    {
        UIManager.Instance.OpenPopup("language");
    }

    public void OnRestore()
    {
        // Server data is reloaded only when the player confirms the message.
        UIManager.Instance.OpenMessage(GameManager.Instance.GetText("load_server_data_message"), MessagePopupType.CONFIRM, delegate(bool isConfirm) {
            if (isConfirm)
            {
                GameManager.Instance.ForceLoadPlayerData();
            }
        });
    }

    /// <summary>
    /// Flips SettingBGM, updates the button to match, then has UIManager apply the new value;
    /// OnEffect follows the same pattern with CheckEffect.
    /// </summary>
    public void OnBGM()
    {
        if (PlayerPrefs.GetInt("SettingBGM") == 1) // current bgm on
        {
            PlayerPrefs.SetInt("SettingBGM", 0);
            btnBGMSprite.spriteName = btnSpriteOff;
            btnBGMLabel.text = GameManager.Instance.GetText("option_on");
        }
        else //current bgm off
        {
            PlayerPrefs.SetInt("SettingBGM", 1);
            btnBGMSprite.spriteName = btnSpriteOn;
            btnBGMLabel.text = GameManager.Instance.GetText("option_off");
        }

        UIManager.Instance.CheckBGM();
    }

    public void OnEffect()
    {
        if (PlayerPrefs.GetInt("SettingEffect") == 1) // current effect on
        {
            PlayerPrefs.SetInt("SettingEffect", 0);
            btnEffectSprite.spriteName = btnSpriteOff;            
            btnEffectLabel.text = GameManager.Instance.GetText("option_on");
        }
        else //current effect off
        {
            PlayerPrefs.SetInt("SettingEffect", 1);
            btnEffectSprite.spriteName = btnSpriteOn;
            btnEffectLabel.text = GameManager.Instance.GetText("option_off");
        }

        UIManager.Instance.CheckEffect();
    }

    /// <summary>
    /// The push switches only store their value and redraw their button; nothing else is notified
    /// here.
    /// </summary>
    public void OnPush()
    {
        if (PlayerPrefs.GetInt("SettingPush") == 1) // current push on
        {
            PlayerPrefs.SetInt("SettingPush", 0);
            btnPushSprite.spriteName = btnSpriteOff;
            btnPushLabel.text = GameManager.Instance.GetText("option_on");
        }
        else //current push off
        {
            PlayerPrefs.SetInt("SettingPush", 1);
            btnPushSprite.spriteName = btnSpriteOn;
            btnPushLabel.text = GameManager.Instance.GetText("option_off");
        }
    }
    
    public void OnPushCoin()
    {

    }

    public void OnPushBuff()
    {
        if (PlayerPrefs.GetInt("SettingPushBuff") == 1) // current push buff on
        {
            PlayerPrefs.SetInt("SettingPushBuff", 0);
            btnPushBuffSprite.spriteName = btnSpriteOff;
            btnPushBuffLabel.text = GameManager.Instance.GetText("option_on");
        }
        else //current push buff off
        {
            PlayerPrefs.SetInt("SettingPushBuff", 1);
            btnPushBuffSprite.spriteName = btnSpriteOn;
            btnPushBuffLabel.text = GameManager.Instance.GetText("option_off");
        }
    }

    /// <summary>
    /// Loads the page text from a Resources text asset, then resizes the label collider and resets
    /// the scroll so the new text scrolls in full from the top; OnPrivercy and OnCredit repeat this
    /// with their own asset and title.
    /// </summary>
    public void OnTerm()
    {
        ShowTerm();

        this.termTitleLabel.text = GameManager.Instance.GetText("option_term");
        string message = Resources.Load<TextAsset>("Data/term").ToString();
        this.termMessageLabel.text = message;

        this.termMessageLabel.ResizeCollider();
        this.scroll.ResetPosition();
    }

    public void OnPrivercy()
    {
        ShowTerm();

        this.termTitleLabel.text = GameManager.Instance.GetText("option_privercy");
        string message = Resources.Load<TextAsset>("Data/privercy").ToString();
        this.termMessageLabel.text = message;

        this.termMessageLabel.ResizeCollider();
        this.scroll.ResetPosition();
    }

    /// <summary>
    /// Swaps the first main window for the text panel, so windowMain needs at least one entry.
    /// </summary>
    void ShowTerm()
    {
        this.termObj.gameObject.SetActive(true);
        this.windowMain[0].SetActive(false);
    }

    public void CloseTerm()
    {
        this.termObj.gameObject.SetActive(false);
        this.windowMain[0].SetActive(true);
    }

    /// <summary>
    /// Opens one of two external pages by locale, and for the Korean locale also calls executeHome
    /// on the shared link instance.
    /// </summary>
    public void OnCafe()
    {
		if (GameManager.Instance.currentLocale == Locale.KOR)
		{
			Application.OpenURL("https://social.example/studio.games");
		}
		else
		{
			Application.OpenURL("https://social.example/game-page");
		}

        
		if (GameManager.Instance.currentLocale == Locale.KOR) 
		{
			GLink.sharedInstance().executeHome();
		}
		
    }

    public void OnCredit()
    {
        ShowTerm();

        this.termTitleLabel.text = GameManager.Instance.GetText("option_credit");
        string message = Resources.Load<TextAsset>("Data/credit").ToString();
        this.termMessageLabel.text = message;

        this.termMessageLabel.ResizeCollider();
        this.scroll.ResetPosition();
    }

    /// <summary>
    /// Forces a save of player data, matching the save_data text UpdateText puts on this row's
    /// label.
    /// </summary>
    public void OnRate()
    {

        GameManager.Instance.ForceSavePlayerData();
    }

    /// <summary>
    /// Coupon entry happens in a separate popup.
    /// </summary>
    public void OnCoupon()
    {
		UIManager.Instance.OpenPopup("coupon_input");
    }

    public void OnHideCoupon()
    {

    }
}
