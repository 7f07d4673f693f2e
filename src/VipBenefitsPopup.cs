/*
 * Shows the player's VIP level, progress toward the next level and one list item per benefit tier.
 * At the top tier the gauge and scroll are full; otherwise the gauge is current exp over the next
 * tier's exp_total, so 150 of 300 fills half.
 */
using UnityEngine;

public class VipBenefitsPopup : Popup {

	public UILabel levelLabel;
	public UIGrid grid;
	public GameObject listItem;

	public UIScrollBar scroll;

	public UISprite expGaugeSprite;

	public override void Start ()
	{
		base.Start ();

		levelLabel.text = GameManager.Instance.PlayerData.vipLevel.ToString ();

		if (GameManager.Instance.PlayerData.vipLevel == GameManager.Instance.vipBenefitsModel.Length - 1) {
			expGaugeSprite.fillAmount = 1;
			scroll.value = 1;
		} else {
			int playerExp = GameManager.Instance.PlayerData.vipExp;
			int needExpTotal = GameManager.Instance.vipBenefitsModel [GameManager.Instance.PlayerData.vipLevel + 1].exp_total;
			expGaugeSprite.fillAmount = (float)playerExp / needExpTotal;

			// Scroll position is level over tier count, so level 2 of 5 tiers gives 0.4.
			scroll.value = (float)GameManager.Instance.PlayerData.vipLevel 
				/ GameManager.Instance.vipBenefitsModel.Length;
		}

		for (int i = 0; i < GameManager.Instance.vipBenefitsModel.Length; i++) {
			GameObject obj = Instantiate (listItem) as GameObject;
			obj.name = "list_item_" + i;
			obj.transform.parent = grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<VipBenefitsListItem>().SetData(GameManager.Instance.vipBenefitsModel[i]);
		}
	}

}
