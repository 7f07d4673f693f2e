/*
 * Shows the quest list with two tabs, daily and continuing, and marks a tab with a "new" badge
 * when any of its quests is unlocked. Each refresh reloads both quest lists from GameManager. It
 * then points currentDatas at the list for the chosen tab and rebuilds the rows in a coroutine.
 * The tab buttons, Start and RewardQuest all end in UpdateList, so badges and rows are always
 * recomputed together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestPopup : Popup
{
    public UILabel titleLabel;
    public UIGrid grid;
    public GameObject itemObj;
    public UISprite btnDailySprite;
    public UISprite btnContinueSprite;
    public GameObject dailyNewObj;
    public GameObject continueNewObj;
    public UILabel dailyLabel;
    public UILabel continueLabel;
    public GameObject btnContinueObj;
    public UIScrollView scroll;

    /// <summary>
    /// Pool of row components under the grid; rows are reused across refreshes and surplus rows are
    /// hidden rather than destroyed.
    /// </summary>
    List<QuestListItem> listItems = new List<QuestListItem>();
    bool isDaily = true;

    List<QuestData> dailyDatas = new List<QuestData>();
    List<QuestData> continueDatas = new List<QuestData>();
    /// <summary>
    /// Not a copy: UpdateList makes it the same list object as dailyDatas or continueDatas.
    /// </summary>
    List<QuestData> currentDatas = new List<QuestData>();

    public void OnDaily()
    {
        isDaily = true;
        UpdateList();
        // The selected tab gets "ranking_button01" and the other tab gets "ranking_button00";
        // OnContinue applies the mirror image.
        btnDailySprite.spriteName = "ranking_button01";
        btnContinueSprite.spriteName = "ranking_button00";
    }

    public void OnContinue()
    {
        isDaily = false;
        UpdateList();
        btnDailySprite.spriteName = "ranking_button00";
        btnContinueSprite.spriteName = "ranking_button01";
    }

    public override void Start()
    {
        base.Start();
        titleLabel.text = GameManager.Instance.GetText("quest");
        dailyLabel.text = GameManager.Instance.GetText("daily_quest");
        continueLabel.text = GameManager.Instance.GetText("continue_quest");
        // The continuing-quest tab button is only visible when GameManager reports continuing
        // quests are enabled.
        btnContinueObj.SetActive(GameManager.Instance.isContinueQuest);
        UpdateList();
    }

    /// <summary>
    /// Replaces both lists with fresh results from GetQuestList, where true asks for daily and
    /// false for continuing quests. Each badge turns on as soon as one quest in its list is
    /// STATE_UNLOCKED; the scan stops at the first match.
    /// </summary>
    void CheckNewObj()
    {
        dailyDatas.Clear();
        continueDatas.Clear();
        dailyDatas = GameManager.Instance.GetQuestList(true); 
        bool isDailyNew = false;
        for (int i = 0; i < dailyDatas.Count; i++)
        {
            if (dailyDatas[i].state == GPAchievementState.STATE_UNLOCKED)
            {
                isDailyNew = true;
                break;
            }
        }
        continueDatas = GameManager.Instance.GetQuestList(false); 
        bool isContinueNew = false;
        for (int i = 0; i < continueDatas.Count; i++)
        {
            if (continueDatas[i].state == GPAchievementState.STATE_UNLOCKED)
            {
                isContinueNew = true;
                break;
            }
        }
        dailyNewObj.SetActive(isDailyNew);
        continueNewObj.SetActive(isContinueNew);
    }

    /// <summary>
    /// Waits one fixed update before filling rows, and another before Reposition, so the grid lays
    /// out children that are already active. It then snaps the scroll view and its clip offset back
    /// to the top.
    /// </summary>
    IEnumerator InitList()
    {
        yield return new WaitForFixedUpdate();
        for (int i = 0; i < currentDatas.Count; i++)
        {
            // Only instantiates when the pool is shorter than the data. Example: 3 pooled rows and
            // 5 quests means indices 3 and 4 create rows.
            if (listItems.Count <= i)
            {
                GameObject go = Instantiate(itemObj) as GameObject;
                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                listItems.Add(go.GetComponent<QuestListItem>());
            }
            listItems[i].SetData(currentDatas[i]);
            listItems[i].gameObject.SetActive(true);
        }
        // With 5 pooled rows and 2 quests, rows 2 to 4 are deactivated.
        if (listItems.Count > currentDatas.Count)
        {
            for (int i = currentDatas.Count; i < listItems.Count; i++)
            {
                listItems[i].gameObject.SetActive(false);
            }
        }
        yield return new WaitForFixedUpdate();
        grid.Reposition();
        scroll.transform.localPosition = Vector3.zero;
        scroll.panel.clipOffset = Vector2.zero;
        scroll.ResetPosition();
    }

    public void UpdateList()
    {        
        CheckNewObj();

        // Must run after CheckNewObj, because that method swaps in new list objects.
        currentDatas = isDaily ? dailyDatas : continueDatas;
        
        StartCoroutine(InitList());
    }

    public void RewardQuest(string questId, RewardType rewardType, int rewardValue)
    {
        // Refreshes afterward so the claimed quest's state and the tab badges reflect the reward.
        GameManager.Instance.RewardQuest(questId, rewardType, rewardValue);
        UpdateList();
    }
}
