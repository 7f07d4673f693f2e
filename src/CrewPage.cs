/*
 * Shows the crew screen: indexed crew slots plus a grid list with one entry per monster model key.
 * Each refresh sets every slot, then fills the list, reusing items from earlier refreshes.
 * NoSlotEffect bobs a marker above the first locked slot.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CrewPage : MainPage {

	public UIGrid grid;
	public GameObject listObj;
	public CrewSlotListItem[] slots;
	public UISprite noSlotSprite;
	public Vector3 noSlotPos;

	private List<CrewListItem> listItems = new List<CrewListItem>();

	public void UnlockEffect(int slot) {
		slots[slot].UnlockEffect();
	}

	public override void Init() {
		base.Init();

		UpdatePage();
	}

	public override void UpdatePage() {
		for(int i = 0; i < slots.Length; i++) {
			slots[i].SetData(i);
		}

		SetCrewList();
	}

	public void ClickCrew(CrewData data) {
	}

	private void SetCrewList() {
		List<CrewData> datas = new List<CrewData>();
		foreach (var item in GameManager.Instance.monsterModel)
		{
			CrewData data = GameManager.Instance.GetCrewData(item.Key);
			datas.Add(data);
		}

		for(int i = 0; i < datas.Count; i++) {
			// Items are kept across refreshes, so only the shortfall is instantiated; 3 existing
			// items and 5 crews creates indices 3 and 4.
			if(listItems.Count <= i) {
				GameObject obj = (GameObject) Instantiate(listObj);
				obj.transform.parent = grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.name = "crew_list_item_" + i.ToString();
				CrewListItem item = obj.GetComponent<CrewListItem>();
				listItems.Add(item);
			}

			listItems[i].SetData(datas[i]);
		}

		grid.Reposition();
	}

	public void NoSlotEffect() {
		int openedSlot = GameManager.Instance.PlayerData.openedCrewSlot;
		// With fewer than five slots open, openedSlot is the index of the first locked one.
		if(openedSlot < 5) {
			noSlotSprite.gameObject.SetActive(true);
			noSlotSprite.transform.localPosition = new Vector3(slots[openedSlot].transform.localPosition.x, noSlotPos.y, noSlotPos.z);
			noSlotSprite.alpha = 1f;
			// Five 0.3 s relative moves alternate down and up by 50 units; the last up move runs
			// alongside the fade, so the sprite ends at its start height after 1.8 s.
			noSlotSprite.transform.DOLocalMoveY(-50f, 0.3f).SetRelative().OnComplete(()=>{
				noSlotSprite.transform.DOLocalMoveY(50f, 0.3f).SetRelative().OnComplete(()=>{
					noSlotSprite.transform.DOLocalMoveY(-50f, 0.3f).SetRelative().OnComplete(()=>{
						noSlotSprite.transform.DOLocalMoveY(50f, 0.3f).SetRelative().OnComplete(()=>{
							noSlotSprite.transform.DOLocalMoveY(-50f, 0.3f).SetRelative().OnComplete(()=>{
								DOTween.To(() => noSlotSprite.alpha, x => noSlotSprite.alpha = x, 0f, 0.3f).OnComplete(()=>{
									noSlotSprite.gameObject.SetActive(false);
								});
								noSlotSprite.transform.DOLocalMoveY(50f , 0.3f).SetRelative();
							});
						});
					});
				});
			});
		}
	}
}
