/*
 * Offers to share the current stage milestone. Start rounds the battle's stage index down to a
 * multiple of 100 and puts it in the message. ClickShare flags GameManager as waiting on a share,
 * starts an Android share intent with the battle's share texture, and closes. Close destroys that
 * texture whenever BattleManager and the texture exist.
 */
using UnityEngine;

public class SharePopup : Popup
{
    public UILabel titleLabel;
    public UILabel messageLabel;
    public UILabel shareLabel;
    public UILabel confirmLabel;
    int thisStage = 0;

    public override void Start()
    {
        base.Start();
        thisStage = 0;
        if (BattleManager.Instance != null)
        {
            // Integer division rounds down to hundreds. Example: index 257 gives 200; without a
            // BattleManager the value stays 0.
            thisStage = (BattleManager.Instance.currentStageIndex / 100) * 100;
        }

        titleLabel.text = GameManager.Instance.GetText("do_share");
        messageLabel.text = string.Format(GameManager.Instance.GetText("share_message"), thisStage);
        shareLabel.text = GameManager.Instance.GetText("do_share");
        confirmLabel.text = GameManager.Instance.GetText("confirm");
    }

    public void ClickShare()
    {
        GameManager.Instance.isWaitShare = true;
        // Passes null as the image when no BattleManager exists; the last argument is
        // string.Empty.
        AndroidSocialGate.StartShareIntent(GameManager.Instance.GetText("title"), string.Format(GameManager.Instance.GetText("share_default_message"), thisStage), BattleManager.Instance != null ? BattleManager.Instance.shareTexture : null, string.Empty);

        Close();
    }

    public override void Close()
    {
        base.Close();
        // Runs after base.Close and on every close path, including the one ClickShare triggers.
        if (BattleManager.Instance != null && BattleManager.Instance.shareTexture != null)
        {
            Destroy(BattleManager.Instance.shareTexture);
        }
    }
}
