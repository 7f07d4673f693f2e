/*
 * Drives the equipment screen, where the player previews items for each equipment type before
 * equipping them. currentEquipDatas holds the previewed item for each type, starting from what the
 * player has equipped, and the stat labels compare the player's equipped stats with the stats of
 * that preview set. Clicking a slot moves the arrow, refills the list from the per-type groups in
 * datas, and refreshes focus and stats. Buying or equipping goes through GameManager, then updates
 * the slot, the character model and the preview.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class EquipmentPage : MainPage {

	public EquipmentSlot[] slots;
	public Transform slotTransform;
	public UILabel atkLabel;
	public UILabel criLabel;
	public UILabel coinLabel;
	public UILabel setLabel;
	public UILabel atkLabelBefore;
	public UILabel atkLabelAfter;
	public UILabel criLabelBefore;
	public UILabel criLabelAfter;
	public UILabel coinLabelBefore;
	public UILabel coinLabelAfter;
	public UILabel setStateLabel;
	public CharacterPartsManager character;

	private EquipmentType currentType;
	public GameObject arrowObj;
	private DG.Tweening.Tweener arrowTweener;
	public GameObject listObj;
	public UIGrid grid;

	/// <summary>
	/// Previewed item per type; SetEquipment changes it without saving, so it can differ from the
	/// player's saved equipment.
	/// </summary>
	private Dictionary<EquipmentType, EquipmentData> currentEquipDatas = new Dictionary<EquipmentType, EquipmentData>();
	private List<EquipmentListItem> listItems = new List<EquipmentListItem>();

	/// <summary>
	/// All equipment grouped by type, built once in Init.
	/// </summary>
	private Dictionary<EquipmentType, List<EquipmentData>> datas = new Dictionary<EquipmentType, List<EquipmentData>>();

	public override void SetText() {
		base.SetText ();
		atkLabel.text = GameManager.Instance.GetText("increase_atk");
		criLabel.text = GameManager.Instance.GetText("critical");
		coinLabel.text = GameManager.Instance.GetText("coin_bonus");
		setLabel.text = GameManager.Instance.GetText("set_effect");
	}

	public override void Init() {
		base.Init();

		// This guard stops repeated Init calls from adding every item to the groups again.
		if(datas.Count == 0) {
			foreach (var item in GameManager.Instance.equipmentModel)
			{
				if(datas.ContainsKey(item.Value.equipType)) {
					datas[item.Value.equipType].Add(item.Value);
				}
				else {
					datas.Add(item.Value.equipType, new List<EquipmentData>(){item.Value});
				}
			}
		}

		for(int i = 0; i < slots.Length; i++) {
			// Saved equipment is looked up by the name of the type enum, which gives an id into
			// equipmentModel.
			EquipmentData data = GameManager.Instance.equipmentModel[GameManager.Instance.PlayerData.currentEquipment[slots[i].equipType.ToString()]];
			if(currentEquipDatas.ContainsKey(data.equipType)) {
				currentEquipDatas[data.equipType] = data;
			} else {
				currentEquipDatas.Add(data.equipType, data);
			}
			slots[i].SetData(data);
		}

		character.SetPlayerCharacter();
		SetStatLabel();
		// This must run after currentEquipDatas is filled, since UpdatePage reads the preview for
		// the current type; it also needs datas to hold a WEAPON group.
		ClickSlot(EquipmentType.WEAPON);
	}

	public void ClickSlot(EquipmentType type) {
		for(int i = 0; i < slots.Length; i++) {
			slots[i].SetFocus(type);
			if(slots[i].equipType == type) {
				// The previous arrow tween is killed so that two moves never compete for the
				// arrow's position.
				if(arrowTweener != null) {
					arrowTweener.Kill();
				}
				arrowTweener = arrowObj.transform.DOLocalMoveX(slots[i].transform.localPosition.x, 0.2f).SetEase(Ease.Linear);
			}
		}
		currentType = type; 
		SetList();
		UpdatePage();
	}

	private void SetList() {
		for(int i = 0; i < datas[currentType].Count; i++) {
			if(listItems.Count > i) {
				listItems[i].SetData(datas[currentType][i]);
			}
			else {
				GameObject obj = (GameObject)Instantiate(listObj);
				EquipmentListItem item = obj.GetComponent<EquipmentListItem>();
				listItems.Add(item);
				obj.transform.parent = grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				item.SetData(datas[currentType][i]);
			}
		}

		// Items beyond the current type's count are deactivated, not destroyed, and stay in
		// listItems for later calls.
		if(listItems.Count > datas[currentType].Count) {
			for(int i = datas[currentType].Count; i < listItems.Count; i++) {
				listItems[i].gameObject.SetActive(false);
			}
		}

		grid.Reposition();
	}

	public override void UpdatePage() {
		base.UpdatePage ();
		SetStatLabel();
		for(int i = 0; i < listItems.Count; i++)
		{
			listItems[i].UpdateList();
			// Every list item, hidden ones included, is focused against the previewed item of the
			// current type.
			listItems[i].SetFocus(currentEquipDatas[currentType]);
		}
	}

	public void SetEquipment(EquipmentData data) {
		currentEquipDatas[data.equipType] = data;
		character.SetEquipmentData(data);
		UpdatePage();
	}

	public void BuyEquip(EquipmentData data) {
		if(GameManager.Instance.BuyEquip(data)) {
			UpdatePage();
			string message = string.Format(GameManager.Instance.GetText("equip_message"), GameManager.Instance.GetEquipName(data.id));
			// Equipping is offered only after a successful purchase; declining leaves the item
			// bought but unequipped.
			UIManager.Instance.OpenMessage(message, MessagePopupType.CONFIRM, delegate(bool isConfirm) {
				if(isConfirm) {
					UIManager.Instance.Loading();
					EquipEquipment(data);
					// Invoke finds the method by its name, so renaming DelayCloseLoading stops the
					// loading overlay from closing after 1 s.
					Invoke("DelayCloseLoading", 1f);
				}
			});
		}
	}

	private void DelayCloseLoading() {
		UIManager.Instance.CloseLoading();
	}

	public void EquipEquipment(EquipmentData data) {
		GameManager.Instance.EquipEquipment(data);
		for(int i = 0; i < slots.Length; i++) {
			if(slots[i].equipType == data.equipType) {
				slots[i].SetData(data);
				break;
			}
		}

		SetEquipment(data);
		UpdatePage();
	}

	private void SetStatLabel() {
		LevelStatData beforeData = GameManager.Instance.GetPlayerEquipStat();
		// "Before" uses the player's equipped stats and "after" uses the preview set; a cri of
		// 0.15 shows as 15 %.
		LevelStatData afterData = GameManager.Instance.GetEquipStatData(currentEquipDatas);

		atkLabelBefore.text = GameManager.Instance.GetNumText(beforeData.atk);
		atkLabelAfter.text = GameManager.Instance.GetNumText(afterData.atk);
		criLabelBefore.text = Mathf.RoundToInt(beforeData.cri * 100f) + " %";
		criLabelAfter.text = Mathf.RoundToInt(afterData.cri * 100f) + " %";
		coinLabelBefore.text = Mathf.RoundToInt(beforeData.coin * 100f) + " %";
		coinLabelAfter.text = Mathf.RoundToInt(afterData.coin * 100f) + " %";

		EquipmentSetBonus setBonus = GameManager.Instance.GetEquipSetBonus(currentEquipDatas);
		if(setBonus == null) {
			setStateLabel.text = "-----";
		}
		else {
			string format = GameManager.Instance.GetText("crew_atk_speed");
			setStateLabel.text = string.Format(format, setBonus.buff);
		}
	}

	public void OnQuestion() {
		UIManager.Instance.OpenPopup("equipment_set");
	}
}
