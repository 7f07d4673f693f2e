/*
 * Lets the player pick English or Korean and apply it. The two toggles write
 * GameManager.currentLocale at once and redraw the highlight. Only ClickApply saves the choice to
 * PlayerPrefs under "SettingLocale" and calls SetLanguage.
 */
using UnityEngine;

public class LanguagePopup : Popup
{
    public UILabel titleLabel;
    public UILabel btnEngLabel;
    public UILabel btnKorLabel;
    public UILabel btnApplyLabel;

    public GameObject btnEngEnableObj;
    public GameObject btnKorEnableObj;

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("select_language");
        btnEngLabel.text = GameManager.Instance.GetText("engilish");
        btnKorLabel.text = GameManager.Instance.GetText("korean");
        btnApplyLabel.text = GameManager.Instance.GetText("apply");
        SetBtnEnable();
    }

    private void SetBtnEnable()
    {
        btnEngEnableObj.SetActive(GameManager.Instance.currentLocale == Locale.ENG);
        btnKorEnableObj.SetActive(GameManager.Instance.currentLocale == Locale.KOR);
    }

    public void OnEngBtn()
    {
        GameManager.Instance.currentLocale = Locale.ENG;
        SetBtnEnable();
    }

    public void OnKorBtn()
    {
        GameManager.Instance.currentLocale = Locale.KOR;
        SetBtnEnable();
    }

    public void ClickApply()
    {
        // Stored as the enum's integer value.
        PlayerPrefs.SetInt("SettingLocale", (int)GameManager.Instance.currentLocale);
        GameManager.Instance.SetLanguage(GameManager.Instance.currentLocale);
        Close();

        // While the game is still in its initial load state, the title screen's animation is
        // triggered once the choice is applied.
        if (GameManager.Instance.loadState == LoadState.INIT && UIManager.Instance.title != null)
        {
            UIManager.Instance.title.TrigerAni();
        }

    }
}
