/*
 * Fills a party bonus row. Each character slot shows one crew of the set and is dimmed unless the
 * player's crewSlot holds that crew, and the buff label names the bonus type with its percentage.
 */
using UnityEngine;

public class PartyBonusListItem : MonoBehaviour
{
	public PartyBonusCharacterItem[] characterItems;
	public UILabel nameLabel;
	public UILabel buffLabel;

	public void SetData (CrewBuffSet data)
	{
		for (int i = 0; i < characterItems.Length; i ++) {
			// Slots beyond the set's crew count are cleared with Init, so a row with fewer crew
			// shows empty slots.
			if (i >= data.crew.Count)
				characterItems [i].Init ();
			else {
				CrewData crew = GameManager.Instance.GetCrewData (data.crew [i]);
				Texture2D icon = Resources.Load<Texture2D> (crew.iconPath);
				string frameName = string.Empty;
				switch (crew.type) {
				case CrewType.MELEE:
					frameName = "monster frame_01";
					break;
				case CrewType.RANGE:
					frameName = "monster frame_02";
					break;
				case CrewType.MAGIC:
					frameName = "monster frame_03";
					break;
				}
				characterItems [i].SetData (icon, frameName, GameManager.Instance.PlayerData.crewSlot.ContainsValue (crew.id));
			}
		}

		nameLabel.text = GameManager.Instance.GetText (data.name);
		string buffName = string.Empty;
		// Buff types other than 1 to 3 leave the name empty, so only the percentage shows.
		switch (data.buff_type) {
		case 1:
			buffName = GameManager.Instance.GetText ("stat_name_atk");
			break;
		case 2:
			buffName = GameManager.Instance.GetText ("critical");
			break;
		case 3:
			buffName = GameManager.Instance.GetText ("coin_bonus");
			break;
		}
		// buff is a fraction, so 0.15 displays "+15%".
		buffLabel.text = buffName + " +" + (data.buff * 100f) + "%";
	}
}
