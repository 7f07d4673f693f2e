/*
 * Fills the hire list with the available crew ordered by id and, when the popup is destroyed,
 * moves any running tutorial on a step.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class CrewAddPopup : Popup
{
    public UIGrid grid;
    public GameObject crewListObj;
	public UILabel titleLabel;

    List<CrewData> datas = new List<CrewData>();
    /// <summary>
    /// Orders the list by sorting the ids and then taking the first crew with each id; with
    /// duplicate ids, that first crew is added once per copy.
    /// </summary>
    public override void Start()
    {
        datas.Clear();
        List<CrewData> rawList = GameManager.Instance.GetAvailableCrewList();
		titleLabel.text = GameManager.Instance.GetText ("mercenary");
        List<int> sortedIds = new List<int>();
        for (int i = 0; i < rawList.Count; i++)
        {
            sortedIds.Add(rawList[i].id);
        }
        sortedIds.Sort();

        for (int j = 0; j < sortedIds.Count; j++)
        {
            for (int i = 0; i < rawList.Count; i++)
            {
                if (rawList[i].id == sortedIds[j])
                {
                    datas.Add(rawList[i]);
                    break;
                }
            }
        }
        for (int i = 0; i < datas.Count; i++)
        {
            GameObject item = Instantiate(crewListObj);
            item.name = "crew_list_item" + i;
            // Setting the parent keeps world scale, so local scale is reset to one to match the
            // grid.
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
            item.GetComponent<CrewAddListItem>().SetData(datas[i], this);
        }
        
  
        // Lays out all new items at once after the loop.
        grid.Reposition();

    }

    public override void Close()
    {
        base.Close();
    }

    public override void DestroyObj()
    {
        base.DestroyObj();
        // The tutorial advances only when a TutorialManager exists.
        if (TutorialManager.Instance != null)
        { 
            TutorialManager.Instance.Next();
        }
    }

}

[System.Serializable]
public class CrewPosData
{
    public int id;
    public Vector3 pos;
}
