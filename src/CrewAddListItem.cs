/*
 * Shows one crew in a list and handles its click according to the owning popup. A click in a
 * CrewAddPopup closes it and makes this crew current. Any other owner is cast to a MinePopup, and
 * each click it accepts toggles the two markers.
 */
using UnityEngine;

public class CrewAddListItem : MonoBehaviour {

	public UISprite typeSprite;
	public UITexture texture;
	public UILabel levelLabel;
	public GameObject mineObj;
	public GameObject mineObj2;

	private int thisId;
	private Popup thisPopup;

	public void SetData (CrewData data, Popup popup ){
		thisPopup = popup;
		thisId = data.id;

		texture.mainTexture = Resources.Load(data.iconPath) as Texture2D;

		switch (data.type) {
		case CrewType.MELEE:typeSprite.spriteName = "monster frame_01";break;
		case CrewType.RANGE:typeSprite.spriteName = "monster frame_02";break;
		case CrewType.MAGIC:typeSprite.spriteName = "monster frame_03";break;
		}

		levelLabel.text = "Lv " + data.level.ToString() ;

		mineObj.SetActive(false);
		mineObj2.SetActive(false);
	}

	public void Click () {
		// GetType matches the exact runtime type, so a subclass of CrewAddPopup takes the else
		// branch, and that branch throws InvalidCastException for anything but a MinePopup.
		if ( thisPopup.GetType () == typeof(CrewAddPopup) ) {
			thisPopup.Close();
			GameManager.Instance.SetCurrentCrew(thisId);
		}else {
			MinePopup minePopup = (MinePopup)thisPopup;
			if (minePopup.ClickAddCrew(thisId)) {
				if (mineObj.activeSelf) {
					mineObj.SetActive(false);
					mineObj2.SetActive(false);
				} else {
					mineObj.SetActive(true);
					mineObj2.SetActive(true);
				}
			}
		}
	}

}
