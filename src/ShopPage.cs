/*
 * Shows shop items grouped by tab. ClickTab stores the chosen type in MainManager, moves the arrow
 * under the matching tab and filters shopItemModel to that type. SetList then fills a pool of list
 * items that grows as needed and is reused between tabs. Init and UpdatePage reopen whichever tab
 * MainManager last recorded.
 */
#region `System` Namespace
using System;
using System.Collections.Generic;
#endregion
#region `UnityEngine` Namespace
using UnityEngine;
#endregion
using DG.Tweening;

public class ShopPage : MainPage
{
	public ShopTabItem[] tabObjs;
	public GameObject arrowObj;
	/// <summary>
	/// Kept so a new tab click can kill an arrow move still in progress before starting the next
	/// one.
	/// </summary>
	private Tweener arrowTweener;
	public GameObject listItemObj;
	public UIGrid grid;
	public UIScrollView scroll;
	private List<ShopListItem> listItems = new List<ShopListItem>();

	private void Awake()
	{
		// Premium players see coins on tab 3, and tab 4 is given the NONE type, its icon is hidden
		// and its collider is disabled so it cannot be clicked.
		if (GameManager.Instance.IsPremium)
		{
			this.tabObjs[3].type = ShopType.COIN;
			this.tabObjs[4].type = ShopType.NONE;
			this.tabObjs[4].iconSprite.gameObject.SetActive(false);
			this.tabObjs[4].iconSprite.gameObject.SetActive(false);
			this.tabObjs[4].GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public void ClickTab(ShopType type)
	{
		MainManager.Instance.currentShopType = type;
		for (int i = 0; i < this.tabObjs.Length; i++)
		{
			this.tabObjs[i].Focus(type);
			if (this.tabObjs[i].type == type)
			{
				if (this.arrowTweener != null)
				{
					this.arrowTweener.Kill(false);
				}
				this.arrowTweener = this.arrowObj.transform.DOLocalMoveX(this.tabObjs[i].transform.localPosition.x, 0.2f, false).SetEase(Ease.Linear);
			}
		}
		List<ShopItemData> list = new List<ShopItemData>();
		for (int j = 0; j < GameManager.Instance.shopItemModel.Count; j++)
		{
			if (GameManager.Instance.shopItemModel[j].type == type)
			{
				list.Add(GameManager.Instance.shopItemModel[j]);
			}
		}
		this.SetList(list);
	}

	public override void SetText()
	{
		base.SetText();
	}

	public override void Init()
	{
		base.Init();
		this.ClickTab(MainManager.Instance.currentShopType);
	}

	/// <summary>
	/// Pooled items are reused by index and new ones are instantiated only past the pool size.
	/// Extra items are hidden, so showing 3 items after 5 leaves items 3 and 4 inactive.
	/// </summary>
	private void SetList(List<ShopItemData> datas)
	{
		// SPECIAL items use a 364-unit row height and every other type uses 100.
		this.grid.cellHeight = ((MainManager.Instance.currentShopType != ShopType.SPECIAL) ? 100 : 364);
		for (int i = 0; i < datas.Count; i++)
		{
			if (this.listItems.Count > i)
			{
				this.listItems[i].SetData(datas[i]);
				this.listItems[i].gameObject.SetActive(true);
			}
			else
			{
				GameObject itemObj = UnityEngine.Object.Instantiate<GameObject>(this.listItemObj);
				itemObj.name = "shop_list_item_" + i;
				itemObj.transform.parent = this.grid.transform;
				itemObj.transform.localScale = Vector3.one;
				itemObj.transform.localPosition = Vector3.zero;
				ShopListItem item = itemObj.GetComponent<ShopListItem>();
				item.SetData(datas[i]);
				this.listItems.Add(item);
			}
		}
		if (datas.Count < this.listItems.Count)
		{
			for (int j = datas.Count; j < this.listItems.Count; j++)
			{
				this.listItems[j].gameObject.SetActive(false);
			}
		}
		// Repositioning after the active set changes keeps the layout free of gaps, and resetting
		// the scroll returns the view to the top of the list.
		this.grid.Reposition();
		this.scroll.ResetPosition();
	}

	public override void UpdatePage()
	{
		base.UpdatePage();
		this.ClickTab(MainManager.Instance.currentShopType);
	}
}
