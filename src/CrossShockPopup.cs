/*
 * Shows a localized title and description and lists games from CrossShockManager. Start only
 * requests the list. SetList takes a list, clones itemObj once per entry under the grid, gives
 * each clone its entry, then repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossShockPopup : Popup
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UIGrid grid;

    public GameObject itemObj;

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("cross_shock_title");
        descLabel.text = GameManager.Instance.GetText("cross_shock_desc");

        CrossShockManager.Instance.GetGameList();
    }

    public void SetList(List<CrossShockGameData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(itemObj);
            obj.transform.parent = grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<CrossShockListItem>().SetData(list[i]);
        }
        // Items are only added here; none are removed.
        grid.Reposition();
    }
}
