/*
 * One shop tab: Start sets its icon from its ShopType, Focus shows the highlight for a matching
 * type, and ClickItem tells the current ShopPage to switch to this tab's type.
 */
using UnityEngine;

public class ShopTabItem : MonoBehaviour
{
	public GameObject focusObj;
	public ShopType type;
	public UISprite iconSprite;

	void Start ()
	{
		switch (type) {
		case ShopType.GEM:
			iconSprite.spriteName = "shop icon_02";
			break;
		case ShopType.SPECIAL:
			iconSprite.spriteName = "shop icon_01";
			break;
		case ShopType.POTION:
			iconSprite.spriteName = "shop_16";
			break;
		case ShopType.AUTO_SCROLL:
			iconSprite.spriteName = "shop_17";
			break;
		case ShopType.COIN:
			iconSprite.spriteName = "shop icon_03";
			break;
		}
		iconSprite.MakePixelPerfect ();
	}

	public void Focus (ShopType type)
	{
		// Each tab compares only its own type, so calling Focus on every tab with one type
		// highlights just that tab.
		focusObj.SetActive (this.type == type);
	}

	public void ClickItem ()
	{
		ShopPage page = MainManager.Instance.currentMainPage as ShopPage;
		page.ClickTab (type);
	}
}
