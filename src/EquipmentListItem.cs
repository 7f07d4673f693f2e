/*
 * Shows one piece of equipment with its stat line and an action button whose sprite name encodes
 * the state: buy, equip or disabled. SetData names the GameObjects after the id, fills in the
 * fixed parts and calls UpdateList. UpdateList can be called again whenever currency or ownership
 * changes. ClickEquip reads the sprite name back to decide whether the EquipmentPage should buy or
 * equip. Because UpdateList is the only method here that sets that sprite, it alone decides what a
 * tap on the button does.
 */
using UnityEngine;

public class EquipmentListItem : MonoBehaviour
{
	public GameObject btnObj;
	public UITexture iconTexture;
	public GameObject focusObj;
	public UILabel nameLabel;
	public UILabel statLabel;
	public UILabel buyLabel;

	public UISprite saleIconSprite;
	public UILabel  costLabel;
	
	public UISprite btnSprite;	
	
	const string btnEquipEnableString = "coin frame02";
	const string btnBuyEnableString = "coin frame01";
	const string btnDisableString = "coin frame03";	
		
	EquipmentData thisData;

	void Start()
	{
		buyLabel.text = GameManager.Instance.GetText("do_buy");
	}

	public void SetFocus(EquipmentData data)
	{
		// This compares references, so the focus frame shows only on the item holding that exact
		// EquipmentData object.
		focusObj.SetActive(thisData == data);
	}
	
	public void SetData(EquipmentData data)
	{
		thisData = data;
		// Integer division groups ids by hundreds. Ids 1201 and 1299 both produce
		// "equip_list_item_12".
		name = "equip_list_item_" + (data.id / 100);
		btnObj.name = "btn_" + (data.id / 100);
		nameLabel.text = GameManager.Instance.GetEquipName(data.id);
		
		switch(data.equipType)
		{
			case EquipmentType.WEAPON:
			case EquipmentType.BODY:
				statLabel.text = GameManager.Instance.GetText("stat_name_atk") + " "+  data.attack;
				break;
			case EquipmentType.HEAD:
			case EquipmentType.ARMS:
				// Critical and coin are stored as fractions and shown as rounded percents. For
				// example, 0.2 shows as 20%.
				statLabel.text = GameManager.Instance.GetText("critical") + " "+  Mathf.RoundToInt(data.critical * 100.0f) + "%";
				break;
			case EquipmentType.SHIELD:
			case EquipmentType.BOOTS:
				statLabel.text = GameManager.Instance.GetText("coin_bonus") + " "+  Mathf.RoundToInt(data.coin * 100.0f) + "%";				
				break;
		}
		
		iconTexture.mainTexture = Resources.Load("Graphic/item/" + data.icon) as Texture2D;
		UpdateList();
	}
	
	public void UpdateList()
	{
		if(GameManager.Instance.PlayerData.hasEquip.Contains(thisData.id))
		{
			buyLabel.color = Color.gray;
			saleIconSprite.gameObject.SetActive(false);
			costLabel.alignment = NGUIText.Alignment.Center;
			// Among owned items, the one stored in currentEquipment under its type's name gets the
			// disabled button and the "equipped" text. The others can be equipped.
			if(GameManager.Instance.PlayerData.currentEquipment[thisData.equipType.ToString()] == thisData.id)
			{
				btnSprite.spriteName = btnDisableString;
				costLabel.text = GameManager.Instance.GetText("equipped");
			}
			else
			{
				btnSprite.spriteName = btnEquipEnableString;
				costLabel.text = GameManager.Instance.GetText("do_equip");
			}
		}
		else
		{
			buyLabel.color = Color.white;
			saleIconSprite.gameObject.SetActive(true);
			costLabel.alignment = NGUIText.Alignment.Right;
			switch(thisData.saleType)
			{
				case SaleType.COIN:
					saleIconSprite.spriteName = "coin00";
					costLabel.text = GameManager.Instance.GetNumText(thisData.cost);
					// Buying is enabled only when the matching currency covers the cost. Coin is
					// compared with the cost directly, while gem and badge are compared with the
					// cost cast to int.
					btnSprite.spriteName = GameManager.Instance.PlayerData.coin >= thisData.cost ? btnBuyEnableString : btnDisableString;
					costLabel.alignment = NGUIText.Alignment.Right;
					break;
				case SaleType.GEM:
					saleIconSprite.spriteName = "diamond00";
					costLabel.text = GameManager.Instance.GetNumText(thisData.cost);
					btnSprite.spriteName = GameManager.Instance.PlayerData.gem >= (int)thisData.cost ? btnBuyEnableString : btnDisableString;
					costLabel.alignment = NGUIText.Alignment.Right;
					break;
				case SaleType.BADGE:
					saleIconSprite.spriteName = "medal00";
					costLabel.text = GameManager.Instance.GetNumText(thisData.cost);
					btnSprite.spriteName = GameManager.Instance.PlayerData.badge >= (int)thisData.cost ? btnBuyEnableString : btnDisableString;
					costLabel.alignment = NGUIText.Alignment.Right;
					break;
				case SaleType.NONE:
					saleIconSprite.gameObject.SetActive(false);
					costLabel.text = GameManager.Instance.GetText("equip_not_sale");
					costLabel.alignment = NGUIText.Alignment.Center;
					btnSprite.spriteName = btnDisableString;
					break;
			}
			
			saleIconSprite.MakePixelPerfect();
		}	
	}
	
	public void ClickIcon()
	{
		EquipmentPage page = MainManager.Instance.currentMainPage as EquipmentPage;
		page.SetEquipment(thisData);
	}

	public void ClickEquip()
	{
		// A tap acts on the sprite name set by UpdateList. The disabled sprite makes the tap do
		// nothing.
		if(btnSprite.spriteName == btnDisableString) return;
		EquipmentPage page = MainManager.Instance.currentMainPage as EquipmentPage;
		if(btnSprite.spriteName == btnBuyEnableString)
		{
			page.BuyEquip(thisData);
		}
		else if(btnSprite.spriteName == btnEquipEnableString)
		{
			page.EquipEquipment(thisData);
		}
	}		
}
