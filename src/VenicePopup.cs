/*
 * Drives a shop popup with two chest purchases and a reward window. Start fills the labels from
 * GameManager text and prices, shows the default window and starts both chest lights blinking.
 * Rewards arrive either singly with a chest choice or as an array; both paths fill a reusable pool
 * of ChestRewardItem views and switch to the reward window. The window then fades in a chest,
 * spins and fades in halos and animates the items, and the confirm button appears three seconds
 * later to return to the default window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class VenicePopup : Popup {

	public UILabel veniceTitleLabel;
	public UILabel normalLabel;
	public UILabel normalDescLabel;
	public UILabel normalBtnLabel;
	public UILabel specialLabel;
	public UILabel specialDescLabel;
	public UILabel specialBtnLabel;

	public GameObject defaultWindow;
	public GameObject rewardWindow;
	public GameObject rewardItemObj;

	/// <summary>
	/// Pool of item views grown on demand and reused: ShowRewardWindow hides every entry, and
	/// ShowRewardItems calls Show only on the first currentRewardDatas.Length of them.
	/// </summary>
	private List<ChestRewardItem> rewardLists = new List<ChestRewardItem>();

	/// <summary>
	/// Written by both ShowRewardData overloads and read when the chest fade ends, so its length
	/// decides how many items animate.
	/// </summary>
	private RewardData[] currentRewardDatas;

	public UISprite halo1;
	public UISprite halo2;
	public UISprite goldChestSprite;
	public UISprite bronzeChestSprite;

	public UISprite goldChestLightSprite;
	public UISprite bronzeChestLightSprite;

	public UILabel btnConfirmLabel;
	public GameObject btnConfirmObj;

	public Vector3 rewardItemsInitStartPos;
	public Vector3 rewardItemsTargetStartPos;
	public int rewardItemsGapWidth;
	public int rewardItemsGapHeight;
	public int rowNum;

	public Vector3 rewardItemsCenterPos;

	public Transform rewardParents;

	public override void Start ()
	{
		base.Start ();

		btnConfirmLabel.text = GameManager.Instance.GetText("confirm");

		veniceTitleLabel.text = GameManager.Instance.GetText("venice_shop");
		normalLabel.text = GameManager.Instance.GetText("venice_normal_name");
		normalDescLabel.text = GameManager.Instance.GetText("venice_normal_desc");
		specialLabel.text = GameManager.Instance.GetText("venice_special_name");
		specialDescLabel.text = GameManager.Instance.GetText("venice_special_desc");
		normalBtnLabel.text = GameManager.Instance.veniceNormalData.price;
		specialBtnLabel.text = GameManager.Instance.veniceSpecialData.price;

		Init();

		// Both light loops restart themselves on completion; ShowRewardAnimation only toggles
		// which light is active.
		BlingBronzeLight();
		BlingGoldLight();
	}

	void Init()
	{
		defaultWindow.SetActive(true);
		rewardWindow.SetActive(false);
	}

	public void OnCoinBtn()
	{
		GameManager.Instance.BuyShopItem(GameManager.Instance.veniceNormalData);
	}

	public void OnGemBtn()
	{
		GameManager.Instance.BuyShopItem(GameManager.Instance.veniceSpecialData);
	}

	public void OnConfirm()
	{
		// Hiding the reward window also stops each halo spin from rescheduling at its next lap.
		Init();
	}

	/// <summary>
	/// Credits the reward before the window shows it, in the first pooled item.
	/// </summary>
	void ShowRewardData(bool bronzeChest, RewardData data)
	{
		GameManager.Instance.ChargeRewardData(data);
		// Wrapped in an array so ShowRewardItems can iterate it like the multi-reward path.
		currentRewardDatas = new RewardData[] { data };
		// A single reward needs only the first pooled view, created on first use.
		if (rewardLists.Count == 0) {
			GameObject obj = (GameObject)GameObject.Instantiate (rewardItemObj);
			obj.transform.parent = rewardParents;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			rewardLists.Add (obj.GetComponent<ChestRewardItem>());
		}
		rewardLists [0].SetData (data);

		ShowRewardWindow();
		ShowRewardAnimation(true, bronzeChest);
	}

	void SpinTransform(Transform tr, float duration)
	{
		if(!rewardWindow.activeSelf)
			return;
		
		// Resetting rotation makes every lap tween z from 0 to -360, one full turn per duration.
		tr.localEulerAngles = Vector3.zero;
		// A new reward within a lap kills the old loop's lap, so one loop turns each halo.
		List<Tween> laps = DOTween.TweensById(tr);
		if (laps != null)
			for (int i = 0; i < laps.Count; i++)
				laps[i].Kill();
		// The transform serves as the tween id, so the next call can find and kill this lap.
		DOTween.To(() => tr.localEulerAngles, x => tr.localEulerAngles = x, new Vector3(0, 0, -360), duration).SetEase(Ease.Linear).SetId(tr)
			.OnComplete(()=>{ SpinTransform(tr, duration); } );
	}

	/// <summary>
	/// Unlike the single-reward overload, it does not call ChargeRewardData, and it always shows
	/// the gold chest.
	/// </summary>
	public void ShowRewardData(RewardData[] data)
	{
		currentRewardDatas = data;
		for (int i = 0; i < data.Length; i++) {
			// Grows the pool only when data holds more entries than existing views; an empty array
			// opens the window with no items.
			if (rewardLists.Count <= i) {
				GameObject obj = (GameObject)GameObject.Instantiate (rewardItemObj);
				obj.transform.parent = rewardParents;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				rewardLists.Add (obj.GetComponent<ChestRewardItem>());
			}
			rewardLists [i].SetData (data[i]);
		}

		ShowRewardWindow();
		ShowRewardAnimation(false, false);

	}

	void ShowRewardWindow()
	{
		// Resets everything the animation will reveal, halos, pooled items and the confirm button,
		// before the windows switch.
		halo1.gameObject.SetActive(false);
		halo2.gameObject.SetActive(false);

		for (int i = 0; i < rewardLists.Count; i++) {
			rewardLists[i].gameObject.SetActive(false);
		}

		btnConfirmObj.SetActive(false);

		defaultWindow.SetActive(false);
		rewardWindow.SetActive(true);
		GameManager.Instance.PlayEffect ("Present_Tada");

	}

	public void ShowRewardAnimation(bool isOne, bool isBronzeChest)
	{
		// The chest fades from alpha 0 to 1 over one second, and only then do the halos and items
		// appear.
		if (isBronzeChest) {
			bronzeChestSprite.gameObject.SetActive (true);
			bronzeChestLightSprite.gameObject.SetActive (true);
			goldChestSprite.gameObject.SetActive (false);
			goldChestLightSprite.gameObject.SetActive (false);
			bronzeChestSprite.alpha = 0;
			DOTween.To(() => bronzeChestSprite.alpha, x => bronzeChestSprite.alpha = x, 1, 1)
				.OnComplete(()=>{ ShowRewardItems(isOne); } );
		}else{
			bronzeChestSprite.gameObject.SetActive (false);
			bronzeChestLightSprite.gameObject.SetActive (false);
			goldChestSprite.gameObject.SetActive (true);
			goldChestLightSprite.gameObject.SetActive (true);
			goldChestSprite.alpha = 0;
			DOTween.To(() => goldChestSprite.alpha, x => goldChestSprite.alpha = x, 1, 1)
				.OnComplete(()=>{ ShowRewardItems(isOne); } );
		}
	}

	void BlingBronzeLight()
	{
		bronzeChestLightSprite.alpha = 1;
		// One blink cycle lasts one second, 1 to 0 and back, then starts again.
		DOTween.To(() => bronzeChestLightSprite.alpha, x => bronzeChestLightSprite.alpha = x, 0, 0.5f)
			.OnComplete(()=>{ DOTween.To(() => bronzeChestLightSprite.alpha, x => bronzeChestLightSprite.alpha = x, 1, 0.5f).OnComplete(()=>{ BlingBronzeLight(); }); } );
	}
	void BlingGoldLight()
	{
		goldChestLightSprite.alpha = 1;
		DOTween.To(() => goldChestLightSprite.alpha, x => goldChestLightSprite.alpha = x, 0, 0.5f)
			.OnComplete(()=>{ DOTween.To(() => goldChestLightSprite.alpha, x => goldChestLightSprite.alpha = x, 1, 0.5f).OnComplete(()=>{ BlingGoldLight(); }); } );
	}

	void ShowRewardItems(bool isOne)
	{
		halo1.gameObject.SetActive(true);
		halo2.gameObject.SetActive(true);

		// The halos turn once per 12 and 8 seconds and fade in to alpha 0.6 and 1.
		SpinTransform(halo1.transform, 12f);
		SpinTransform(halo2.transform, 8f);

		halo1.alpha = 0;
		halo2.alpha = 0;

		DOTween.To(() => halo1.alpha, x => halo1.alpha = x, 0.6f, 1);
		DOTween.To(() => halo2.alpha, x => halo2.alpha = x, 1, 1);

		// Items fill a grid rowNum wide, so rowNum must be positive: with rowNum 3, item 4 lands
		// at column 1, row 1, offset by one gap each way, and starts 0.8 seconds late.
		for (int i = 0; i < currentRewardDatas.Length; i++) {
			rewardLists [i].Show(
				rewardItemsInitStartPos, 
				new Vector3( rewardItemsTargetStartPos.x + (i % rowNum) * rewardItemsGapWidth, 
					rewardItemsTargetStartPos.y + (i / rowNum) * rewardItemsGapHeight,
					rewardItemsTargetStartPos.z), 
				i*0.2f);
		}

		// The confirm button appears three seconds after the items start, whatever their count.
		Invoke ("ShowConfirmObj", 3f);

	}

	void ShowConfirmObj()
	{
		btnConfirmObj.SetActive(true);
	}

}
