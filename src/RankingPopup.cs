/*
 * Shows a weekly global leaderboard as a scrollable list built from a pool of row items. OnCoin
 * copies the stage leaderboard's scores into rankingDatas through SetRankingData and then redraws
 * rows through UpdateList. Start labels the button with the leaderboard's name and loads it once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingPopup : Popup
{
    public UILabel titleLabel;
    public UIGrid grid;
    public GameObject itemObj;
    public UISprite btnCoinSprite;
    public UISprite btnRecallSprite;
    public UILabel btnStageLabel;
    public UILabel weeklyBestLabel;
    public UIScrollView scroll;

    /// <summary>
    /// Row order: the current player's own weekly score first, when present, followed by the
    /// leaderboard's score list.
    /// </summary>
    List<GPScore> rankingDatas = new List<GPScore>();
    List<RankingListItem> listItems = new List<RankingListItem>();

    public void OnCoin()
    {
        SetRankingData(GPGSManager.Instance.stageLeaderboard);
        UpdateList();
    }
	
    /// <summary>
    /// Rebuilds the data from scratch on each call. Example: a player score plus a 10-entry list
    /// gives 11 rows, with the player at index 0. A null player score gives just the 10 entries.
    /// </summary>
    void SetRankingData(GPLeaderBoard leaderboard)
	{
		rankingDatas.Clear();
        GPScore score = leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.WEEK, GPCollectionType.GLOBAL);
        var list = leaderboard.GetScoresList(GPBoardTimeSpan.WEEK, GPCollectionType.GLOBAL);
        if (score != null)
        {
            rankingDatas.Add(score);
        }
        rankingDatas.AddRange(list);
    }

    public void OnRecall()
    {
    }

    public void OnEtc()
    {
        // Submits the coin ranking through GameManager; the list is not reloaded here.
        GameManager.Instance.SubmitCoinRank();
    }

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("ranking");
        weeklyBestLabel.text = GameManager.Instance.GetText("weekly_best_rank");
        btnStageLabel.text = GPGSManager.Instance.stageLeaderboard.Name;
        OnCoin();
    }

    /// <summary>
    /// Reuses existing rows by index and creates new ones only past the pool's end. It hides rows
    /// beyond the data count, then re-lays out the grid and resets the scroll position.
    /// </summary>
    public void UpdateList()
    {
        for (int i = 0; i < rankingDatas.Count; i++)
        {
            if (listItems.Count > i)
            {
                listItems[i].SetData(rankingDatas[i]);
                listItems[i].gameObject.SetActive(true);
            }
            else
            {
                GameObject go = Instantiate(itemObj) as GameObject;
                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                RankingListItem item = go.GetComponent<RankingListItem>();
                listItems.Add(item);
                listItems[i].SetData(rankingDatas[i]);
            }
        }
        if (rankingDatas.Count < listItems.Count)
        {
            for (int i = rankingDatas.Count; i < listItems.Count; i++)
            {
                listItems[i].gameObject.SetActive(false);
            }
        }
        grid.Reposition();
        scroll.ResetPosition();
    }
}
