/*
 * Styles a skill upgrade button either as maxed out or with a coin or gem price, whose frame shows
 * whether the upgrade can be bought now.
 */
using UnityEngine;

public class SkillUpgradeButton : MonoBehaviour {

	public const string enableSpriteName = "coin frame01";
	public const string disableSpriteName = "coin frame02";

	public UISprite btnSprite;
	public UISprite saleTypeSprite;
	public UILabel costLabel;

	public void SetData() {
		saleTypeSprite.gameObject.SetActive(false);
		costLabel.alignment = NGUIText.Alignment.Center;
		costLabel.text = "MAX";
		btnSprite.spriteName = disableSpriteName;
	}

	/// <summary>
	/// The enabled frame needs enable plus enough currency; coin prices also need the player level
	/// to reach needLevel, while gem prices ignore it. Other sale types change nothing except
	/// making the icon visible.
	/// </summary>
	public void SetData(SaleType type, int cost, int needLevel, bool enable) {
		saleTypeSprite.gameObject.SetActive(true);
		switch(type) {
			case SaleType.COIN:
				saleTypeSprite.spriteName = "coin00";
				saleTypeSprite.MakePixelPerfect();
				costLabel.text = GameManager.Instance.GetNumText(cost);
				btnSprite.spriteName = enable && GameManager.Instance.PlayerData.coin >= (ulong)cost && GameManager.Instance.PlayerData.level >= needLevel ? enableSpriteName : disableSpriteName;
				break;
			case SaleType.GEM:
				saleTypeSprite.spriteName = "diamond00";
				saleTypeSprite.MakePixelPerfect();
				costLabel.text = GameManager.Instance.GetNumText(cost);
				btnSprite.spriteName = enable && GameManager.Instance.PlayerData.gem >= cost ? enableSpriteName : disableSpriteName;
				break;
		}
	}
}
