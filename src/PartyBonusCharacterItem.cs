/*
 * Shows one crew slot of a party bonus: SetData shows the icon and type frame and covers them with
 * disableObj when not enabled, while Init hides all three for an empty slot.
 */
using UnityEngine;

public class PartyBonusCharacterItem : MonoBehaviour
{
	public UITexture characterTexture;
	public UISprite characterTypeSprite;
	public GameObject disableObj;

	public void SetData (Texture2D texture, string type, bool enable)
	{
		characterTexture.gameObject.SetActive (true);
		characterTypeSprite.gameObject.SetActive (true);
		// disableObj's final visibility is set below from enable.
		disableObj.gameObject.SetActive (true);

		characterTexture.mainTexture = texture;
		characterTypeSprite.spriteName = type;
		disableObj.SetActive (!enable);
	}

	public void Init ()
	{
		characterTexture.gameObject.SetActive (false);
		characterTypeSprite.gameObject.SetActive (false);
		disableObj.gameObject.SetActive (false);
	}
}
