/*
 * Shows one quest row. SetData picks an icon by quest type, fills the progress gauge, styles the
 * button by whether the quest can be claimed and shows the reward. ClickReward grants an unlocked
 * quest through GameManager and builds a message. DoReward then waits a fixed update, refreshes
 * the open QuestPopup's list, waits again and plays a sound before showing the message.
 */
using UnityEngine;
using System.Collections;

public class QuestListItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UISprite iconSprite;
	public UISprite gaugeSprite;
	public UILabel gaugeNumLabel;
	public UISprite btnSprite;
	public UISprite btnRewardIconSprite;
	public UILabel btnRewardLabel;
	public UILabel btnRewardNumLabel;
	public GameObject newObj;

	/// <summary>
	/// Holds the quest last passed to SetData, which ClickReward acts on.
	/// </summary>
	private QuestData thisData;

	void Start ()
	{
		// The button caption is the same for every quest, so it is set once here and not in
		// SetData.
		btnRewardLabel.text = GameManager.Instance.GetText ("receive_reward");
	}

	public void SetData (QuestData data)
	{
		thisData = data;
		switch (data.type) {
		case QuestType.LOGIN:
		case QuestType.LOGIN_RECALL:
			iconSprite.spriteName = "Quest icon_01";
			break;
		case QuestType.TIME_BUFF:
			iconSprite.spriteName = "Quest icon_02";
			break;
		case QuestType.CHEST:
		case QuestType.PURCHASE:
		case QuestType.BUY_EQUIP:
			iconSprite.spriteName = "Quest icon_03";
			break;
		case QuestType.PLAYER_LEVELUP:
		case QuestType.PLAYER_LEVEL:
			iconSprite.spriteName = "Quest icon_07";
			break;
		case QuestType.CREW_LEVELUP:
		case QuestType.CREW_LEVEL:
		case QuestType.CREW_REINFORCE:
		case QuestType.KILL_MONSTER:
		case QuestType.COLLECT_CREW:
		case QuestType.CREW_SLOT:
		case QuestType.PARTY:
			iconSprite.spriteName = "Quest icon_04";
			break;
		case QuestType.ALL_CLEAR:
			iconSprite.spriteName = "Quest icon_05";
			break;
		case QuestType.RECALL:
			iconSprite.spriteName = "Quest icon_11";
			break;
		case QuestType.USE_AUTO:
			iconSprite.spriteName = "Quest icon_12";
			break;
		case QuestType.SKILL_LEVELUP:
		case QuestType.SKILL_USE:
			// Skill quests choose their icon by target 1 to 4; any other target leaves the
			// previous sprite name in place.
			switch (data.target) {
			case 1:
				iconSprite.spriteName = "Quest icon_07";
				break;
			case 2:
				iconSprite.spriteName = "Quest icon_08";
				break;
			case 3:
				iconSprite.spriteName = "Quest icon_09";
				break;
			case 4:
				iconSprite.spriteName = "Quest icon_10";
				break;
			}
			break;
		}
		// Resizes the sprite to its source size, since the icons differ in size.
		iconSprite.MakePixelPerfect ();

		nameLabel.text = GameManager.Instance.GetText (data.name);
		// Player level and kill quests read progress from player data rather than quest steps. For
		// example, level 7 with num 10 fills 0.7 and reads "7 / 10".
		if (data.type == QuestType.PLAYER_LEVEL) {
			gaugeSprite.fillAmount = (float)GameManager.Instance.PlayerData.level / data.num;
			gaugeNumLabel.text = GameManager.Instance.PlayerData.level + " / " + data.num;
		} else if (data.type == QuestType.KILL_MONSTER) {
			gaugeSprite.fillAmount = (float)GameManager.Instance.PlayerData.killedMonster / data.num;
			gaugeNumLabel.text = GameManager.Instance.PlayerData.killedMonster + " / " + data.num;
		} else if (data.totalSteps > 0) {
			gaugeSprite.fillAmount = (float)data.currentSteps / data.totalSteps;
			gaugeNumLabel.text = data.currentSteps + " / " + data.totalSteps;
		} else {
			if (data.state == GPAchievementState.STATE_UNLOCKED) {
				gaugeSprite.fillAmount = 1f;
				gaugeNumLabel.text = "1 / 1";
			} else {
				gaugeSprite.fillAmount = 0f;
				gaugeNumLabel.text = "0 / 1";
			}
		}

		// STATE_UNLOCKED marks a reward ready to claim, so the button is highlighted and the new
		// marker is shown.
		if (data.state == GPAchievementState.STATE_UNLOCKED) {
			btnSprite.spriteName = "battle_button08";
			newObj.SetActive (true);
		} else {
			btnSprite.spriteName = "battle_button10";
			newObj.SetActive (false);
		}

		switch (data.rewardType) {
		case RewardType.GEM:
			btnRewardIconSprite.gameObject.SetActive (true);
			btnRewardIconSprite.spriteName = "gem00";
			btnRewardNumLabel.text = string.Format (GameManager.Instance.GetText ("num"), data.rewardAmount);
			break;
		case RewardType.COIN:
			btnRewardIconSprite.gameObject.SetActive (true);
			btnRewardIconSprite.spriteName = "coin00";
			btnRewardNumLabel.text = GameManager.Instance.GetNumText (data.rewardAmount);
			break;
		case RewardType.AUTO_SCROLL:
			btnRewardIconSprite.gameObject.SetActive (true);
			btnRewardIconSprite.spriteName = "Quest icon_12";
			// The auto scroll amount is a duration and is shown as minutes and seconds; crew
			// rewards hide the icon and show a card count instead.
			btnRewardNumLabel.text = GameManager.Instance.GetMinSecString (data.rewardAmount);
			break;
		case RewardType.CREW:
			btnRewardIconSprite.gameObject.SetActive (false);
			btnRewardNumLabel.text = string.Format (GameManager.Instance.GetText ("card_num"), data.rewardAmount);
			break;
		}
	}

	public void ClickReward ()
	{
		// Only unlocked quests can be claimed; a tap on any other quest does nothing.
		if (thisData.state == GPAchievementState.STATE_UNLOCKED) {
			GameManager.Instance.RewardQuest (thisData);
			// popup message
			string rewardStr = string.Empty;
			switch (thisData.rewardType) {
			case RewardType.COIN:
				rewardStr = string.Format (GameManager.Instance.GetText ("shop_coin_name"), thisData.rewardAmount);
				break;
			case RewardType.AUTO_SCROLL:
				// The auto scroll amount is in seconds, so dividing by 60 gives minutes; for
				// example, 1800 gives 30.
				rewardStr = string.Format (GameManager.Instance.GetText ("special_auto_scroll"), thisData.rewardAmount / 60);
				break;
			case RewardType.GEM:
				rewardStr = string.Format (GameManager.Instance.GetText ("special_dia"), thisData.rewardAmount);
				break;
			case RewardType.CREW:
				// For crew rewards, rewardValue is the crew to look up rather than an amount.
				rewardStr = GameManager.Instance.GetText (GameManager.Instance.GetCrewData (thisData.rewardValue).name);
				break;
			}
			// The message text is built here from thisData at the time of the tap and passed into
			// the coroutine.
			StartCoroutine (DoReward (string.Format (GameManager.Instance.GetText ("reward_quest_message"), GameManager.Instance.GetText (thisData.name), rewardStr)));
		}
	}

	IEnumerator DoReward (string rewardStr)
	{
		// The list refresh and the message each wait for a later fixed-update step instead of
		// running inside the tap.
		yield return new WaitForFixedUpdate ();
		QuestPopup questPopup = UIManager.Instance.GetCurrentPopup () as QuestPopup;
		// The refresh is skipped when the current popup is not a QuestPopup.
		if (questPopup != null)
			questPopup.UpdateList ();
		yield return new WaitForFixedUpdate ();
		GameManager.Instance.PlayEffect ("Present_Tada");
		UIManager.Instance.OpenMessage (rewardStr);
	}
}
