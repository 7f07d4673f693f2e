/*
 * Lists party bonus sets: on open it shows the banner and creates one PartyBonusListItem row per
 * GameManager.crewBuffSetList entry under the grid, then lays the grid out once.
 */
using UnityEngine;

public class PartyBonusPopup : Popup
{
    public GameObject listObj;
    public UIGrid grid;
    public UILabel titleLabel;

	// Use this for initialization
	public override void Start ()
    {
        base.Start();

        titleLabel.text = GameManager.Instance.GetText("party_bonus_popup_title");

		// banner
		GameManager.Instance.adManager.ShowBanner(true);

        // Rows are made fresh on each open with no pooling, as the popup object is destroyed on
        // close.
        for (int i = 0; i<GameManager.Instance.crewBuffSetList.Count; i++)
        {
            GameObject obj = GameObject.Instantiate(this.listObj) as GameObject;

            // parenting
            obj.transform.parent = this.grid.transform;
            // Reset scale and position after reparenting so each row fits the grid.
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            obj.GetComponent<PartyBonusListItem>().SetData(GameManager.Instance.crewBuffSetList[i]);
        }

        this.grid.Reposition();
    }
}
