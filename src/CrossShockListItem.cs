/*
 * Shows one CrossShockGameData entry with its icon, name, description and gem reward. A tap closes
 * the current popup and hands the entry's key to CrossShockManager.ClickGame.
 */
using UnityEngine;

public class CrossShockListItem : MonoBehaviour
{
	public UITexture iconTexture;
	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel btnRewardLabel;
	
	CrossShockGameData thisData;
	
	public void OnClick()
	{
		UIManager.Instance.GetCurrentPopup().Close();
		CrossShockManager.Instance.ClickGame(thisData.key);
	}
	
	public void SetData(CrossShockGameData data)
	{
		thisData = data;
		if(CrossShockManager.Instance.iconList.ContainsKey(data.icon))
		{
			SetTexture(CrossShockManager.Instance.iconList[data.icon]);
		}
		else
		{
			// When the icon is not in CrossShockManager's iconList, its loader runs as a coroutine
			// on this item and receives the item itself.
			StartCoroutine(CrossShockManager.Instance.LoadGameIcon(data.icon, this));
		}
		
		nameLabel.text = data.name;
		descLabel.text = data.desc;
		// The reward shown is always CrossShockManager.rewardGem, formatted through the "num" text.
		btnRewardLabel.text = string.Format(GameManager.Instance.GetText("num"),CrossShockManager.rewardGem);
	}

	public void SetTexture(Texture2D texture)
	{
		iconTexture.mainTexture = texture;
	}	
}
