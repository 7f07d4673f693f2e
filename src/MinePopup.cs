/*
 * Runs the mine screen through panels on one popup: a default list of mines and available crew, an
 * info panel where crew are picked for a chosen mine, a view panel that counts down a running
 * trip, and a reward panel with a chest animation. Init picks the panel. If the player's saved
 * trip has not run its full time, Init goes straight to the view; otherwise it rebuilds the lists.
 * Crew picks pass through ClickAddCrew, which keeps selectCrew, numPass and the start button in
 * step, and StartMine hands the selection to GameManager. RewardMine clears the saved trip,
 * credits gems, plays the chest and saves.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class MinePopup : Popup
{
    public UILabel titleLabel;

    public UILabel descLabel1;
    public UILabel descLabel2;
    public UILabel descLabel3;

    public GameObject crewObj;
    public GameObject mineObj;
    public UIGrid crewGrid;
    public UIGrid mineGrid;

    public GameObject defaultWindow;

    public GameObject infoWindow;

    /// <summary>
    /// Pooled list rows: Init reuses existing entries by index and only instantiates when the pool
    /// is shorter than the data.
    /// </summary>
    List<MineListItem> mineListItems = new List<MineListItem>();
    List<MineCrewListItem> crewListItems = new List<MineCrewListItem>();

    /// <summary>
    /// Mine shown in the info or view panel; ClickAddCrew, SetInfoNumLabel and DetailView read it,
    /// so ReadyMine or ViewMine must have set it first.
    /// </summary>
    private MineData currentSelectMine = null;

    List<CrewAddListItem> crewAddItems = new List<CrewAddListItem>();

    /// <summary>
    /// Ids of crew picked in the info panel, capped at currentSelectMine.crew_num by ClickAddCrew
    /// and emptied by Init.
    /// </summary>
    List<int> selectCrew = new List<int>();

    /// <summary>
    /// True once selectCrew holds the mine's required crew count; written only by SetInfoNumLabel
    /// and read by CheckStartMineButton and StartMine.
    /// </summary>
    private bool numPass = false;
    private bool costPass = false;

    public UILabel infoTitleLabel;

    public UIGrid infoCrewGrid;

    public GameObject crewItemObj;

    public UILabel infoTimeLabel1;
    public UILabel infoTimeLabel2;

    public UILabel infoNumLabel1;
    public UILabel infoNumLabel2;

    public UILabel btnCloseLabel;
    public UILabel btnConfirmLabel;
    public UISprite btnConfirmSprite;
    public Color enableColor;
    public Color disableColor;

    public GameObject viewWindow;

    public UILabel viewTitleLabel;

    public UITexture mineTexture;
    public UILabel mineNameLabel;
    public UILabel detailLabel;
    public UILabel viewDescLabel;
    public UILabel mineRemainLabel;

    /// <summary>
    /// Seconds left on the running trip, set from the clock in ViewMine and then lowered by one on
    /// each TickRemain call rather than read from the clock again.
    /// </summary>
    private int currentRemainTime;

    void SetText()
    {
        this.titleLabel.text = GameManager.Instance.GetText("mine_title");

        this.descLabel1.text = GameManager.Instance.GetText("mine_desc_1");
        this.descLabel2.text = GameManager.Instance.GetText("mine_desc_2");
        this.descLabel3.text = GameManager.Instance.GetText("mine_desc_3");

        this.infoTimeLabel1.text = GameManager.Instance.GetText("mine_time");
        this.infoNumLabel1.text = GameManager.Instance.GetText("mine_need_crew_num");

        this.btnCloseLabel.text = GameManager.Instance.GetText("mine_giveup");
        this.btnConfirmLabel.text = GameManager.Instance.GetText("mine_start");

        this.detailLabel.text = GameManager.Instance.GetText("detail");

        // The reward confirm label is declared in the ChestReward region below.
        this.rewardBtnConfirmLabel.text = GameManager.Instance.GetText("confirm");
    }

    public override void Start()
    {
        base.Start();

        SetText();

        Init();
    }

    /// <summary>
    /// Clears the selection and returns to the default panel, then either jumps to the running
    /// trip's view or rebuilds the lists; GiveUp, a started mine and the end of the countdown all
    /// come back through here.
    /// </summary>
    void Init()
    {
        this.currentSelectMine = null;

        this.selectCrew.Clear();

        this.defaultWindow.SetActive(true);

        this.infoWindow.SetActive(false);
        this.viewWindow.SetActive(false);
        this.rewardWindow.SetActive(false);

        if (GameManager.Instance.PlayerData.currentMine != null)
        {
            // Elapsed seconds since the trip began, e.g. now 1000, start 400 gives 600.
            int elapsedTime = (int)(GameManager.Instance.GetCurrentTime() - GameManager.Instance.PlayerData.currentMine.startTime);

            // Mine ids start at 1, so id 1 maps to mineModel[0].
            MineData current = GameManager.Instance.mineModel[GameManager.Instance.PlayerData.currentMine.id - 1];
            // Only an unfinished trip opens the view, e.g. time 3600 with 600 elapsed; the early
            // return skips the list rebuild, and once elapsed reaches time the saved trip is still
            // set but the lists show instead.
            if (current.time > elapsedTime)
            {
                ViewMine(current);
                return;
            }
        }

        //mines
        for (int i = 0; i < GameManager.Instance.mineModel.Count; i++)
        {
            // Reuse the row at index i when it exists, otherwise instantiate one under the grid.
            if (this.mineListItems.Count > i)
            {
                this.mineListItems[i].SetData(GameManager.Instance.mineModel[i]);
            }
            else
            {
                GameObject obj = GameObject.Instantiate(this.mineObj) as GameObject;

                // parenting
                obj.transform.parent = this.mineGrid.transform;
                // Reparenting keeps the world transform, so scale and position are reset to fit
                // the grid.
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                MineListItem item = obj.GetComponent<MineListItem>();

                this.mineListItems.Add(item);

                item.SetData(GameManager.Instance.mineModel[i]);
            }
        }
        // Lay the grid out once after all rows are set.
        this.mineGrid.Reposition();

        //crews
        List<CrewData> availables = GameManager.Instance.GetAvailableCrewList();
        // Same pooling as the mine rows, but reused crew rows are also reactivated because the
        // available crew list can shrink between calls.
        for (int i = 0; i < availables.Count; i++)
        {
            if (this.crewListItems.Count > i)
            {
                this.crewListItems[i].SetData(availables[i]);
                this.crewListItems[i].gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = GameObject.Instantiate(this.crewObj) as GameObject;

                // parenting
                obj.transform.parent = this.crewGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                MineCrewListItem item = obj.GetComponent<MineCrewListItem>();
                item.SetData(availables[i]);
                this.crewListItems.Add(item);
            }
        }
        // Hide pooled crew rows past the current list, e.g. with 5 rows and 3 available crew rows
        // 3 and 4 are hidden.
        if (this.crewListItems.Count > availables.Count)
        {
            for (int i = availables.Count; i<crewListItems.Count; i++)
            {
                this.crewListItems[i].gameObject.SetActive(false);
            }
        }

        this.crewGrid.Reposition();
    }

    /// <summary>
    /// Opens the info panel for a mine and fills one pooled row per available crew, passing this
    /// popup so each row can call ClickAddCrew.
    /// </summary>
    public void ReadyMine(MineData mine)
    {
        this.defaultWindow.SetActive(false);
        this.infoWindow.SetActive(true);

        this.currentSelectMine = mine;

        this.infoTitleLabel.text = GameManager.Instance.GetText(mine.name) + GameManager.Instance.GetText("mine");

        List<CrewData> availables = GameManager.Instance.GetAvailableCrewList();
        for (int i = 0; i<availables.Count; i++)
        {
            if (this.crewAddItems.Count > i)
            {
                this.crewAddItems[i].SetData(availables[i], this);
                this.crewAddItems[i].gameObject.SetActive(true);
            }
            else
            {
                GameObject obj = GameObject.Instantiate(this.crewItemObj) as GameObject;

                // parenting
                obj.transform.parent = this.infoCrewGrid.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;

                CrewAddListItem item = obj.GetComponent<CrewAddListItem>();
                item.SetData(availables[i], this);
                this.crewAddItems.Add(item);
            }
        }

        if (availables.Count < this.crewAddItems.Count)
        {
            for (int i = availables.Count; i< this.crewAddItems.Count; i++)
            {
                this.crewAddItems[i].gameObject.SetActive(false);
            }
        }

        this.infoTimeLabel2.text = GameManager.Instance.GetMinString(mine.time);

        // Label first, then button: SetInfoNumLabel sets numPass, which CheckStartMineButton
        // reads.
        this.SetInfoNumLabel();

        CheckStartMineButton();
    }

    /// <summary>
    /// Writes picked and needed counts and sets numPass; below the requirement the picked count
    /// sits inside an NGUI colour tag, so 1 of 3 shows the 1 in red.
    /// </summary>
    private void SetInfoNumLabel()
    {
        if (this.selectCrew.Count < this.currentSelectMine.crew_num)
        {
            numPass = false;
            this.infoNumLabel2.text = "[ff0000]" + string.Format(GameManager.Instance.GetText("num_people"), this.selectCrew.Count) + "[-] / " + string.Format(GameManager.Instance.GetText("num_people"), this.currentSelectMine.crew_num);
        }
        else
        {
            numPass = true;
            this.infoNumLabel2.text = string.Format(GameManager.Instance.GetText("num_people"), this.selectCrew.Count) + " / " + string.Format(GameManager.Instance.GetText("num_people"), this.currentSelectMine.crew_num);
        }
    }

    /// <summary>
    /// Toggles a crew id: a picked id is removed, a new one is added unless crew_num is already
    /// reached, and then it returns false with nothing changed; with crew_num 3 and 3 picked a
    /// fourth id is refused but removing one still works.
    /// </summary>
    public bool ClickAddCrew(int id)
    {
        if (this.selectCrew.Contains(id))
        {
            this.selectCrew.Remove(id);
        }
        else
        {
            if (this.selectCrew.Count >= this.currentSelectMine.crew_num)
            {
                return false;
            }
            this.selectCrew.Add(id);
        }

        this.SetInfoNumLabel();

        CheckStartMineButton();

        return true;
    }

    /// <summary>
    /// Changes only the button look; StartMine checks numPass itself, so a click on the dim button
    /// is ignored.
    /// </summary>
    void CheckStartMineButton()
    {
        if (numPass)
        {
            this.btnConfirmSprite.spriteName = "popup button_03";
            this.btnConfirmLabel.effectColor = this.enableColor;
        }
        else
        {
            this.btnConfirmSprite.spriteName = "popup button_01";
            this.btnConfirmLabel.effectColor = this.disableColor;
        }
    }

    public void GiveUp()
    {
        this.Init();
    }

    /// <summary>
    /// Does nothing without enough crew; a true result from GameManager.StartMine resets the popup
    /// through Init, and a false one leaves the info panel and selection as they are.
    /// </summary>
    public void StartMine()
    {
        if (!numPass)
        {
            return;
        }

        if (GameManager.Instance.StartMine(this.currentSelectMine, this.selectCrew))
        {
            this.Init();
        }
    }

    /// <summary>
    /// Shows a mine's view panel and, when a trip is saved, starts the countdown from its remaining
    /// seconds.
    /// </summary>
    public void ViewMine(MineData mine)
    {
        this.viewWindow.SetActive(true);
        this.defaultWindow.SetActive(false);

        string mineName = GameManager.Instance.GetText(mine.name);

        this.currentSelectMine = mine;

        this.viewTitleLabel.text = mineName + " " + GameManager.Instance.GetText("mine");
        this.mineNameLabel.text = mineName;
        this.mineTexture.mainTexture = Resources.Load("Graphic/mine/" + mine.icon) as Texture2D;
        this.viewDescLabel.text = "[" + mineName + "] " + GameManager.Instance.GetText("mine_digging");

        MineUserInfo info = GameManager.Instance.PlayerData.currentMine;

        // Remaining seconds, e.g. time 3600, start 400 and now 1000 give 3600 - 600 = 3000.
        if (info != null)
        {
            //남은시간
            this.currentRemainTime = mine.time - (int)(GameManager.Instance.GetCurrentTime() - info.startTime);

            // Cancel any pending tick first so a second ViewMine call does not start a second
            // once-a-second chain.
            this.CancelInvoke("TickRemain");
            this.TickRemain();
        }
    }

    /// <summary>
    /// Self-rescheduling countdown: shows the time, subtracts one and calls itself after a second.
    /// It stops when the view panel is hidden and hands over to Init once the count goes below
    /// zero; from 2 it shows 2, 1 and 0, and the next call finds -1.
    /// </summary>
    void TickRemain()
    {
        if (!this.viewWindow.activeSelf)
        {
            return;
        }

        if (this.currentRemainTime < 0)
        {
            this.Init();
            return;
        }

        this.mineRemainLabel.text = "-" + GameManager.Instance.GetHourSecString(this.currentRemainTime);

        this.currentRemainTime -= 1;

        this.Invoke("TickRemain", 1);
    }

    /// <summary>
    /// Needs a mine selected by ReadyMine or ViewMine, since it reads currentSelectMine.
    /// </summary>
    public void DetailView()
    {
        Application.OpenURL(this.currentSelectMine.url);
    }

    /// <summary>
    /// Gems equal crew number times whole hours, with integer division dropping part hours:
    /// crew_num 3 and time 7200 give 6, time 5400 gives 3, and any time under 3600 gives 0.
    /// </summary>
    public void RewardMine(MineData mine)
    {
        RewardData data = new RewardData();
        data.type = RewardType.GEM;
        data.amount = (ulong)(mine.crew_num * (mine.time / 3600));

        // The saved trip is cleared before the save below, so the stored data no longer holds it.
        GameManager.Instance.PlayerData.currentMine = null;
        GameManager.Instance.ChargeRewardData(data);

        this.ShowRewardData(data);

        GameManager.Instance.SavePlayerData();
    }


    
    #region ChestReward
    public Vector3 rewardItemsInitStartPos;
    public Vector3 rewardItemsTargetStartPos;
    public int rewardItemsGapWidth;
    public int rewardItemsGapHeight;
    public int rowNum;

    private List<RewardData> currentRewards = new List<RewardData>();

    public GameObject rewardWindow;

    public ChestRewardItem rewardItem;

    public UISprite halo1;
    public UISprite halo2;
    public UISprite bronzeChestSprite;
    public UISprite bronzeChestLightSprite;

    public UILabel rewardBtnConfirmLabel;

    /// <summary>
    /// Fills the single reward item, then shows the panel and starts the chest animation; the item
    /// stays hidden until the animation reaches ShowRewardItems.
    /// </summary>
    private void ShowRewardData(RewardData data)
    {
        this.rewardItem.SetData(data);

        ShowRewardWindow();
        ShowRewardAnimation();
    }

    /// <summary>
    /// Hides the halos and the item so they can appear later in the sequence.
    /// </summary>
    private void ShowRewardWindow()
    {
        this.halo1.gameObject.SetActive(false);
        this.halo2.gameObject.SetActive(false);
        this.rewardItem.gameObject.SetActive(false);
        this.defaultWindow.SetActive(false);
        this.rewardWindow.SetActive(true);
    }

    public void ShowRewardAnimation()
    {
        this.bronzeChestSprite.gameObject.SetActive(true);
        this.bronzeChestLightSprite.gameObject.SetActive(true);

        this.bronzeChestSprite.alpha = 0f;
        // Fade the chest in over one second; halos and item follow only when this tween completes.
        DOTween.To(() => this.bronzeChestSprite.alpha, x => this.bronzeChestSprite.alpha = x, 1f, 1f)
            .OnComplete(() =>
            {
                ShowRewardItems();
            });
    }

    /// <summary>
    /// Turns a transform once around z in duration seconds at linear speed and restarts from zero
    /// on completion, so halos spin until the reward window is hidden; the check runs at the start
    /// of each lap, so the current lap still finishes.
    /// </summary>
    void SpinTransform(Transform tr, float duration)
    {
        if (!rewardWindow.activeSelf) return;
        tr.localEulerAngles = Vector3.zero;
        DOTween.To(() => tr.localEulerAngles, x => tr.localEulerAngles = x, new Vector3(0, 0, -360), duration)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                SpinTransform(tr, duration);
            });
    }

    void ShowRewardItems()
    {
        this.halo1.gameObject.SetActive(true);
        this.halo2.gameObject.SetActive(true);

        // Laps of 12 and 8 seconds make the two halos turn at different speeds.
        SpinTransform(this.halo1.transform, 12);
        SpinTransform(this.halo2.transform, 8);

        halo1.alpha = 0;
        halo2.alpha = 0;

        // Halo 1 fades to 0.6 and halo 2 to full opacity over one second.
        DOTween.To(() => this.halo1.alpha, x => this.halo1.alpha = x, .6f, 1f);
        DOTween.To(() => this.halo2.alpha, x => this.halo2.alpha = x, 1f, 1f);

        this.rewardItem.Show(this.rewardItemsInitStartPos, Vector3.zero, 0);

        GameManager.Instance.PlayEffect("Present_Tada");
    }
    #endregion

}
