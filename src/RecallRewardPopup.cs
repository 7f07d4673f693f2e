/*
 * Grants and displays the recall bonus for a stage, a badge amount and a coin amount. SetData
 * credits both rewards through GameManager and saves player data. It then hides the reward window
 * parts and starts an animation: the gold chest fades in, spinning halos appear, the reward items
 * fly from a start point into a grid, and the confirm button shows after 2 s.
 */
using UnityEngine;
using DG.Tweening;

public class RecallRewardPopup : Popup
{
    public ChestRewardItem[] rewardItems;
    public UISprite halo1;
    public UISprite halo2;
    public UISprite goldChestSprite;
    public UISprite goldChestLightSprite;
    public UILabel btnConfirmLabel;
    public GameObject btnConfirmObj;
    public Vector3 rewardItemsInitStartPos;
    public Vector3 rewardItemsTargetStartPos;
    public int rewardItemsGapWidth;
    public int rewardItemsGapHeight;
    /// <summary>
    /// Items per grid row in ShowRewardItems; it is the divisor for column and row.
    /// </summary>
    public int rowNum;
    public Vector3 rewardItemsCenterPos;

    public void OnConfirm()
    {
        Close();
    }

    public void SetData(int stage)
    {
        btnConfirmLabel.text = GameManager.Instance.GetText("confirm");
        RewardData[] rewardDatas = new RewardData[2];
        rewardDatas[0] = new RewardData();
        rewardDatas[0].type = RewardType.BADGE;
        // The values are cast to ulong for RewardData.amount.
        rewardDatas[0].amount = (ulong)GameManager.Instance.GetRecallBonusBadge(stage);
        rewardDatas[1] = new RewardData();
        rewardDatas[1].type = RewardType.COIN;
        rewardDatas[1].amount = (ulong)GameManager.Instance.GetRecallBonusCoin(stage);
        ShowRewardData(rewardDatas);
    }

    /// <summary>
    /// Resets the rotation and tweens z to -360 at linear speed. On each completion it calls
    /// itself, so the spin repeats for as long as the tween system runs it.
    /// </summary>
    void SpinTransform(Transform tr, float duration)
    {
        tr.localEulerAngles = Vector3.zero;
        DOTween.To(() => tr.localEulerAngles, (x) => tr.localEulerAngles = x, new Vector3(0, 0, -360), duration).SetEase(Ease.Linear).OnComplete(() => {
            SpinTransform(tr, duration);
        });
    }

    void ShowRewardData(RewardData[] data)
    {
        // Each reward is credited before any animation runs; rewardItems needs at least as many
        // entries as data, here 2.
        for (int i = 0; i < data.Length; i++)
        {
            GameManager.Instance.ChargeRewardData(data[i]);
            rewardItems[i].SetData(data[i]);
        }
        ShowRewardWindow();
        ShowRewardAnimation();
        // Saves right after crediting, so the grant does not depend on the animation finishing.
        GameManager.Instance.SavePlayerData();
    }

    void ShowRewardWindow()
    {
        halo1.gameObject.SetActive(false);
        halo2.gameObject.SetActive(false);
        for (int i = 0; i < rewardItems.Length; i++)
        {
            rewardItems[i].gameObject.SetActive(false);
        }
        btnConfirmObj.SetActive(false);
    }

    public void ShowRewardAnimation()
    {
        goldChestSprite.gameObject.SetActive(true);
        goldChestLightSprite.gameObject.SetActive(true);
        goldChestSprite.alpha = 0f;
        float interval = 1f;
        // Chest fades from 0 to 1 over 1 s; only then do the halos and items appear.
        DOTween.To(() => goldChestSprite.alpha, (x) => goldChestSprite.alpha = x, 1.0f, interval).OnComplete(() => {
            ShowRewardItems();
        });
    }

    /// <summary>
    /// Pulses the chest light from 1 down to 0.2 and back, 0.5 s each way, and restarts itself
    /// endlessly.
    /// </summary>
    void BlingGoldLight()
    {
        goldChestLightSprite.alpha = 1f;
        DOTween.To(() => goldChestLightSprite.alpha, (x) => goldChestLightSprite.alpha = x, 0.2f, 0.5f).OnComplete(() =>
        {
            DOTween.To(() => goldChestLightSprite.alpha, (x) => goldChestLightSprite.alpha = x, 1f, 0.5f).OnComplete(() =>
            {
                BlingGoldLight();
            });
        });
    }

    void ShowRewardItems()
    {
        GameManager.Instance.PlayEffect("Present_Tada");
        halo1.gameObject.SetActive(true);
        halo2.gameObject.SetActive(true);
        // Different periods, 12 s and 8 s per full turn, make the two halos drift against each
        // other.
        SpinTransform(halo1.transform, 12f);
        SpinTransform(halo2.transform, 8f);
        halo1.alpha = 0f;
        halo2.alpha = 0f;
        DOTween.To(() => halo1.alpha, (x) => halo1.alpha = x, 0.6f, 1f);
        DOTween.To(() => halo2.alpha, (x) => halo2.alpha = x, 1f, 1f);
        for (int i = 0; i < rewardItems.Length; i++)
        {
            // Item i goes to column i % rowNum and row i / rowNum, with a delay of i * 0.2 s.
            // Example: rowNum 3 and i = 4 gives column 1, row 1, so the target is one gap width
            // and one gap height from the target start.
            rewardItems[i].Show(rewardItemsInitStartPos, new Vector3(rewardItemsTargetStartPos.x + (i % rowNum) * rewardItemsGapWidth, rewardItemsTargetStartPos.y + (i / rowNum) * rewardItemsGapHeight, rewardItemsTargetStartPos.z), i * 0.2f);
        }

        // Invoke finds the method by its string name, so renaming ShowConfirmObj silently stops
        // the button from appearing.
        Invoke("ShowConfirmObj", 2f);
    }

    void ShowConfirmObj()
    {
        btnConfirmObj.SetActive(true);
    }
}
