/*
 * Shows the rewards for a cleared stage and grants the one the player picks. SetData stores the
 * bonus, fills the description and one label per reward, hides unused reward slots and sizes the
 * border. Each reward button passes its matching reward to GameManager.RewardBonus and closes the
 * popup. The click handlers read the bonus stored by SetData, so SetData must run before any
 * reward button is pressed.
 */
using UnityEngine;

public class BonusPopup : Popup {

	public UILabel titleLabel;
	public UILabel descLabel;
	public UILabel[] rewardLabels;
	public UILabel[] confirmLabels;
	public GameObject[] rewardObjs;

	StageClearBonus thisData;

	public UISprite borderSprite;

	int defaultBorderHeight = 435;
	int extendBorderHeight = 65;

	public override void Start ()
	{
		base.Start ();
		titleLabel.text = GameManager.Instance.GetText ("bonus_popup_title");
		for (int i = 0; i < confirmLabels.Length; i++) {
			confirmLabels[i].text = GameManager.Instance.GetText("confirm");
		}
	}

	public void SetData(StageClearBonus bonus) {
		thisData = bonus;
		descLabel.text = GameManager.Instance.GetText("bonus_popup_message_" + bonus.stage.ToString());
		// rewardLabels needs at least as many entries as bonus.rewards. A reward type other than
		// CREW, COIN or GEM leaves its label unchanged.
		for (int i = 0; i < bonus.rewards.Count; i++) {
			switch(bonus.rewards[i].type) {
			case RewardType.CREW:
				rewardLabels[i].text = GameManager.Instance.GetText(GameManager.Instance.GetCrewData(bonus.rewards[i].rewardValue).name) + " " + string.Format(GameManager.Instance.GetText("card_num"), bonus.rewards[i].amount);
				break;
			case RewardType.COIN:
				rewardLabels[i].text = GameManager.Instance.GetText("coin") + " " + GameManager.Instance.GetNumText(bonus.rewards[i].amount);
				break;
			case RewardType.GEM:
				rewardLabels[i].text = GameManager.Instance.GetText("gem") + " " + GameManager.Instance.GetNumText(bonus.rewards[i].amount);
				break;
			}
		}

		for (int i = 0; i < rewardObjs.Length; i++) {
			rewardObjs[i].SetActive(i < bonus.rewards.Count);
		}

		// The border grows by one extend step for each reward after the first. With 3 rewards it
		// is 435 + 2 * 65 = 565, and with no rewards it is 435 - 65 = 370.
		borderSprite.height = defaultBorderHeight + ((bonus.rewards.Count - 1) * extendBorderHeight);
	}

	public void OnSlime() {
		GameManager.Instance.ChargeCard (2, 10);
		Close ();
	}

	public void OnCoin() {
		GameManager.Instance.ChargeCoin (200000);
		Close ();
	}

	public void OnRewardClick1() {
		// Ignores a press on a slot that has no reward, and the popup stays open.
		if (thisData.rewards.Count < 1) {
			return;
		}
		GameManager.Instance.RewardBonus (thisData.rewards [0]);
		Close ();
	}

	public void OnRewardClick2() {
		if (thisData.rewards.Count < 2) {
			return;
		}
		GameManager.Instance.RewardBonus (thisData.rewards [1]);
		Close ();
	}

	public void OnRewardClick3() {
		if (thisData.rewards.Count < 3) {
			return;
		}
		GameManager.Instance.RewardBonus (thisData.rewards [2]);
		Close ();
	}
}
