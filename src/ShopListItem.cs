/*
 * Shows one shop entry in two layouts. SPECIAL items use the package view with a taller collider,
 * and other items use the normal row with name, description, icon and price. For potions, SetData
 * reads GameManager's potion wait time: while it runs, the buy button is disabled and TickRemain
 * counts down in red once a second, then calls SetData again at zero to restore the price. OnBuy
 * buys directly or, for a potion still waiting, asks for confirmation first.
 */
using UnityEngine;

public class ShopListItem : MonoBehaviour
{
	public UISprite iconSprite;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel costLabel;
	public UISprite btnSprite;
	public UISprite saleIconSprite;

	private ShopItemData thisData;
	public GameObject questionObj;
	public GameObject btnEnableObj;
	public BoxCollider2D boxCollider;
	public GameObject normalObj;
	public GameObject packageObj;
	public UITexture packageTexture;
	public UILabel packagePriceLabel;
	public UILabel packageGemLabel;
	public UILabel packageAutoLabel;
	public UILabel packageBonusGemLabel;
	public GameObject btnObj;
	public UILabel priceLabel;
	public UILabel packageNameLabel;
	public UILabel packageCrewLabel;

	/// <summary>
	/// Seconds left on the potion wait, counted down locally by TickRemain; OnBuy reads it to
	/// decide whether to ask for confirmation.
	/// </summary>
	private int currentRemain;

	public void SetData (ShopItemData data)
	{
		// Names the row and its parts after the item id; for example, id gem1 gives
		// shop_list_item_gem1.
		gameObject.name = "shop_list_item_" + data.id;
		normalObj.name = "normal_" + data.id;
		btnObj.name = "btn_" + data.id;
		packageObj.name = "package_" + data.id;

		thisData = data;
		// Package rows are taller, so the hit area changes to match: offset -138 and height 354
		// for SPECIAL, -5 and 92 otherwise, with x kept.
		boxCollider.offset = new Vector2 (boxCollider.offset.x, data.type == ShopType.SPECIAL ? -138f : -5f);
		boxCollider.size = new Vector2 (boxCollider.size.x, data.type == ShopType.SPECIAL ? 354f : 92f);
		normalObj.SetActive (data.type != ShopType.SPECIAL);
		packageObj.SetActive (data.type == ShopType.SPECIAL);
		if (data.type == ShopType.SPECIAL) {
			packageNameLabel.text = GameManager.Instance.GetText (data.name);
			// Only package2 and package3 show a crew line; it is hidden first so a reused row
			// doesn't keep it.
			packageCrewLabel.gameObject.SetActive (false);
			if (data.id == "package2") {
				packageCrewLabel.gameObject.SetActive (true);
				packageCrewLabel.text = GameManager.Instance.GetText ("shop_package2_crew");
			} else if (data.id == "package3") {
				packageCrewLabel.gameObject.SetActive (true);
				packageCrewLabel.text = GameManager.Instance.GetText ("shop_package3_crew");
			}
			packageTexture.mainTexture = Resources.Load ("Graphic/shop_package/" + data.icon) as Texture2D;
			packagePriceLabel.text = data.price;
			// All three reward labels are hidden first, then switched on only for the rewards this
			// package has.
			packageAutoLabel.gameObject.SetActive (false);
			packageGemLabel.gameObject.SetActive (false);
			packageBonusGemLabel.gameObject.SetActive (false);
			// With several rewards, each type fills its own label, except that coin and gem share
			// packageGemLabel, so the later one in the list wins. The auto scroll amount is in
			// seconds and is divided by 60 for minutes.
			if (data.packageRewards.Count > 1) {
				for (int i = 0; i < data.packageRewards.Count; i ++) {
					if (data.packageRewards [i].type == RewardType.AUTO_SCROLL) {
						packageAutoLabel.gameObject.SetActive (true);
						packageAutoLabel.text = GameManager.Instance.GetText ("auto_attack") + "\n" + string.Format (GameManager.Instance.GetText ("minute"), data.packageRewards [i].amount / 60);
					}
					if (data.packageRewards [i].type == RewardType.COIN) {
						packageGemLabel.gameObject.SetActive (true);
						packageGemLabel.text = GameManager.Instance.GetText ("coin") + " " + string.Format ("{0:n0}", data.packageRewards [i].amount);
					}
					if (data.packageRewards [i].type == RewardType.GEM) {
						packageGemLabel.gameObject.SetActive (true);
						packageGemLabel.text = GameManager.Instance.GetText ("gem") + " " + string.Format (GameManager.Instance.GetText ("num"), GameManager.Instance.GetNumText (data.packageRewards [i].amount));
					}
				}
			} else if (data.packageRewards [0].type == RewardType.GEM) {
				packageBonusGemLabel.gameObject.SetActive (true);
				packageBonusGemLabel.text = GameManager.Instance.GetText (data.desc);
			}
		} else {
			priceLabel.text = GameManager.Instance.GetText ("price");
			iconSprite.spriteName = data.icon;
			iconSprite.MakePixelPerfect ();

			btnSprite.transform.parent.name = gameObject.name;
			questionObj.SetActive (data.rewardType == RewardType.POTION_CRAZY || data.rewardType == RewardType.POTION);
	
			nameLabel.text = GameManager.Instance.GetText (data.name);
			descLabel.text = GameManager.Instance.GetText (data.desc);

			// Stops any countdown before laying out again, so a refresh doesn't leave two tick
			// chains running.
			CancelInvoke ("TickRemain");
			if (data.rewardType == RewardType.POTION || data.rewardType == RewardType.POTION_CRAZY) {
				currentRemain = GameManager.Instance.GetPotionRemainTime ();
				// While the wait runs, the countdown replaces the price and the return skips the
				// price setup below.
				if (currentRemain > 0) {
					btnEnableObj.SetActive (false);
					TickRemain ();
					return;
				}
			} 
			btnEnableObj.SetActive (true);
			if (data.saleType == SaleType.CASH) {
				saleIconSprite.gameObject.SetActive (false);
				costLabel.text = data.price;
			} else {
				saleIconSprite.gameObject.SetActive (true);
				switch (data.saleType) {
				case SaleType.COIN:
					saleIconSprite.spriteName = "coin00";
					break;
				case SaleType.GEM:
					saleIconSprite.spriteName = "diamond00";
					break;
				case SaleType.BADGE:
					saleIconSprite.spriteName = "medal00";
					break;
				}
				saleIconSprite.MakePixelPerfect ();
				costLabel.text = GameManager.Instance.GetNumText (data.cost);
			}
		}
	}

	private void TickRemain ()
	{
		saleIconSprite.gameObject.SetActive (false);
		// NGUI color tags make the time show in red.
		costLabel.text = "[ff0000]" + GameManager.Instance.GetMinSecString (currentRemain) + "[-]";
		// Shows the current value before decrementing, so the label reaches 0 and SetData only
		// restores the normal price on the following tick; for example, a value of 1 shows 1, then
		// 0, then refreshes.
		if (currentRemain > 0) {
			currentRemain --;
			Invoke ("TickRemain", 1f);
		} else {
			SetData (thisData);
		}
	}

	public void OnBuy ()
	{
		if (thisData.rewardType == RewardType.POTION || thisData.rewardType == RewardType.POTION_CRAZY) {
			// While a wait is running, a confirm popup appears with thisData.cost + 10 in its
			// text, and the purchase only goes ahead on confirm.
			if (currentRemain > 0) {
				UIManager.Instance.OpenMessage (string.Format (GameManager.Instance.GetText ("remove_wait_time"), thisData.cost + 10), MessagePopupType.CONFIRM, delegate(bool isConfirm) {
					if (isConfirm)
						GameManager.Instance.BuyShopItem (thisData);
				});
				return;
			}
		}

		// Items that are not potions, and potions with no wait, are bought straight away.
		GameManager.Instance.BuyShopItem (thisData);
	}

	public void OnQuestion ()
	{
		UIManager.Instance.OpenMessage ("[ff0000]DANGER[-]", GameManager.Instance.GetText ("crazy_potion_warning"));
	}
}
