/*
 * Shows three over-limit stage choices and unlocks them by BattleManager's current stage index:
 * stage 1 always, stage 2 above 150 and stage 3 above 250. Each click handler checks that its
 * button is active, enters the matching index 0 to 2 through BattleManager and closes the popup.
 */
using UnityEngine;

public class OverLimitPopup : Popup
{
    public UILabel titleLabel;

    public UILabel stageNameLabel1;
    public UILabel stageNameLabel2;
    public UILabel stageNameLabel3;

    public UILabel stageDescLabel1;
    public UILabel stageDescLabel2;
    public UILabel stageDescLabel3;

    public UILabel enterLabel1;
    public UILabel enterLabel2;
    public UILabel enterLabel3;

    public GameObject btnEnable1;
    public GameObject btnEnable2;
    public GameObject btnEnable3;
    // Use this for initialization
    public override void Start ()
    {
        base.Start();

        this.titleLabel.text = GameManager.Instance.GetText("over_limit");
        this.stageNameLabel1.text = GameManager.Instance.GetText("over_limit_stage_name_1");
        this.stageNameLabel2.text = GameManager.Instance.GetText("over_limit_stage_name_2");
        this.stageNameLabel3.text = GameManager.Instance.GetText("over_limit_stage_name_3");
        this.stageDescLabel1.text = GameManager.Instance.GetText("over_limit_stage_desc_1");
        this.stageDescLabel2.text = GameManager.Instance.GetText("over_limit_stage_desc_2");
        this.stageDescLabel3.text = GameManager.Instance.GetText("over_limit_stage_desc_3");
        this.enterLabel1.text = GameManager.Instance.GetText("enter");
        this.enterLabel2.text = GameManager.Instance.GetText("enter");
        this.enterLabel3.text = GameManager.Instance.GetText("enter");

        this.btnEnable1.SetActive(true);
        // E.g. stage index 200 enables buttons 1 and 2; 151 is the first index that enables button
        // 2.
        this.btnEnable2.SetActive(BattleManager.Instance.currentStageIndex > 150);
        this.btnEnable3.SetActive(BattleManager.Instance.currentStageIndex > 250);
    }

    public void ClickStage1()
    {
        // The active button doubles as the lock, so a hidden one ignores the click.
        if (!this.btnEnable1.activeSelf)
        {
            return;
        }
        BattleManager.Instance.EnterOverLimit(0);
        Close();
    }

    public void ClickStage2()
    {
        if (!this.btnEnable2.activeSelf)
        {
            return;
        }
        BattleManager.Instance.EnterOverLimit(1);
        Close();
    }

    public void ClickStage3()
    {
        if (!this.btnEnable3.activeSelf)
        {
            return;
        }
        BattleManager.Instance.EnterOverLimit(2);
        Close();
    }
}
