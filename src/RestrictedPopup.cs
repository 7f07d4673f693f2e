/*
 * Shows the restricted-area notice with three choices. Recall closes it and opens the "recall"
 * popup through UIManager. Move only closes it. Rate opens a store page and closes it.
 */
using UnityEngine;

public class RestrictedPopup : Popup
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UILabel recallLabel;
    public UILabel moveLabel;
    public UILabel rateLabel;
    public UILabel confirmLabel1;
    public UILabel confirmLabel2;
    public UILabel confirmLabel3;

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("restricted_area");
        descLabel.text = GameManager.Instance.GetText("restricted_message");
        recallLabel.text = GameManager.Instance.GetText("restricted_recall");
        moveLabel.text = GameManager.Instance.GetText("restricted_move");
        rateLabel.text = GameManager.Instance.GetText("restricted_rate");
        confirmLabel1.text = GameManager.Instance.GetText("confirm");
        confirmLabel2.text = GameManager.Instance.GetText("confirm");
        confirmLabel3.text = GameManager.Instance.GetText("confirm");
    }

    public void OnRecall()
    {
        // Closes first, then asks UIManager for the popup registered as "recall".
        Close();
        UIManager.Instance.OpenPopup("recall");
    }

    public void OnMove()
    {
        Close();
    }

    public void OnRate()
    {
        // Opens the store page externally; the popup closes right after, whatever the outcome.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        Close();
    }
}
