/*
 * Shown when auto attack time has run out; it offers the auto-scroll shop or a video ad that adds
 * auto attack time. Start reads the remaining ad cooldown and starts UpdateChargeAdBtn. That
 * method calls itself once per second, showing a countdown on a greyed button until the cooldown
 * reaches zero.
 */
using UnityEngine;

public class ChargeAutoPopup : Popup {

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel btnAdLabel;
	public UILabel btnShopLabel;

	public UISprite btnAdSprite;

	int autoRemainTime;
	
	

	public override void Start () {
		base.Start ();
		GameManager.Instance.adManager.ShowBanner (true);
		titleLabel.text = GameManager.Instance.GetText ("auto_attack");
		messageLabel.text = GameManager.Instance.GetText ("auto_attack_no_time");

		btnShopLabel.text = GameManager.Instance.GetText ("charge_shop");
		btnAdLabel.text = GameManager.Instance.GetText ("view_advertisement");
		btnAdSprite.spriteName = "popup button_05";
		autoRemainTime = GameManager.Instance.GetAutoChargeRemainTime ();
		UpdateChargeAdBtn ();
	}

	void UpdateChargeAdBtn() {
		// Counts down only the local copy. Each tick schedules the next one, so the loop stops by
		// itself once autoRemainTime reaches 0.
		if (autoRemainTime > 0) {
			btnAdLabel.effectStyle = UILabel.Effect.None;
			btnAdSprite.spriteName = "popup button_01";
			btnAdLabel.text = string.Format(GameManager.Instance.GetText("charge_ad_cool"), GameManager.Instance.GetHourSecString(autoRemainTime));
			autoRemainTime--;

			Invoke("UpdateChargeAdBtn", 1f);
		} else {
			btnAdLabel.effectStyle = UILabel.Effect.Outline8;
			btnAdSprite.spriteName = "popup button_05";
			btnAdLabel.text = GameManager.Instance.GetText("view_advertisement");
		}
	}

	public void OnBtnShop() {
		Close ();
		MainManager.Instance.currentShopType = ShopType.AUTO_SCROLL;
		MainManager.Instance.OnShopPage ();
	}

	public void OnBtnAd() {
		// The sprite name set by UpdateChargeAdBtn doubles as the cooldown flag, so the ad button
		// does nothing while the countdown runs.
		if (btnAdSprite.spriteName == "popup button_01") {
			return;
		}
		Close ();
		GameManager.Instance.adManager.ShowVideoAd (VideoAdCall.AUTO_ATTACK, delegate() {
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("charge_ad_complete"), delegate(bool isConfirm) {
				Debug.Log("Charge!!!");
				// Records the time of this ad charge, then grants 1800 to premium players and 900
				// to the rest.
				PlayerPrefs.SetString("AutoAdCharge", GameManager.Instance.GetCurrentTime().ToString());
				GameManager.Instance.ChargeAutoScroll(GameManager.Instance.IsPremium ? 1800 : 900);
			});
		});
	}
}
