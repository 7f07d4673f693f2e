/*
 * Fills one row of the over-limit reward list. SetData looks up the stage's reward through
 * GameManager, shows either a coin amount or a crew portrait with a type frame and count, and sets
 * the claimed or claimable state. ClickReward claims the stored stage only while the claim object
 * is active.
 */
using UnityEngine;

public class OverLimitListItem : MonoBehaviour {
    public GameObject enableObj;
    public GameObject rewardedObj;
    public GameObject rewardCrewObj;
    public UISprite crewTypeSprite;
    public UITexture crewTexture;
    public UILabel crewAmountLabel;
    public GameObject rewardCoinObj;
    public UILabel coinAmountLabel;

    public UILabel stageLabel;
    
    private int thisStage;

    public void SetData(int stageIdx, bool rewarded, bool cleard , Texture2D texture)
    {
        var reward = GameManager.Instance.GetOverLimitRewardData(stageIdx);

        // Any reward type other than COIN is shown as a crew reward, with rewardValue used as the
        // crew id.
        if (reward.type == RewardType.COIN)
        {
            rewardCoinObj.SetActive(true);
            rewardCrewObj.SetActive(false);

            coinAmountLabel.text = GameManager.Instance.GetNumText(reward.amount);
        }
        else
        {
            rewardCoinObj.SetActive(false);
            rewardCrewObj.SetActive(true);

            var data = GameManager.Instance.GetCrewData(reward.rewardValue);

            // A crew type outside these three cases leaves the frame sprite as it was.
            switch (data.type)
            {
                case CrewType.MELEE:
                    crewTypeSprite.spriteName = "monster frame_01";
                    break;
                case CrewType.RANGE:
                    crewTypeSprite.spriteName = "monster frame_02";
                    break;
                case CrewType.MAGIC:
                    crewTypeSprite.spriteName = "monster frame_03";
                    break;
            }

            crewTexture.mainTexture = texture;

            crewAmountLabel.text = "X" + reward.amount.ToString();
        }

        // Claimed rows show "-" and never show the claim object. Unclaimed rows show, for example,
        // "-5-" for stage 5 and enable claiming only when cleared.
        if (rewarded)
        {
            stageLabel.text = "-";

            rewardedObj.gameObject.SetActive(true);
            enableObj.SetActive(false);
        }
        else
        {
            stageLabel.text = "-" + stageIdx.ToString() + "-";

            rewardedObj.gameObject.SetActive(false);
            enableObj.SetActive(cleard);
        }
        thisStage = stageIdx;
    }

    public void ClickReward()
    {
        // SetData sets this gate, so a claim works only on a cleared, unclaimed row.
        if (!enableObj.activeSelf)
            return;

        GameManager.Instance.RewardOverLimit(thisStage);
    }
}
