/*
 * Fills one VIP benefits row, colouring it red when it matches the player's VIP level and white
 * otherwise, and shows the localized benefit text.
 */
using UnityEngine;

public class VipBenefitsListItem : MonoBehaviour {

	public UILabel levelLabel;
	public UILabel benefitsLabel;

	public void SetData(VipBenefitsData data) {
		if(GameManager.Instance.PlayerData.vipLevel == data.level) {
			levelLabel.color = Color.red;
			benefitsLabel.color = Color.red;
		}
		else {
			levelLabel.color = Color.white;
			benefitsLabel.color = Color.white;
		}
		levelLabel.text = "VIP " + data.level;
		benefitsLabel.text = GameManager.Instance.GetText(data.script);
	}
}
