/*
 * Holds the enabled and disabled objects, icon and level label of a skill button.
 */
using UnityEngine;

public class SkillPageSkillButton : MonoBehaviour{

	public GameObject disableObj;
	public GameObject enableObj;

	public UISprite iconSprite;
	public UILabel levelLabel;

	public void SetData (PlayerSkillData data) {

	}
}
