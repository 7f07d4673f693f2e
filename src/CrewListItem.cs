/*
 * Renders one crew card from a CrewData and, when tapped, opens the crew_info popup with that same
 * data. SetData pulls shared state from GameManager (the player's crew slots, mining crews and the
 * card requirements) and keeps the crew so ClickItem can pass it on, so SetData must run before
 * the first tap.
 */
using UnityEngine;

public class CrewListItem : MonoBehaviour
{
	public UITexture character;
	public UISprite bgSprite;
	public UISprite typeIconSprite;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UISprite cardsGaugeSprite;
	public UILabel cardsLabel;
	public GameObject selectCrewObj;
	public GameObject disableObj;
	public GameObject evolveObj;
	public GameObject mineObj;
	public GameObject reinforceObj;
	public UILabel reinforceLabel;
	
	CrewData thisData;
						
	public void SetData(CrewData crew)
	{
		thisData = crew;
		character.mainTexture = Resources.Load(crew.iconPath) as Texture2D;
		// A NONE-grade crew is drawn as a black silhouette and, further down, gets the disable
		// overlay.
		character.color = crew.grade == CrewGrade.NONE ? Color.black : Color.white;
		switch(crew.type)
		{
			case CrewType.MELEE:
				bgSprite.spriteName = "monster frame_01";
				typeIconSprite.spriteName = "icon_sword";
				break;
			case CrewType.RANGE:
				bgSprite.spriteName = "monster frame_02";
				typeIconSprite.spriteName = "icon_bow";
				break;
			case CrewType.MAGIC:
				bgSprite.spriteName = "monster frame_03";
				typeIconSprite.spriteName = "icon_magic";
				break;
		}
		
		if(crew.reinforce > 0)
		{
			reinforceObj.SetActive(true);
			reinforceLabel.text = crew.reinforce.ToString();
		}
		else
		{
			reinforceObj.SetActive(false);
		}
		
		nameLabel.text = GameManager.Instance.GetText(crew.name);
		levelLabel.text = "Lv " + crew.level.ToString();
		// A NONE-grade crew counts cards toward crewSummonRequireCard and any other grade toward
		// crewReinforceRequireCard. For example, 7 cards against 10 fills the gauge to 0.7 and
		// prints "7 / 10".
		int req = crew.grade == CrewGrade.NONE ? GameManager.Instance.crewSummonRequireCard : GameManager.Instance.crewReinforceRequireCard;
		cardsGaugeSprite.fillAmount = (float)crew.currentCards / req;
		cardsLabel.text = crew.currentCards + " / " + req;

		// The crew shows as selected when its id is any value in the player's crewSlot map,
		// whatever the slot.
		selectCrewObj.SetActive(GameManager.Instance.PlayerData.crewSlot.ContainsValue(crew.id));

		mineObj.SetActive(GameManager.Instance.IsMiningCrew(crew.id));
		
		// The evolve marker appears once the cards reach the requirement, for example 10 of 10.
		evolveObj.SetActive(crew.currentCards >= req);
		
		disableObj.SetActive(crew.grade == CrewGrade.NONE);
	}	
	
	public void ClickItem()
	{
		CrewInfoPopup popup = UIManager.Instance.OpenPopup("crew_info") as CrewInfoPopup;
		popup.SetData(thisData);
		
		if( TutorialManager.Instance)
		{
			TutorialManager.Instance.Next();
		}
	}
}
