/*
 * Handles the rate-the-game prompt: it localizes the labels and writes a "RateNever" PlayerPrefs
 * entry depending on the chosen button. Later hands control back to BattleManager, Never stores
 * the current time, and Now stores the literal "never" and opens a store page.
 */
using UnityEngine;

public class RatePopup : Popup
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel laterLabel;
    public UILabel neverLabel;
    public UILabel nowLabel;
    public UILabel confirmLabel1;
    public UILabel confirmLabel2;
    public UILabel confirmLabel3;

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("rate_title");
        descLabel.text = GameManager.Instance.GetText("rate_desc");
        laterLabel.text = GameManager.Instance.GetText("rate_later");
        neverLabel.text = GameManager.Instance.GetText("rate_never");
        nowLabel.text = GameManager.Instance.GetText("rate_now");
        confirmLabel1.text = GameManager.Instance.GetText("confirm");
        confirmLabel2.text = GameManager.Instance.GetText("confirm");
        confirmLabel3.text = GameManager.Instance.GetText("confirm");
    }

    public void OnLater()
    {
        // Calls BattleManager.ShowRatePopup before closing; no PlayerPrefs value is written on
        // this path.
        BattleManager.Instance.ShowRatePopup();
        Close();
    }

    public void OnNever()
    {
        // Stores the current time as a string under the same key that OnNow fills with "never", so
        // the key holds either a timestamp or that literal.
        PlayerPrefs.SetString("RateNever", GameManager.Instance.GetCurrentTime().ToString());
        Close();
    }

    public void OnNow()
    {
        PlayerPrefs.SetString("RateNever", "never");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        Close();
    }
}
