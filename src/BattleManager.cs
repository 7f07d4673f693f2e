/*
 * Runs the battle screen: stage progress, monster HP and damage, the five crew slots, fever and
 * auto-attack modes, boss timers, the over-limit challenge mode and pooled visual effects. Start
 * calls Init, which picks a stage from saved progress, builds the player and crew, and reaches
 * SetStage through BattleInit; SetStage then loads the stage's monster in SetStageMonster. Hits
 * enter through the AttackMonster overloads, which work out crit and fever damage and hand it to
 * DamageMonster; a kill moves currentStageIndex on and calls SetStage again. FixedUpdate runs the
 * boss countdown and the fever drain. Several timed loops are driven by Invoke with method names
 * as strings, so renaming those methods silently stops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
public class BattleManager : MonoBehaviour {

    private enum MouseMove
    {
        NONE,
        RIGHT,
        LEFT,
        UP,
        DOWN
    }

    private enum StageType
    {
        NONE,
        NPC,
        MONSTER,
        BOSS,
        PORTAL
    }

    /// <summary>
    /// Stage indexes that divide evenly by this are boss stages, and most stage arithmetic below
    /// treats stages as blocks of this size, e.g. stages 11 to 20 with boss 20.
    /// </summary>
    public const int bossStage = 10;

    /// <summary>
    /// Outside fever, player tap damage scales linearly from feverMinAtk at an empty fever gauge to
    /// feverMaxAtk at a full one; during fever it is always feverMaxAtk.
    /// </summary>
    private const float feverMinAtk = 0.5f;
    private const float feverMaxAtk = 1f;

    /// <summary>
    /// Backing field for Instance; Awake assigns it and OnDestroy clears it.
    /// </summary>
    private static BattleManager _instance;

    /// <summary>
    /// Exclusive upper bound for Random.Range(int, int) in RandomSpeech, so speech keys 1 through
    /// 140 can be picked.
    /// </summary>
    private const int speechMax = 141;
    private const string speechKey = "character_random_speech_";

    public static float crewSkillDelay = 1f;

    public UICamera uiCam;
    public UICamera stageCam;

    public PlayerCharacter playerCharacter;
    public MonsterCharacter currentMonster;
    /// <summary>
    /// Monster HP is tracked here rather than on the MonsterCharacter; SetStageMonster and
    /// SetStageOverLimit load both values from MonsterInfo.totalHp, and DamageMonster counts the
    /// current value down.
    /// </summary>
    ulong currentMonsterHp;
    ulong currentMonsterTotalHp;
    /// <summary>
    /// One entry per crew slot, indexed the same way as the string keys "0".."4" of
    /// PlayerData.crewSlot; null means the slot is empty. crewBuffEffects and crewDamageLabelPos
    /// are indexed by the same slot number, so they need at least this many entries.
    /// </summary>
    [SerializeField]
    CrewCharacter[] crew = new CrewCharacter[5];

    public float shakeDuration = 1f;
    public float shakeStrenth = 1f; // how much will the camera shake.
    public int shakeVibe = 10;    // how many times will the camera shake.

    public UILabel btnWaitCoinLabel;
    public UILabel btnQuestLabel;
    public UILabel btnChestLabel;
    public UILabel btnRankingLabel;
    public UILabel btnChargeGemLabel;

    /// <summary>
    /// Kept so ShakeStage can end a running shake before starting a new one.
    /// </summary>
    Tweener shakeTweener;

    bool isPause = false;

    /// <summary>
    /// Stays false until Init has finished; UpdateStat and PlayerAttack do nothing while it is
    /// false.
    /// </summary>
    bool isStartGame;

    public GameObject newObjQuest;
    public GameObject newObjAuto;
    public GameObject newObjChest;

    public BattleStageManager stageManager;

    public SkillButton[] skillButtons;

    /// <summary>
    /// Recomputed by SetStage from the stage index; it enables the countdown in FixedUpdate and
    /// holds back the fairy and the rate popup.
    /// </summary>
    bool isBossStage;

    public UISprite recallBlingSprite;

    public LevelupEffect playerLevelEffect;
    public LevelupEffect[] crewLevelEffect;

    StageData currentStageData;


    /// <summary>
    /// Lazy lookup: if the static field is empty, the scene is searched once with FindObjectOfType
    /// and the result is cached.
    /// </summary>
    public static BattleManager Instance
    {
        get
        {
            if (_instance == null)
            {
                //find the object
                _instance = FindObjectOfType(typeof(BattleManager)) as BattleManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Clearing the static field lets a later instance be found again instead of returning this
    /// destroyed one.
    /// </summary>
    private void OnDestroy()
    {
        _instance = null;
    }

    void Awake()
    {
        btnCrossObj.SetActive(true);
        SA_Singleton<CrossShockManager>.Instance.GameStart();
        SA_Singleton<CrossShockManager>.Instance.CheckReward();

        // Converts screen-pixel offsets into UI units against an 1136-pixel-tall reference; a
        // 568-pixel-high screen gives a factor of 2.0, a 1280-pixel one about 0.8875.
        screenRate = 1136f / Screen.height;

        _instance = this;
        // PageActive(false) is called on UIManager as soon as the battle object wakes.
        UIManager.Instance.PageActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // The label's starting position is recorded before Init so that GetCoinEffect can put it
        // back after each animation moves it.
        defaultGetCoinPosition = getCoinLabel.transform.localPosition;
        Init();
    }

    /// <summary>
    /// Rewrites every localized label from GameManager.GetText and reapplies the boss-entry look,
    /// so it can be called again whenever the text source changes.
    /// </summary>
    public void UpdateText()
    {
        SetBossEnter(isBossEnter);
        if (currentMonsterInfo != null)
        {
            monsterNameLabel.text = GameManager.Instance.GetText(currentMonsterInfo.name);
        }
        bossBattleLabel.text = GameManager.Instance.GetText("boss_battle");
        bossGiveupLabel.text = GameManager.Instance.GetText("boss_giveup");
        recallLabel.text = GameManager.Instance.GetText("recall");

        btnWaitCoinLabel.text = GameManager.Instance.GetText("coin");
        btnQuestLabel.text = GameManager.Instance.GetText("quest");
        btnChestLabel.text = GameManager.Instance.GetText("chest_name");
        btnRankingLabel.text = GameManager.Instance.GetText("ranking");
        btnChargeGemLabel.text = GameManager.Instance.GetText("cross_shock_title");

        if (GameManager.Instance.currentLocale == Locale.KOR)
        {
            // The pending speech is cancelled first so that repeated calls do not stack several
            // RandomSpeech chains.
            CancelInvoke("RandomSpeech");
            Invoke("RandomSpeech", UnityEngine.Random.Range(5f, 20f));
        }
    }
    public void ShakeStage()
    {
        // Kill(true) completes the old shake at once before the new one starts.
        if (shakeTweener != null)
            shakeTweener.Kill(true);

        // Randomness is 0; when the shake ends the camera is snapped back to local zero, so its
        // rest position is assumed to be the origin.
        shakeTweener = stageCam.transform.DOShakePosition(shakeDuration, shakeStrenth, shakeVibe, 0f)
            .OnComplete(delegate ()
            {
                stageCam.transform.localPosition = Vector3.zero;
            });
    }

    public void GoMain()
    {

    }

    /// <summary>
    /// Always pauses, whatever the current state.
    /// </summary>
    public void OnPause()
    {
        Pause(true);
    }
    /// <summary>
    /// Toggles pause on and off.
    /// </summary>
    public void Pause()
    {
        isPause = !isPause;
        Pause(isPause);
    }
    /// <summary>
    /// Pausing opens the option popup and freezes scaled time. Resuming sets timeScale to 1 even if
    /// it was 0.5 for a boss-clear slow motion before the pause.
    /// </summary>
    public void Pause(bool pause)
    {
        isPause = pause;
        if(isPause)
        {
            UIManager.Instance.OpenPopup("option");
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    /// <summary>
    /// Every assignment also pushes the value and the saved cleared stage to the progress bar,
    /// including the temporary values set during the stage rollbacks below.
    /// </summary>
    public int currentStageIndex
    {
        get
        {
            return _currentStageIndex;
        }
        set
        {
            _currentStageIndex = value;
            stageProgress.SetStage(value, GameManager.Instance.PlayerData.cleardStage);
        }
    }

    public Transform stageTransform;
    int _currentStageIndex;

    public ProgressObject stageProgress;

    /// <summary>
    /// When false, a normal kill that lands on a boss stage sends the player back nine stages
    /// instead of starting the boss (see DamageMonster). The value is mirrored into PlayerData.
    /// </summary>
    bool isBossEnter;
    public UISprite progressObjFrameSprite;
    public UILabel bossEnterLabel;
    public Color bossEnterOnColor;
    public Color bossEnterOffColor;

    public void OnBossEnterOnOff()
    {
        isBossEnter = !isBossEnter;
        GameManager.Instance.PlayerData.isBossEnter = isBossEnter;
        SetBossEnter(isBossEnter);
    }
    /// <summary>
    /// Only changes visuals: label text, gradient, color and frame sprite.
    /// </summary>
    void SetBossEnter(bool isOn)
    {
        if (isOn)
        {
            bossEnterLabel.text = GameManager.Instance.GetText("boss_enter_on");
            bossEnterLabel.applyGradient = true;
            bossEnterLabel.color = bossEnterOnColor;
            progressObjFrameSprite.spriteName = "bossentry_02";
        }
        else
        {
            bossEnterLabel.text = GameManager.Instance.GetText("boss_enter_off");
            bossEnterLabel.applyGradient = false;
            bossEnterLabel.color = bossEnterOffColor;
            progressObjFrameSprite.spriteName = "bossentry_01";
        }
    }

    public void InitPlayerCharacter()
    {
        playerCharacter.characterPartsManager.SetPlayerCharacter();
        SetPlayerStat();
        SetPlayerSkill();
    }
    public void LoadMonsterObj()
    {
        // Finds the first stage of the current ten-stage block, with a boss stage counted in the
        // block it closes: 10 gives 1, 20 gives 11, 23 gives 21.
        int calcStage = currentStageIndex % bossStage == 0 ? (currentStageIndex / bossStage - 1) * bossStage + 1 : currentStageIndex / bossStage * bossStage + 1;
        stageManager.LoadMonsterObj(calcStage);
    }

    /// <summary>
    /// Restarts the run at stage 1 and rebuilds the player, monster objects, stage, crew and auto
    /// state, then shows the reward popup for the stage passed in.
    /// </summary>
    public void Recall(int stage)
    {
        // OnAuto toggles, so it is only called while auto is on; InitAuto below forces the flag
        // off either way.
        if (isAutoAttack)
        {
            OnAuto();
        }
        currentStageIndex = 1;
        InitPlayerCharacter();
        LoadMonsterObj();
        SetStage();

        currentFever = 0;

        playerCharacter.Reset();
        UpdateStat();
        LoadPlayerCrew();

        InitAuto();
        // Any unclaimed offline coin reward is dropped along with its button.
        waitRewardCoin = 0;
        btnRewardWaitCoinObj.SetActive(false);

        RecallRewardPopup p = (RecallRewardPopup)UIManager.Instance.OpenPopup("recall_reward");
        p.SetData(stage);
    }

    /// <summary>
    /// Updates the three "new" markers and reschedules itself every second with no stop condition.
    /// </summary>
    private void TickCheckNewObj()
    {
        newObjQuest.SetActive(GameManager.Instance.IsNewQuest());
        newObjAuto.SetActive(GameManager.Instance.IsNewAutoAd());
        newObjChest.SetActive(GameManager.Instance.IsNewChest());
        Invoke("TickCheckNewObj", 1f);
    }
    /// <summary>
    /// Returns before touching any UI when no player data is loaded yet.
    /// </summary>
    public void Init()
    {
        if (GameManager.Instance.PlayerData == null)
        {
            return;
        }
        UpdateText();
        GameManager.Instance.UpdateCurrentTimeBuff();
        if (waitRewardCoin == 0)
        {
            UpdateWaitCoin();
        }
        // Picks the stage after the last cleared one. A saved boss failure, or landing on a boss
        // stage, rewinds to the start of the cleared stage's block: cleared 19 gives 20, which is
        // a boss stage, so it becomes 19 / 10 * 10 + 1 = 11.
        currentStageIndex = GameManager.Instance.PlayerData.cleardStage + 1;
        if(GameManager.Instance.PlayerData.failBoss || currentStageIndex % bossStage == 0)
        {
            currentStageIndex = (GameManager.Instance.PlayerData.cleardStage / bossStage) * bossStage + 1;
        }
        // If the stage table has no entry for that index, the game steps back one block of ten.
        if (!GameManager.Instance.stageModel.ContainsKey(currentStageIndex))
        {
            currentStageIndex = currentStageIndex - bossStage;
        }
        // The player and the block's monster objects are set up before BattleInit, whose SetStage
        // asks stageManager for this stage's monster.
        InitPlayerCharacter();
        LoadMonsterObj();
        

        bossBattleLabel.text = GameManager.Instance.GetText("boss_battle");
        bossGiveupLabel.text = GameManager.Instance.GetText("boss_giveup");
        recallLabel.text = GameManager.Instance.GetText("recall");

        BattleInit();
        LoadPlayerCrew();

        InitAuto();
        TutorialManager tutorial = FindObjectOfType<TutorialManager>();
        // Without a finished tutorial the scene makes sure a TutorialManager exists, loading its
        // prefab if needed, and hides the monster until ShowTutorialMonster is called.
        if (!GameManager.Instance.PlayerData.tutorial)
        {
            
            fairyObj.SetTutorial();
            if (tutorial == null)
            {
                GameObject tutorObj = Instantiate(Resources.Load("Prefabs/TutorialManager")) as GameObject;
                tutorial = tutorObj.GetComponent<TutorialManager>();
            }
            currentMonster.gameObject.SetActive(false);
        }
        else
        {
            // Once the tutorial is done, any TutorialManager still left in the scene is reset and
            // destroyed, and the fairy and rate-popup timers start.
            if(tutorial != null)
            {
                fairyObj.ResetTutorial();
                tutorial.ResetTutorial();
                Destroy(tutorial.gameObject);
                Destroy(tutorial);
            }
            StartWaitFairy();
            ShowRatePopup();
        }

        

        // This is set only now, so on the first Init the UpdateStat calls made inside BattleInit
        // and SetStageMonster return early; player and crew stats come from InitPlayerCharacter
        // and LoadPlayerCrew instead.
        isStartGame = true;
        CheckVeniceBtnObj();
        TickCheckNewObj();

        isBossEnter = GameManager.Instance.PlayerData.isBossEnter;
        SetBossEnter(isBossEnter);
    }

    /// <summary>
    /// Shows at most one random special-package popup per day; PlayerPrefs "PopupCheckDay" is only
    /// read here and is compared with GameManager.GetToday.
    /// </summary>
    public void OpenSpecialPopup()
    {
        if (PlayerPrefs.HasKey("PopupCheckDay") && PlayerPrefs.GetString("PopupCheckDay") == GameManager.Instance.GetToday())
        {
            return;
        }
        ShopItemData data = GameManager.Instance.GetRandomSpecialShopItem();
        if (data != null)
        {
            SpecialPackagePopup p = (SpecialPackagePopup)UIManager.Instance.OpenPopup("special_package");
            p.SetData(data);
        }
    }
    public void ShowTutorialMonster() 
    {
        currentMonster.gameObject.SetActive(true);
    }

    public void CheckNewQuest()
    {
        newObjQuest.SetActive(GameManager.Instance.IsNewQuest());
    }
    /// <summary>
    /// GameStart is delayed two seconds, so the loading screen it closes stays up until then.
    /// </summary>
    void BattleInit()
    {
        SetStage();
        Invoke("GameStart", 2f);
        currentFever = 0;
        playerCharacter.Reset();
        UpdateStat();

        CheckNewQuest();
    }

    void SetTutorial()
    {
        
    }

    public void UpdateCrew()
    {
        LoadPlayerCrew();
    }
    /// <summary>
    /// Brings the crew array in line with PlayerData.crewSlot. A slot with no key is destroyed, a
    /// slot holding the same crew id is kept untouched, and a slot with a different id is destroyed
    /// and reloaded. An id of 0 or less leaves the slot empty.
    /// </summary>
    void LoadPlayerCrew()
    {
        for(int i=0; i< crew.Length; i++)
        {
            if (!GameManager.Instance.PlayerData.crewSlot.ContainsKey(i.ToString()))
            {
                if (crew[i] != null)
                {
                    
                    stageManager.DestroyCrew(crew[i]);
                    crew[i] = null;
                }
                continue;
            }
            if (crew[i] != null)
            {
                if (GameManager.Instance.PlayerData.crewSlot[i.ToString()] == crew[i].crewId)
                {
                    continue;
                }
                else
                {
                    stageManager.DestroyCrew(crew[i]);
                    crew[i] = null;
                }
            }
            int crewId = GameManager.Instance.PlayerData.crewSlot[i.ToString()];
            // Newly loaded crew get their stats, start attacking and learn their slot number,
            // which AttackMonsterCrew uses to place damage labels.
            if (crewId > 0)
            {
                CrewCharacter cr = stageManager.LoadCrew(i, GameManager.Instance.GetCrewData(crewId));
                cr.SetStat(GameManager.Instance.GetCrewStatData(crewId));
                crew[i] = cr;
                crew[i].StartAttack();
                crew[i].thisSlot = i;
            }
           
        }
        SetCrewBuff();
    }

    /// <summary>
    /// Type advantage cycle: against a MAGIC monster RANGE crew are buffed, against RANGE it is
    /// MELEE, and against MELEE it is MAGIC. Every slot that is empty or of another type has its
    /// buff effect finished. With no monster info, as on the over-limit intro, the effects are left
    /// as they were.
    /// </summary>
    void SetCrewBuff()
    {
        if (currentMonsterInfo == null)
        {
            return;
        }
        // MAGIC is only the fallback for a monster type outside the three listed cases.
        CrewType buff = CrewType.MAGIC;
        switch (currentMonsterInfo.type)
        {
            case CrewType.MAGIC:
                buff = CrewType.RANGE;
                break;
            case CrewType.RANGE:
                buff = CrewType.MELEE;
                break;
            case CrewType.MELEE:
                buff = CrewType.MAGIC;
                break;
        }
        for(int i=0; i<crew.Length; i++)
        {
            if (crew[i] != null)
            {
                if (crew[i].crewType == buff)
                {
                    crewBuffEffects[i].SetBuff(buff);
                }
                else
                {
                    crewBuffEffects[i].FinishBuff();
                }
            }
            else
            {
                crewBuffEffects[i].FinishBuff();
            }
        }
    }
    /// <summary>
    /// Updates the first slot whose crewId matches and then stops.
    /// </summary>
    public void SetCrewStat(int id, LevelStatData stat)
    {
        for(int i=0; i<crew.Length; i++)
        {
            if (crew[i] == null)
            {
                continue;
            }
            if (crew[i].crewId == id)
            {
                crew[i].SetStat(stat);
                break;
            }
        }
    }

    /// <summary>
    /// Refreshes all crew and player stats and then the type buff; does nothing before Init
    /// finishes.
    /// </summary>
    public void UpdateStat()
    {
        if (!isStartGame)
        {
            return;
        }
        for (int i = 0; i < crew.Length; i++)
        {
            if (crew[i] == null)
            {
                continue;
            }
            crew[i].SetStat(GameManager.Instance.GetCrewStatData(crew[i].crewId));
        }
        SetPlayerStat();
        SetCrewBuff();
    }

    /// <summary>
    /// Also shows or hides both time-buff widgets depending on whether GameManager has a current
    /// time buff.
    /// </summary>
    public void SetPlayerStat()
    {
        playerCharacter.SetStat(GameManager.Instance.GetPlayerStatData());
        if (GameManager.Instance.currentTimeBuff != null)
        {
            timeBuffObj.SetTime();
            timeBuffObj2.SetActive(true);
        }
        else
        {
            timeBuffObj.FinishBuff();
            timeBuffObj2.SetActive(false);
        }
        
    }
    /// <summary>
    /// Button i gets skill number i + 1 and stat[i], so the stat array needs at least as many
    /// entries as there are buttons.
    /// </summary>
    public void SetPlayerSkill()
    {
        SkillLevelStatData[] stat = GameManager.Instance.GetPlayerSkillStatData();
        for (int i = 0; i < skillButtons.Length; i++)
        {
            skillButtons[i].SetData(i + 1, stat[i]);
        }
        playerCharacter.SetSkillStat(stat);
    }

    /// <summary>
    /// Same mapping as SetPlayerSkill but calls UpdateData on the buttons instead of SetData.
    /// </summary>
    public void UpdatePlayerSkill()
    {
        SkillLevelStatData[] stat = GameManager.Instance.GetPlayerSkillStatData();
        for (int i = 0; i < skillButtons.Length; i++)
        {
            skillButtons[i].UpdateData(i + 1, stat[i]);
        }
        playerCharacter.SetSkillStat(stat);
    }
    /// <summary>
    /// Fills the monster panel, takes the stage's monster from stageManager, restarts every crew
    /// attack on it and loads its HP. UpdateStat runs last so the type buff follows the new
    /// monster.
    /// </summary>
    void SetStageMonster()
    {
        MonsterInfo monsterInfo = GameManager.Instance.GetMonsterInfo(currentStageIndex);
        SetMonsterInfo(monsterInfo);
        MonsterCharacter monster = stageManager.SetMonster(currentStageIndex);
        monster.Reset();
        monster.Wait();
        currentMonster = monster;
        for (int i = 0; i < crew.Length; i++)
        {
            if (crew[i] != null)
            {
                crew[i].StartAttack();
            }
        }
        currentMonsterHp = monsterInfo.totalHp;
        currentMonsterTotalHp = monsterInfo.totalHp;



        UpdateStat();
    }

    void RecallTween()
    {
        // Resetting alpha on entry leaves the sprite fully visible when the loop stops; each
        // active cycle fades it to 0 and back over 0.5 seconds each way.
        recallBlingSprite.alpha = 1f;
        // The recall button only blinks once the player is past stage 100. The loop re-triggers
        // itself until the stage drops to 100 or below, then clears the flag so SetStage can
        // start it again.
        if (currentStageIndex <= 100)
        {
            recallTween = false;
            return;
        }
        DOTween.To(() => recallBlingSprite.alpha, x => recallBlingSprite.alpha = x, 0f, 0.5f)
            .OnComplete(()=> 
            {
                DOTween.To(() => recallBlingSprite.alpha, x => recallBlingSprite.alpha = x, 1f, 0.5f)
                    .OnComplete(() =>
                    {
                        RecallTween();
                    });
            });
    }

    /// <summary>
    /// Starts a 600-second wait only while GameManager.CheckRate reports the rate prompt as due.
    /// </summary>
    public void ShowRatePopup()
    {
        if (GameManager.Instance.CheckRate())
        {
            Invoke("DoShowRatePopup", 600f);
        }
    }
    /// <summary>
    /// If a popup is open, a boss fight is running or over-limit mode is active, the prompt is
    /// postponed by another full wait through ShowRatePopup, which checks CheckRate again.
    /// </summary>
    void DoShowRatePopup()
    {
        CancelInvoke("DoShowRatePopup");
        if(UIManager.Instance.GetCurrentPopup() != null || isBossStage || isOverLimit)
        {
            ShowRatePopup();
        }
        else
        {
            UIManager.Instance.OpenPopup("rate");
        }
    }

    bool recallTween = false;
    /// <summary>
    /// Builds the stage at currentStageIndex: starts the recall blink, may open the share popup,
    /// clears the time-over flag, sets up boss or normal UI, swaps the background if needed and
    /// finally loads the monster.
    /// </summary>
    void SetStage()
    {
        // The recallTween flag keeps the blink loop from being started again while it runs.
        if (currentStageIndex > 100 && !recallTween)
        {
            recallTween = true;
            RecallTween();
        }
        if (GameManager.Instance.CheckStageShare(currentStageIndex))
        {
            UIManager.Instance.OpenPopup("share");
        }
        isTimeOver = false;
        currentStageData = GameManager.Instance.stageModel[currentStageIndex];
        isBossStage = currentStageIndex % bossStage == 0;
        if (isBossStage)
        {
            
            ShowWarning();
            
            // Boss stages take their time limit from the stage data; the same value is the
            // denominator of the countdown gauge in FixedUpdate.
            currentBossClearRemainTime = currentStageData.time;
            bossClearTotalTime = currentStageData.time;
            bossRemainGaugeSprite.fillAmount = 1f;
            isRemainTimeWarning = false;
            
            bossGiveupBtnObj.SetActive(true);
            bossBattleBtnObj.SetActive(false);
        }
        else
        {
            remainTimeObj.SetActive(false);
            bossGiveupBtnObj.SetActive(false);
            // The boss retry button shows only when the cleared stage ends in 9 and the boss was
            // failed, e.g. cleared 29 with failBoss set, meaning boss 30 was skipped or lost.
            bossBattleBtnObj.SetActive(GameManager.Instance.PlayerData.cleardStage > 0 && GameManager.Instance.PlayerData.cleardStage % bossStage == 9 && GameManager.Instance.PlayerData.failBoss);
        }
        //기본 BG
        if (currentBackgroundId != currentStageData.bg)
        {
            currentBackgroundId = currentStageData.bg;
            // Background ids above 23 wrap into 21 to 23: 24 gives 22, 25 gives 23, 26 gives 21.
            if(currentBackgroundId > 23)
            {
                currentBackgroundId = 21 + (currentBackgroundId - 23) % 3;
            }
            if (currentBackgroundObj != null)
            {
                Destroy(currentBackgroundObj.gameObject);
            }
            // The new background prefab is attached under stageTransform at unit scale and zero
            // offset, replacing the old one.
            currentBackgroundObj = Instantiate(Resources.Load("Prefabs/bg_new/bg" + currentBackgroundId.ToString())) as GameObject;
            currentBackgroundObj.transform.parent = stageTransform;
            currentBackgroundObj.transform.localScale = Vector3.one;
            currentBackgroundObj.transform.localPosition = Vector3.zero;
        }
        
        SetStageMonster();
    }
    int currentBackgroundId;

    GameObject currentBackgroundObj;

    /// <summary>
    /// The warning banner and frame jump to their start positions and slide in with an elastic ease
    /// over 0.4 of bossFailDuration, then HideBossEffect runs.
    /// </summary>
    public void ShowBossEffect()
    {
        failSprite.gameObject.SetActive(false);
        bossFailFrameSprite.gameObject.SetActive(true);
        bossWarningSprite.gameObject.SetActive(true);
        bossWarningSprite.transform.localPosition = bossFailStartPos;
        bossFailFrameSprite.transform.localPosition = bossFailFrameStartPos;
        bossWarningSprite.alpha = 1f;
        bossFailFrameSprite.alpha = 0.8f;
        bossWarningSprite.transform.DOLocalMove(bossFailTargetPos, bossFailDuration * 0.4f).SetEase(Ease.OutElastic);
        bossFailFrameSprite.transform.DOLocalMove(bossFailFrameTargetPos, bossFailDuration * 0.4f).SetEase(Ease.OutElastic).OnComplete(() => HideBossEffect());
    }
    /// <summary>
    /// Holds for 0.7 of bossFailDuration, then fades and slides both sprites back over 0.4 of it
    /// and deactivates them. With a duration of 2 that is 0.8 s in, 1.4 s hold and 0.8 s out.
    /// </summary>
    void HideBossEffect()
    {
        DOTween.To(() => bossWarningSprite.alpha, x => bossWarningSprite.alpha = x, 0f, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f);
        DOTween.To(() => bossFailFrameSprite.alpha, x => bossFailFrameSprite.alpha = x, 0f, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f);
        bossWarningSprite.transform.DOLocalMove(bossFailStartPos, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f).SetEase(Ease.InCubic);
        bossFailFrameSprite.transform.DOLocalMove(bossFailFrameStartPos, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f).SetEase(Ease.InCubic).OnComplete(() => 
        {
            bossWarningSprite.gameObject.SetActive(false);
            bossFailFrameSprite.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Same fade-out as HideBossEffect but for the fail sprite; the completion handler deactivates
    /// the warning sprite and the frame, and the fail sprite stays active at zero alpha until
    /// ShowBossEffect hides it.
    /// </summary>
    void HideFailEffect()
    {
        DOTween.To(() => failSprite.alpha, x => failSprite.alpha = x, 0f, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f);
        DOTween.To(() => bossFailFrameSprite.alpha, x => bossFailFrameSprite.alpha = x, 0f, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f);
        failSprite.transform.DOLocalMove(bossFailStartPos, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f).SetEase(Ease.InCubic);
        bossFailFrameSprite.transform.DOLocalMove(bossFailFrameStartPos, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            bossWarningSprite.gameObject.SetActive(false);
            bossFailFrameSprite.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Mirrors ShowBossEffect with the fail sprite instead of the warning; the frame slides in over
    /// 0.5 of the duration instead of 0.4.
    /// </summary>
    public void ShowFailEffect()
    {
        failSprite.gameObject.SetActive(true);
        bossFailFrameSprite.gameObject.SetActive(true);
        bossWarningSprite.gameObject.SetActive(false);
        failSprite.transform.localPosition = bossFailStartPos;
        bossFailFrameSprite.transform.localPosition = bossFailFrameStartPos;
        failSprite.alpha = 1f;
        bossFailFrameSprite.alpha = 0.8f;
        failSprite.transform.DOLocalMove(bossFailTargetPos, bossFailDuration * 0.4f).SetEase(Ease.OutElastic);
        bossFailFrameSprite.transform.DOLocalMove(bossFailFrameTargetPos, bossFailDuration * 0.5f).SetEase(Ease.OutElastic).OnComplete(() => HideFailEffect());
    }
    public GameObject bossFailObj;
    public UISprite bossFailFrameSprite;
    public UISprite bossWarningSprite;
    public UISprite failSprite;
    public Vector3 bossFailStartPos;
    public Vector3 bossFailTargetPos;
    public Vector3 bossFailFrameStartPos;
    public Vector3 bossFailFrameTargetPos;
    public float bossFailDuration;
    public Ease bossFailShowEase;
    public Ease bossFailFrameShowEase;
    public Ease bossFailHideEase;
    public Ease bossFailFrameHideEase;

    public GameObject bottomBtnObj;
    public GameObject autoBtnObj;

    public void EnableBottomBtn(bool enable)
    {
        bottomBtnObj.SetActive(enable);
        autoBtnObj.SetActive(enable);
    }

    public AudioClip bossBgmClip;

    public GameObject bossBattleBtnObj;
    public UILabel bossBattleLabel;

    public GameObject bossGiveupBtnObj;
    public UILabel bossGiveupLabel;

    public UILabel recallLabel;
    
    /// <summary>
    /// Destroys the current stage's monster object before the index changes, since DestoryMonster
    /// is given the old index.
    /// </summary>
    public void StartStage(int stage)
    {
        stageManager.DestoryMonster(currentStageIndex);
        currentStageIndex = stage;
        SetStage();
    }
    /// <summary>
    /// Jumps to the boss at the end of the current block: 23 gives 30 and 29 gives 30, while 30
    /// itself would give 40.
    /// </summary>
    public void StartBossBattle()
    {
        stageManager.DestoryMonster(currentStageIndex);
        currentStageIndex = currentStageIndex / bossStage * bossStage + bossStage;
        SetStage();
    }

    /// <summary>
    /// Starts the countdown display, switches to the boss music and plays the warning banner.
    /// </summary>
    void ShowWarning()
    {
        currentBossClearRemainTime = currentStageData.time;
        
        ShowRemainTime();
        GameManager.Instance.PlayBGM(bossBgmClip);
        ShowBossEffect();
    }

    /// <summary>
    /// Runs two seconds after BattleInit; the special package popup only opens when no
    /// TutorialManager is present.
    /// </summary>
    void GameStart()
    {
        UIManager.Instance.CloseLoading();
        if(TutorialManager.Instance != null)
        {
            TutorialManager.Instance.Init();
        }
        else
        {
            OpenSpecialPopup();
        }
        if(GameManager.Instance.currentLocale == Locale.KOR)
        {
            GLink.sharedInstance().executeHome();
        }
    }

    public void OnAttackRelease()
    {
        
    }
    public void OnAttackMove()
    {
       

    }
    /// <summary>
    /// Only acts once the game has started and a monster is present. Reads the first touch,
    /// converts it to an offset from the screen center and scales it to UI units: on a 720x1280
    /// screen a touch at (720, 1280) becomes (360, 640) and then about (319.5, 568).
    /// </summary>
    public void PlayerAttack()
    {
        if (!isStartGame || currentMonster == null)
        {
            return;
        }
        Vector3 touchPos = (Vector3)Input.GetTouch(0).position;

        touchPos = new Vector3(touchPos.x - Screen.width / 2f, touchPos.y - Screen.height / 2f, 0);
        
        CreateTouchEffect(touchPos * screenRate);

        playerCharacter.PlayerAttack();

        // A manual tap during auto mode turns auto off, because OnAuto toggles; otherwise the tap
        // fills the fever gauge.
        if(isAutoAttack)
        {
            OnAuto();
            
        }
        else
        {
            SetFever();
        }
    }
    /// <summary>
    /// Newly made effects are parented beside the touchObj template and use its parent's space,
    /// which is why the position is set in local coordinates.
    /// </summary>
    void CreateTouchEffect(Vector3 pos)
    {
        UISpriteAnimation touch = null;
        // Touch effects come from a pool. Each effect returns to it after 0.5 seconds through
        // AddDisableTouch.
        if(disableTouchSprites.Count > 0)
        {
            touch = disableTouchSprites[0];
            disableTouchSprites.RemoveAt(0);
        }
        if(touch == null)
        {
            GameObject obj = UnityEngine.Object.Instantiate(touchObj);
            obj.transform.parent = touchObj.transform.parent;
            
            touch = obj.GetComponent<UISpriteAnimation>();
            touch.transform.localScale = Vector3.one;
        }

        touch.gameObject.SetActive(true);
        touch.ResetToBeginning();
        touch.Play();

        enableTouchSprites.Add(touch);

        StartCoroutine(AddDisableTouch(touch));

        touch.transform.localPosition = pos;
    }
    IEnumerator AddDisableTouch(UISpriteAnimation touch)
    {
        // WaitForSeconds runs on scaled time, so while the game is paused at timeScale 0 the
        // effect stays visible and out of the pool.
        yield return new WaitForSeconds(0.5f);
        touch.gameObject.SetActive(false);
        enableTouchSprites.Remove(touch);
        disableTouchSprites.Add(touch);
    }
    public GameObject touchObj;

    List<UISpriteAnimation> disableTouchSprites = new List<UISpriteAnimation>();
    List<UISpriteAnimation> enableTouchSprites = new List<UISpriteAnimation>();

    float screenRate;
    public UISprite fadeObj;
    bool isFadeOut;
    Tweener fadeObjTweener;
    /// <summary>
    /// Darkens the fade overlay to 0.7 alpha over 0.5 s. A pending fade-in is cancelled, and the
    /// old tween is killed without completing, so the new tween starts from the current alpha.
    /// </summary>
    public void FadeOutBack()
    {
        CancelInvoke("DelayFadeIn");
        isFadeOut = true;
        fadeObj.gameObject.SetActive(true);
        if (fadeObjTweener != null)
        {
            fadeObjTweener.Kill(false);
        }
        fadeObjTweener = DOTween.ToAlpha(() => fadeObj.color, x => fadeObj.color = x, 0.7f, 0.5f);
    }
    /// <summary>
    /// Only acts after a fade-out. The flag is cleared right away but the fade itself waits 0.5 s,
    /// so another FadeOutBack in that time cancels it.
    /// </summary>
    public void FadeInBack()
    {
        if (!isFadeOut)
        {
            return;
        }
        isFadeOut = false;
        CancelInvoke("DelayFadeIn");
        Invoke("DelayFadeIn", 0.5f);
    }
    /// <summary>
    /// The overlay stays dark while faded out, while the player is using a skill or while fever is
    /// on; otherwise it clears over one second.
    /// </summary>
    void DelayFadeIn()
    {
        if (isFadeOut || playerCharacter.state == CharacterState.SKILL || isFever)
        {
            return;
        }
        if (fadeObjTweener != null)
        {
            fadeObjTweener.Kill(false);
        }
        fadeObjTweener = DOTween.ToAlpha(() => fadeObj.color, x => fadeObj.color = x, 0f, 1f);
    }



    /// <summary>
    /// Skill hits use the skill's attack as is, with no fever scaling. cri is a 0 to 1 chance, e.g.
    /// 0.25 crits about a quarter of the time, and a crit doubles the damage.
    /// </summary>
    public void AttackMonster(SkillLevelStatData data)
    {
        if (data == null)
        {
            return;
        }
        ulong damage = data.atk;
        if (UnityEngine.Random.Range(0, 1f) < data.cri)
        {
            damage *= 2;
            SetDamageLabel(damageLabelStartPos, damage, DamageLabelType.CRITICAL);
        }
        else
        {
            SetDamageLabel(damageLabelStartPos, damage, DamageLabelType.PLAYER);
        }
        DamageMonster(damage, data.coin);
    }
    public void AttackMonster(LevelStatData data)
    {
        if (data == null)
        {
            return;
        }
        
        // Example: atk 1000 with the gauge at 0.4 and no fever gives 1000 * (0.5 + 0.5 * 0.4) =
        // 700; during fever it gives 1000. The cast to ulong cuts off fractions.
        ulong damage = isFever ? (ulong)(data.atk * feverMaxAtk) : (ulong)(data.atk * (feverMinAtk + (feverMaxAtk-feverMinAtk)*currentFever));
        if (UnityEngine.Random.Range(0, 1f) < data.cri)
        {
            damage *= 2;
            SetDamageLabel(damageLabelStartPos, damage, DamageLabelType.CRITICAL);
        }
        else
        {
            SetDamageLabel(damageLabelStartPos, damage, DamageLabelType.PLAYER);
        }
        DamageMonster(damage, data.coin);
    }
    /// <summary>
    /// Crew damage can still crit and double, but the label always uses the CREW style and sits at
    /// that slot's position in crewDamageLabelPos.
    /// </summary>
    public void AttackMonsterCrew(LevelStatData data, int crewSlot)
    {
        if(data == null)
        {
            return;
        }
        ulong damage = data.atk;
        if (UnityEngine.Random.Range(0, 1f) < data.cri)
        {
            damage *= 2;
        }
        SetDamageLabel(crewDamageLabelPos[crewSlot], damage, DamageLabelType.CREW);
        DamageMonster(damage, data.coin);
    }
    public Vector3 damageLabelStartPos;
    public Vector3 damageLabelStartPosCrew;

    public Vector3[] crewDamageLabelPos;

    public Vector3 coinDropStartPos;

    /// <summary>
    /// Waits for the end of the frame so the finished frame is on screen before ReadPixels copies
    /// the whole screen into an RGB24 texture without mipmaps; any earlier texture is destroyed
    /// first.
    /// </summary>
    IEnumerator MakeShareTexture()
    {
        yield return new WaitForEndOfFrame();
        if (shareTexture != null) Destroy(shareTexture);
        shareTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        shareTexture.ReadPixels(new Rect(0,0, Screen.width, Screen.height), 0, 0);
        shareTexture.Apply();
    }

    public Texture2D shareTexture;

    public UISprite stageCoverSprite;

    public GhostEffect ghost;

    /// <summary>
    /// Applies damage to the current monster and handles the kill. With no monster it returns,
    /// which also stops hits that land between a boss kill and the next stage.
    /// </summary>
    void DamageMonster(ulong damage, float coinRate)
    {
        if(currentMonster == null)
        {
            return;
        }
        if (!isOverLimit)
        {
            // Coins follow damage times the hit's coin rate, cut off to whole numbers: 700 damage
            // at 0.1 drops 70. Over-limit hits drop nothing.
            ulong coin = (ulong)(damage * coinRate);
            DropCoin(coin, coinDropStartPos);
        }
        // A hit equal to or above the remaining HP kills, so the unsigned HP is never reduced
        // below zero.
        if (currentMonsterHp <= damage)
        {
            currentMonster.Dead();
            if (isOverLimit)
            {
                // In over-limit mode a kill records the cleared over-limit stage. Stage 10 ends
                // the run: auto is stopped while currentMonster is still set (OnAuto returns when
                // it is null), time slows to half and StageFadeOut follows. Any lower stage moves
                // straight to the next over-limit monster.
                GameManager.Instance.CleardOverLimit(overLimitCurrentStage);
                if(overLimitCurrentStage == bossStage)
                {
                    if (isAutoAttack)
                    {
                        OnAuto();
                    }
                    monsterHpLabel.text = "0/" + GameManager.Instance.GetNumText(currentMonsterTotalHp);
                    monsterHpGauge.fillAmount = 0f;
                    currentMonster = null;
                    Time.timeScale = 0.5f;
                    GameManager.Instance.PlayBGM("BGM_limit");
                    GameManager.Instance.PlayOneShotBGM("boss_clear");
                    isStartOverLimit = false;
                    Invoke("StageFadeOut", 1f);
                    overLimitBg.Stop();
                }
                else
                {
                    overLimitCurrentStage += 1;
                    SetStageOverLimit();
                }
                
            }
            else
            {
                // Normal kill: progress and the card drop are recorded before the index moves,
                // because DropCard reads this stage's monster info and index.
                GameManager.Instance.KilledMonster();
                GameManager.Instance.ClearStage(currentStageIndex);


                DropCard();
                // If the next stage is past GameManager.maxStage, the restricted popup opens and
                // the game rewinds nine stages, e.g. from 50 to 41.
                if (GameManager.Instance.maxStage < currentStageIndex + 1)
                {
                    UIManager.Instance.OpenPopup("restricted");
                    currentStageIndex = currentStageIndex - bossStage + 1;
                }
                else
                {
                    currentStageIndex++;
                }
                
                // isBossStage still describes the monster just killed. A boss kill freezes the HP
                // display at zero, clears the target, slows time to 0.5 and pays the clear gems
                // for the new index. Invoke runs on scaled time, so the one-second fade delay
                // takes two real seconds.
                if (isBossStage)
                {
                    StartCoroutine(MakeShareTexture());
                    monsterHpLabel.text = "0/" + GameManager.Instance.GetNumText(currentMonsterTotalHp);
                    monsterHpGauge.fillAmount = 0f;
                    currentMonster = null;
                    Time.timeScale = 0.5f;
                    GameManager.Instance.PlayerData.failBoss = false;
                    GameManager.Instance.PlayRandomBGM();
                    GameManager.Instance.PlayOneShotBGM("boss_clear");
                    int bonusGem = GameManager.Instance.GetClearGem(currentStageIndex);
                    if(bonusGem > 0)
                    {
                        DropGem(bonusGem, coinDropStartPos);
                    }
                    Invoke("StageFadeOut", 1f);
                }
                else
                {
                    // With boss entry off, a normal kill that reaches a boss stage marks the boss
                    // as failed and drops back nine stages: killing 19 reaches 20 and returns to
                    // 11.
                    if (!isBossEnter && currentStageIndex % bossStage == 0)
                    {
                        GameManager.Instance.PlayerData.failBoss = true;
                        currentStageIndex -= 9;
                    }
                    SetStage();
                }
            }
            ghost.Play();
        }
        else
        {
            // Example gauge: 300 HP left of 1000 gives a fill of 0.3; the float cast keeps the
            // fraction.
            currentMonsterHp -= damage;
            currentMonster.Hit();
            monsterHpLabel.text = GameManager.Instance.GetNumText(currentMonsterHp) + "/" + GameManager.Instance.GetNumText(currentMonsterTotalHp);
            monsterHpGauge.fillAmount = (float)currentMonsterHp / currentMonsterTotalHp;
        }
    }

    /// <summary>
    /// Fades the cover to opaque over 0.5 s, restores normal time, builds the next stage behind the
    /// cover in normal mode only, then fades the cover out after a one-second delay.
    /// </summary>
    void StageFadeOut()
    {
        DOTween.To(()=> stageCoverSprite.alpha, x=> stageCoverSprite.alpha = x, 1f, 0.5f).OnComplete(()=> 
        {
            Time.timeScale = 1f;
            if (!isOverLimit)
            {
                SetStage();
            }
            DOTween.To(()=> stageCoverSprite.alpha, x=>stageCoverSprite.alpha = x, 0f, 0.5f).SetDelay(1f);
        });

    }

    /// <summary>
    /// Seconds spent in auto mode; every full 60 seconds reports one USE_AUTO quest step and starts
    /// counting again.
    /// </summary>
    float usedAuto;
    public GameObject potionObj;
    public UISprite potionGaugeSprite;

    void FixedUpdate()
    {
        // && binds tighter than ||, so the countdown runs on any boss stage, or in over-limit mode
        // only after the 3-2-1 countdown. Time.deltaTime inside FixedUpdate gives the fixed step.
        if (isBossStage || isOverLimit && isStartOverLimit)
        {
            currentBossClearRemainTime -= Time.deltaTime;
            if (currentBossClearRemainTime <= 5f && !isRemainTimeWarning)
            {
                RemainTimeWarning();
            }

            // After TimeOver the countdown stops by itself: in normal mode SetStage moves to a
            // non-boss stage, and in over-limit mode isStartOverLimit is cleared.
            if (currentBossClearRemainTime <= 0f)
            {
                currentBossClearRemainTime = 0;
                TimeOver();
            }

            bossRemainGaugeSprite.fillAmount = currentBossClearRemainTime / bossClearTotalTime;
        }
        if (!isAutoAttack)
        {
            // Outside auto the fever gauge drains every step, at the finish speed right after a
            // fever until it reaches 0. With a speed of 1 per second a full gauge empties in one
            // second; the result is clamped at 0.
            float feverDown = isFeverFinish ? Time.deltaTime * feverFinishGaugeDownSpeed : Time.deltaTime * feverGaugeDownSpeed;
            currentFever = currentFever - feverDown > 0 ? currentFever - feverDown : 0f;
            if (currentFever == 0)
            {
                isFeverFinish = false;
            }
        }
        else
        {
            usedAuto += Time.deltaTime;
            if(usedAuto >= 60f)
            {
                usedAuto = 0f;
                GameManager.Instance.UpdateQuest(QuestType.USE_AUTO, 1, 0);
            }
        }
        // The remaining potion buff value is written straight into the gauge fill while both it
        // and PlayerData.potionBuff are positive.
        float buffRemain = GameManager.Instance.GetPotionBuffRemain();
        if (buffRemain > 0 && GameManager.Instance.PlayerData.potionBuff > 0)
        {
            potionObj.SetActive(true);
            potionGaugeSprite.fillAmount = buffRemain;
            potionGaugeSprite.spriteName = "icon_liquid03";
        }
        else
        {
            potionObj.SetActive(false);
        }
    }
    /// <summary>
    /// Swing effect pool: enable holds effects in use, disable holds idle ones ready for reuse.
    /// </summary>
    public List<SwingEffect> enableSwingEffectList = new List<SwingEffect>();
    public List<SwingEffect> disableSwingEffectList = new List<SwingEffect>();

    /// <summary>
    /// Damage label pool with the same enable/disable split as the swing effects.
    /// </summary>
    public List<DamageLabel> enableDamageLabelList = new List<DamageLabel>();
    public List<DamageLabel> disableDamageLabelList = new List<DamageLabel>();

    public GameObject damageObj;
    public Transform damageParent;
    public Transform effectParent;
    /// <summary>
    /// Reuses the oldest idle label if there is one, otherwise creates one under damageParent at
    /// unit scale; either way it is marked in use before being shown.
    /// </summary>
    public void SetDamageLabel(Vector3 pos, ulong damage, DamageLabelType type)
    {
        DamageLabel label = null;
        if (disableDamageLabelList.Count > 0)
        {
            label = disableDamageLabelList[0];
            disableDamageLabelList.RemoveAt(0);
        }
        else
        {
            GameObject obj = UnityEngine.Object.Instantiate(damageObj);
            label = obj.GetComponent<DamageLabel>();
            obj.transform.parent = damageParent;
            obj.transform.localScale = Vector3.one;
        }
        enableDamageLabelList.Add(label);
        label.SetLabel(pos, damage, type);
    }

    /// <summary>
    /// The Contains checks keep a label from appearing twice in the idle list if it is returned
    /// more than once.
    /// </summary>
    public void SetDisableDamageLabel(DamageLabel label)
    {
        if (enableDamageLabelList.Contains(label))
        {
            enableDamageLabelList.Remove(label);
        }
        if (!disableDamageLabelList.Contains(label))
        {
            disableDamageLabelList.Add(label);
        }
    }

    public GameObject swingObj;
    /// <summary>
    /// Shorthand for a white swing effect.
    /// </summary>
    public void SetSwingEffect(Vector3 pos, Vector3 scale, Vector3 rot)
    {
        SetSwingEffect(pos, scale, rot, Color.white);
    }
        /// <summary>
        /// Same pooling as SetDamageLabel; new effects are parented under effectParent, and their
        /// scale is set by Play.
        /// </summary>
        public void SetSwingEffect(Vector3 pos, Vector3 scale, Vector3 rot, Color color)
    {
        SwingEffect effect = null;
        if (disableSwingEffectList.Count > 0)
        {
            effect = disableSwingEffectList[0];
            disableSwingEffectList.RemoveAt(0);
        }
        else
        {
            GameObject obj = UnityEngine.Object.Instantiate(swingObj);
            effect = obj.GetComponent<SwingEffect>();
            obj.transform.parent = effectParent;
        }
        enableSwingEffectList.Add(effect);
        effect.Play(scale, rot, pos, color);
    }

    public void SetDisableSwingEffect(SwingEffect effect)
    {
        if (enableSwingEffectList.Contains(effect))
        {
            enableSwingEffectList.Remove(effect);
        }
        if (!disableSwingEffectList.Contains(effect))
        {
            disableSwingEffectList.Add(effect);
        }
    }


    /// <summary>
    /// The check runs before a coin is added and uses &gt;, so up to maxVisibleCoinNum + 1 coin
    /// objects can be active at once.
    /// </summary>
    public int maxVisibleCoinNum = 100;
    public GameObject coinResource;


    /// <summary>
    /// Shared pool for coin, gem and badge visuals; AddDisableCoin moves objects back from the
    /// in-use list.
    /// </summary>
    List<CoinObject> disableCoinList = new List<CoinObject>();
    List<CoinObject> enableCoinList = new List<CoinObject>();
    public Transform coinParent;

    /// <summary>
    /// dropNum is 1, so the whole amount rides on a single coin object. When the visible cap is
    /// reached, no object is spawned for this drop.
    /// </summary>
    public void DropCoin(ulong coin, Vector3 pos)
    {
        int dropNum = 1;
        coin = coin / (ulong)dropNum;
        for (int i = 0; i < dropNum; i++)
        {
            if(enableCoinList.Count > maxVisibleCoinNum)
            {
                break;
            }
            CoinObject CoinObj = null;
            if (disableCoinList.Count > 0)
            {
                CoinObj = disableCoinList[0];
                disableCoinList.RemoveAt(0);
            }
            
            if (CoinObj == null)
            {
                GameObject obj = Instantiate(coinResource);
                CoinObj = obj.GetComponent<CoinObject>();
                obj.transform.parent = coinParent;
                obj.transform.localScale = Vector3.one;
            }
            enableCoinList.Add(CoinObj);
            CoinObj.StartDrop(pos, coin);
        }
    }

    /// <summary>
    /// Spawns one object per gem, each carrying a value of 1, until the visible cap is reached.
    /// </summary>
    public void DropGem(int gem, Vector3 pos)
    {
        for (int i = 0; i < gem; i++)
        {
            if (enableCoinList.Count > maxVisibleCoinNum)
            {
                break;
            }
            CoinObject CoinObj = null;
            if (disableCoinList.Count > 0)
            {
                CoinObj = disableCoinList[0];
                disableCoinList.RemoveAt(0);
            }

            if (CoinObj == null)
            {
                GameObject obj = Instantiate(coinResource);
                CoinObj = obj.GetComponent<CoinObject>();
                obj.transform.parent = coinParent;
                obj.transform.localScale = Vector3.one;
            }
            enableCoinList.Add(CoinObj);
            CoinObj.StartDropGem(pos, 1);
        }
    }

    public void AddDisableCoin(CoinObject coin)
    {
        enableCoinList.Remove(coin);
        disableCoinList.Add(coin);
    }

    public CardObject cardObject;
    /// <summary>
    /// Rolls against the monster's drop chance. While a tutorial runs, the drop happens only on
    /// stage 1 and moves the tutorial on. The card and its icon come from the monster's id used as
    /// a crew id.
    /// </summary>
    public void DropCard()
    {
        float cardProbability = UnityEngine.Random.Range(0f, 1f);
        bool isDrop = cardProbability < currentMonsterInfo.drop;
        if (TutorialManager.Instance != null)
        {
            isDrop = currentStageIndex == 1;
        }
        if (isDrop)
        {
            GameManager.Instance.ChargeCard(currentMonsterInfo.id);
            Texture2D texture = Resources.Load(GameManager.Instance.GetCrewData(currentMonsterInfo.id).iconPath) as Texture2D;
            cardObject.StartDrop(texture, coinDropStartPos);
            if (TutorialManager.Instance != null)
            {
                TutorialManager.Instance.Next();
            }
        }
    }

    public UISprite monsterHpGauge;
    public UILabel monsterHpLabel;
    public UILabel monsterNameLabel;
    public MonsterInfo currentMonsterInfo;
    public GameObject monsterInfoObj;
    /// <summary>
    /// A null info hides the monster panel; this is how over-limit transitions clear it.
    /// </summary>
    void SetMonsterInfo(MonsterInfo info)
    {
        currentMonsterInfo = info;
        if (info == null)
        {
            monsterInfoObj.SetActive(false);
            return;
        }
        monsterInfoObj.SetActive(true);
        monsterNameLabel.text = GameManager.Instance.GetText(info.name);
        monsterHpLabel.text = GameManager.Instance.GetNumText(info.totalHp) + "/" + GameManager.Instance.GetNumText(info.totalHp);
        monsterHpGauge.fillAmount = 1f;

        // Types outside the three listed keep whatever icon was shown before.
        switch (info.type)
        {
            case CrewType.MELEE:
                monsterTypeSprite.spriteName = "icon_sword";
                break;
            case CrewType.RANGE:
                monsterTypeSprite.spriteName = "icon_bow";
                break;
            case CrewType.MAGIC:
                monsterTypeSprite.spriteName = "icon_magic";
                break;
        }
    }

    float currentBossClearRemainTime;
    /// <summary>
    /// Full length of the current countdown; FixedUpdate divides the time left by it to fill the
    /// gauge.
    /// </summary>
    float bossClearTotalTime;

    public GameObject remainTimeObj;
    public UILabel remainTimeLabel;
    public UISprite bossRemainGaugeSprite;

    bool isRemainTimeWarning;
    public UISprite warningCover;
    public UISprite timeFrame;

    void TickRemainTime()
    {
        if (UIManager.Instance.GetCurrentPopup() != null)
        {
            return;
        }
        if (currentBossClearRemainTime <= 5f && !isRemainTimeWarning)
        {
            RemainTimeWarning();
        }

        if (currentBossClearRemainTime == 0f)
        {
            TimeOver();
        }

        remainTimeLabel.text = currentBossClearRemainTime.ToString();
        if (currentBossClearRemainTime > 0)
        {
            currentBossClearRemainTime--;
            Invoke("TickRemainTime", 1f);
        }
    }

    /// <summary>
    /// The flag makes the warning start once per countdown; SetStage and StartOverLimit clear it
    /// again.
    /// </summary>
    void RemainTimeWarning()
    {
        isRemainTimeWarning = true;
        warningCover.gameObject.SetActive(true);
        BlingWarningCover();
    }

    void BlingTimeFrame()
    {
        if (!remainTimeObj.activeSelf)
        {
            return;
        }
        timeFrame.spriteName = (timeFrame.spriteName == "time01" ? "time02" : "time01");
        Invoke("BlingTimeFrame", 0.2f);
    }
    /// <summary>
    /// Pulses a red overlay from 0 to 0.5 alpha and back, half a second each way, and stops once
    /// the time runs out or the stage is no longer a boss stage.
    /// </summary>
    void BlingWarningCover()
    {
        if (isTimeOver || !isBossStage)
        {
            return;
        }
        warningCover.color = new Color(1, 0, 0, 0);
        DOTween.ToAlpha(() => warningCover.color, x => warningCover.color = x, 0.5f, 0.5f).OnComplete(() =>
        {
            DOTween.ToAlpha(() => warningCover.color, x => warningCover.color = x, 0f, 0.5f).OnComplete(() =>
            {
                BlingWarningCover();
            });
        });
    }
    void ShowRemainTime()
    {
        remainTimeObj.SetActive(true);
        bossRemainGaugeSprite.fillAmount = 1f;
    }
    public bool isTimeOver;

    /// <summary>
    /// Ignored when there is no monster, so it runs once per fight. In normal mode the boss is
    /// marked failed and the game returns to the block's first stage, e.g. from 30 to 21. In
    /// over-limit mode auto is stopped before the monster is cleared, because OnAuto returns once
    /// currentMonster is null.
    /// </summary>
    public void TimeOver()
    {
        if(currentMonster == null)
        {
            return;
        }
        isTimeOver = true;
        currentMonster.gameObject.SetActive(false);
        
        if (!isOverLimit)
        {
            currentMonster = null;
            GameManager.Instance.PlayerData.failBoss = true;
            stageManager.DestoryMonster(currentStageIndex);
            currentStageIndex = currentStageIndex - bossStage + 1;
            SetStage();
            GameManager.Instance.PlayRandomBGM();
        }
        else
        {
            if (isAutoAttack)
            {
                OnAuto();
            }
            isStartOverLimit = false;
            overLimitBg.Stop();
            currentMonster = null;
            GameManager.Instance.PlayBGM("BGM_limit");
            //OverLimit 실패처리
        }
        GameManager.Instance.PlayOneShotBGM("timeover");
        ShowFailEffect();
    }

    public FairyObject fairyObj;

    /// <summary>
    /// Seconds between fairy appearances; the wait is driven by Invoke, so it follows scaled time.
    /// </summary>
    public float fairyTerm = 180;
    public void StartWaitFairy()
    {
        Invoke("FlyFairy", fairyTerm);
    }

    /// <summary>
    /// A fairy due during a boss or over-limit fight is pushed back by another full fairyTerm
    /// instead of appearing.
    /// </summary>
    public void FlyFairy()
    {
        if (isBossStage || isOverLimit)
        {
            StartWaitFairy();
            return;
        }
        fairyObj.Fly();
    }

    public UILabel getCoinLabel;
    Vector3 defaultGetCoinPosition;
    /// <summary>
    /// The coin amount is credited only when the last fade finishes: the label scales from 3 to 1
    /// while fading in over 0.8 s, waits 0.8 s, then rises 200 units and fades out over 1 s.
    /// </summary>
    public void GetCoinEffect(ulong coin)
    {
        getCoinLabel.text = GameManager.Instance.GetNumText(coin);
        getCoinLabel.gameObject.SetActive(true);
        getCoinLabel.alpha = 0f;
        getCoinLabel.transform.localPosition = defaultGetCoinPosition;
        getCoinLabel.transform.localScale = new Vector3(3, 3, 1);
        DOTween.To(() => getCoinLabel.alpha, x => getCoinLabel.alpha = x, 1f, 0.8f);
        getCoinLabel.transform.DOScale(1f, 0.8f).SetEase(Ease.InOutBounce).OnComplete(()=> 
        {
            getCoinLabel.transform.DOLocalMoveY(200, 1f).SetRelative().SetDelay(0.8f);
            DOTween.To(() => getCoinLabel.alpha, x => getCoinLabel.alpha = x, 0f, 1.0f).SetDelay(0.8f).OnComplete(() => 
            {
                getCoinLabel.transform.localPosition = defaultGetCoinPosition;
                getCoinLabel.gameObject.SetActive(false);
                GameManager.Instance.ChargeCoin(coin);
            });
        });
    }


    public GameObject veniceBtnObj;
    public UILabel veniceRemainLabel;


    /// <summary>
    /// Seconds left on the Venice offer, counted down once a second by UpdateVeniceBtn.
    /// </summary>
    int veniceRemainTime;

    /// <summary>
    /// Cancelling first keeps a single countdown chain running when this is called again from
    /// ClickFairyObj.
    /// </summary>
    void CheckVeniceBtnObj()
    {
        veniceRemainTime = GameManager.Instance.GetVeniceRemainTime();
        CancelInvoke("UpdateVeniceBtn");
        UpdateVeniceBtn();
    }

    void UpdateVeniceBtn()
    {
        if (veniceRemainTime > 0)
        {
            veniceBtnObj.SetActive(true);
            veniceRemainLabel.text = GameManager.Instance.GetMinSecString(veniceRemainTime);
            veniceRemainTime--;
            Invoke("UpdateVeniceBtn", 1f);
        }
        else
        {
            veniceBtnObj.SetActive(false);
        }
    }
    public void ClickVenice()
    {
        UIManager.Instance.OpenPopup("venice");
    }

    /// <summary>
    /// If the Venice shop check succeeds the fairy gives no gems and the Venice countdown is
    /// refreshed. Otherwise premium players get all gems at once, and others get a third now with
    /// an offer of the other two thirds for watching a video ad. The fairy timer restarts whether
    /// or not the offer is accepted.
    /// </summary>
    public void ClickFairyObj()
    {
        if (GameManager.Instance.CheckVeniceShop())
        {
            CheckVeniceBtnObj();
            StartWaitFairy();
            return;
        }
        int gem = GetFairyGem();
        if(GameManager.Instance.IsPremium)
        {
            //2배 안내 없이 바로 제공
            RainyGemEffect(gem);
            StartWaitFairy();
        }
        else
        {
            // GetFairyGem always returns a multiple of 3, so the two parts add up to the whole: 6
            // gems give 2 now and 4 after the ad.
            int gem1 = gem / 3;
            int gem2 = gem1 * 2;
            RainyGemEffect(gem1);
            UIManager.Instance.OpenMessage(GameManager.Instance.GetText("bonus"), string.Format(GameManager.Instance.GetText("catch_fairy"), GameManager.Instance.GetNumText(gem1), GameManager.Instance.GetNumText(gem2)), MessagePopupType.CONFIRM, delegate (bool isConfirm)
            {
                if (isConfirm)
                {
                    GameManager.Instance.adManager.ShowVideoAd(VideoAdCall.FAIRY_COIN, delegate ()
                    {
                        RainyGemEffect(gem2);
                    });
                }
                StartWaitFairy();
            });
        }
    }

    public ulong GetFairyCoin()
    {
        // Example: 3000 total HP at stage 20 gives 3000 / 3 = 1000; the division is done in
        // floating point and cut off by the cast.
        return (ulong)(currentMonsterTotalHp / (currentStageIndex * 0.15f));
    }

    public int GetFairyGem()
    {
        // Integer division steps the reward once per hundred stages: stages 1 to 99 give 3, 100 to
        // 199 give 6, and 250 gives 9.
        return 3 + (currentStageIndex / 100 * 3);
    }
    public FeverMeterObject feverMeter;

    /// <summary>
    /// The gauge value lives in the FeverMeterObject; reads and writes here go straight to it.
    /// </summary>
    float currentFever
    {
        get
        {
            return feverMeter.current;
        }
        set
        {
            feverMeter.SetMeter(value);
        }
    }

    public float feverGaugeDownSpeed = 1f; //초당
    public float feverFinishGaugeDownSpeed = 1f; //초당

    /// <summary>
    /// Added per manual tap; at 0.02 a full gauge takes 50 taps, minus what FixedUpdate drains in
    /// between.
    /// </summary>
    public float feverGaugeUpSpeed = 0.02f;
    public float frameSpinDuration = 0.5f;
    /// <summary>
    /// Clamps the gauge to 1 and starts fever on reaching it. Because StartFever cancels the
    /// pending OverFever, filling the gauge again during a fever restarts the feverDuration window.
    /// </summary>
    private void SetFever()
    {
        currentFever += feverGaugeUpSpeed;
        if (currentFever > 1f)
        {
            currentFever = 1f;
        }
        if(currentFever >= 1f)
        {

            StartFever();
        }
    }

    /// <summary>
    /// Sweeps the auto button's gauge empty and then full again, each half taking
    /// frameSpinDuration; the loop ends at the next cycle after auto turns off.
    /// </summary>
    void SpinAutoFrame()
    {
        if (!isAutoAttack)
        {
            return;
        }
        autoGauge.invert = false;
        autoGauge.fillAmount = 1f;
        DOTween.To(() => autoGauge.fillAmount, x => autoGauge.fillAmount = x, 0f, frameSpinDuration).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                autoGauge.invert = true;

                DOTween.To(() => autoGauge.fillAmount, x => autoGauge.fillAmount = x, 1f, frameSpinDuration).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        SpinAutoFrame();
                    });
            });
    }

    public UILabel autoRemainLabel;
    public UISprite autoGauge;
    public GameObject autoDisableObj;
    public GameObject autoEnablaObj;
    public bool isAutoAttack;
    /// <summary>
    /// Toggles auto attack. It needs auto scrolls, otherwise the charge popup opens, and it needs a
    /// live monster. Turning it on sets attack speed 1.5, fills the gauge and starts fever;
    /// isAutoAttack is already true by then, so StartFever schedules no end and the fever lasts
    /// until auto stops.
    /// </summary>
    public void OnAuto()
    {
        if (!GameManager.Instance.CheckAutoScroll())
        {
            UIManager.Instance.OpenPopup("charge_auto");
            return;
        }
        if (currentMonster == null)
        {
            return;
        }
        isAutoAttack = !isAutoAttack;
        
        if (isAutoAttack)
        {
            playerCharacter.SetAttackSpeed(1.5f);
            SpinAutoFrame();
            autoRemainLabel.text = GameManager.Instance.GetAutoRemainLabel();
            playerCharacter.Attack();
            
            CancelInvoke("TickAutoRemain");
            Invoke("TickAutoRemain", 1f);
            currentFever = 1f;
            StartFever();
        }
        else
        {
            InitAuto();

            OverFever();
        }
        
    }

    /// <summary>
    /// Uses one auto scroll per second through GameManager; when UseAutoScroll returns false, auto
    /// and its fever end.
    /// </summary>
    void TickAutoRemain()
    {
        if(GameManager.Instance.UseAutoScroll())
        {
            autoRemainLabel.text = GameManager.Instance.GetAutoRemainLabel();
            Invoke("TickAutoRemain", 1f);
        }
        else
        {
            InitAuto();

            OverFever();
        }
    }

    public void UpdateAuto()
    {
        if(GameManager.Instance.PlayerData.autoScroll > 0)
        {
            autoEnablaObj.SetActive(true);
            autoRemainLabel.text = GameManager.Instance.GetAutoRemainLabel();
            autoDisableObj.SetActive(false);
        }
        else
        {
            autoEnablaObj.SetActive(false);
            autoDisableObj.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike OnAuto this never toggles: it always stops the tick, clears the flag, restores attack
    /// speed 2 and refreshes the button.
    /// </summary>
    public void InitAuto()
    {
        CancelInvoke("TickAutoRemain");
        isAutoAttack = false;
        playerCharacter.SetAttackSpeed(2f);
        UpdateAuto();
    }


    public bool isFever;

    /// <summary>
    /// Darkens the background and starts the meter and screen effects. Outside auto the fever ends
    /// after feverDuration seconds; inside auto it lasts until OverFever is called.
    /// </summary>
    void StartFever()
    {
        isFever = true;
        FadeOutBack();
        feverMeter.StartFever();
        feverEffect.StartEffect();
        CancelInvoke("OverFever");
        if (!isAutoAttack)
        {
            Invoke("OverFever", feverDuration);
        }
    }

    public float feverDuration = 3f;
    /// <summary>
    /// Setting isFeverFinish switches FixedUpdate to the finish drain speed until the gauge reaches
    /// zero.
    /// </summary>
    void OverFever()
    {
        CancelInvoke("OverFever");
        isFever = false;
        isFeverFinish = true;
        DelayFadeIn();
        feverMeter.OverFever();
        feverEffect.OverEffect();
    }

    bool isFeverFinish;

    public FeverEffect feverEffect;

    public UISprite speechBorder;
    public UILabel speechLabel;
    /// <summary>
    /// Korean locale only. The bubble grows by every line past the first: with fontSize 20,
    /// spacingY 4 and a printed height of 72 it grows by 72 - 24 = 48. It fades in over 1 s, holds
    /// 2 s, fades out over 1 s, returns to its stored height and schedules the next speech 5 to 20
    /// seconds later.
    /// </summary>
    void RandomSpeech()
    {
        if (GameManager.Instance.currentLocale != Locale.KOR)
        {
            return;
        }

        speechLabel.text = GameManager.Instance.GetText(speechKey + UnityEngine.Random.Range(1, speechMax));
        int defaultBorderHeight = speechBorder.height;
        int addHeight = (int)speechLabel.printedSize.y - (speechLabel.fontSize + speechLabel.spacingY);

        speechBorder.height = defaultBorderHeight + addHeight;
        speechBorder.gameObject.SetActive(true);
        DOTween.To(() => speechBorder.alpha, x => speechBorder.alpha = x, 1f, 1f).OnComplete(() =>
        {
            DOTween.To(() => speechBorder.alpha, x => speechBorder.alpha = x, 0f, 1f).SetDelay(2f).OnComplete(() =>
            {
                speechBorder.height = defaultBorderHeight;
                speechBorder.gameObject.SetActive(false);
                Invoke("RandomSpeech", UnityEngine.Random.Range(5f, 20f));
            });
        });

    }

    public GameObject btnRewardWaitCoinObj;
    /// <summary>
    /// Coins earned while away. UpdateWaitCoin only asks GameManager for a new value when this is
    /// zero, so an unclaimed amount is not replaced.
    /// </summary>
    ulong waitRewardCoin;
    public void UpdateWaitCoin()
    {
        if (waitRewardCoin > 0)
        {
            return;
        }
        waitRewardCoin = GameManager.Instance.GetWaitRewardCoin();
        btnRewardWaitCoinObj.SetActive(waitRewardCoin != 0);
    }

    /// <summary>
    /// Shows the reward as a coin rain, clears it here and resets the saved wait time so accrual
    /// starts again.
    /// </summary>
    public void OnClickWaitCoin()
    {
        RainyCoinEffect(waitRewardCoin);
        waitRewardCoin = 0;
        btnRewardWaitCoinObj.SetActive(false);
        GameManager.Instance.PlayerData.waitCoinTime = 0;
    }

    public int rainyCoinVisibleNum = 50;
    public void RainyCoinEffect(ulong coin)
    {
        // The total is split evenly across the visible coins with integer division: 1234 coins
        // over 50 gives 24 per coin. The visible cap can stop the loop early.
        coin = coin / (ulong)rainyCoinVisibleNum;
        for (int i = 0; i < rainyCoinVisibleNum; i++)
        {
            if (enableCoinList.Count > maxVisibleCoinNum)
            {
                break;
            }
            CoinObject CoinObj = null;
            if (disableCoinList.Count > 0)
            {
                CoinObj = disableCoinList[0];
                disableCoinList.RemoveAt(0);
            }

            if (CoinObj == null)
            {
                GameObject obj = Instantiate(coinResource);
                CoinObj = obj.GetComponent<CoinObject>();
                obj.transform.parent = coinParent;
                obj.transform.localScale = Vector3.one;
            }
            enableCoinList.Add(CoinObj);
            CoinObj.StartRainy(coin);
        }
    }
    /// <summary>
    /// Unlike the coin rain, this loop does not check the visible cap, so one object is spawned per
    /// badge.
    /// </summary>
    public void RainyBadgeEffect(int badge)
    {
        for (int i = 0; i < badge; i++)
        {

            CoinObject CoinObj = null;
            if (disableCoinList.Count > 0)
            {
                CoinObj = disableCoinList[0];
                disableCoinList.RemoveAt(0);
            }

            if (CoinObj == null)
            {
                GameObject obj = Instantiate(coinResource);
                CoinObj = obj.GetComponent<CoinObject>();
                obj.transform.parent = coinParent;
                obj.transform.localScale = Vector3.one;
            }
            enableCoinList.Add(CoinObj);
            CoinObj.StartRainyBadge(1);
        }
    }
    /// <summary>
    /// Same as RainyBadgeEffect but for gems, also spawning one object per gem without the visible
    /// cap.
    /// </summary>
    public void RainyGemEffect(int gem)
    {
        
        for (int i = 0; i < gem; i++)
        {

            CoinObject gemObj = null;
            if (disableCoinList.Count > 0)
            {
                gemObj = disableCoinList[0];
                disableCoinList.RemoveAt(0);
            }

            if (gemObj == null)
            {
                GameObject obj = Instantiate(coinResource);
                gemObj = obj.GetComponent<CoinObject>();
                obj.transform.parent = coinParent;
                obj.transform.localScale = Vector3.one;
            }
            enableCoinList.Add(gemObj);
            gemObj.StartRainyGem(1);
        }
    }

    public void OnBtnQuest()
    {
        UIManager.Instance.OpenPopup("quest");
    }

    public void OnBtnChest()
    {
        UIManager.Instance.OpenPopup("chest");
    }

    public void OnBtnRecall()
    {
        UIManager.Instance.OpenPopup("recall");
    }

    public void OnBtnCoin()
    {
        GPGSManager.Instance.SubmitScoreCoin(100);
    }
    public void OnBtnRanking()
    {
        UIManager.Instance.Loading();
        // Submits the stage the player is currently on, which is cleared + 1.
        GPGSManager.Instance.SubmitScoreStage(GameManager.Instance.PlayerData.cleardStage + 1);
    }

    public void OnBtnCrossShock()
    {
        UIManager.Instance.OpenPopup("cross_shock");
    }

    /// <summary>
    /// Opens the tooltip for the crew type that SetCrewBuff buffs against this monster, using the
    /// same cycle.
    /// </summary>
    public void OnBtnBuffType()
    {
        switch (currentMonsterInfo.type)
        {
            case CrewType.MAGIC:
                MainManager.Instance.OpenTooltipType(CrewType.RANGE);
                break;
            case CrewType.RANGE:
                MainManager.Instance.OpenTooltipType(CrewType.MELEE);
                break;
            case CrewType.MELEE:
                MainManager.Instance.OpenTooltipType(CrewType.MAGIC);
                break;
        }

    }

    public void OnBtnBuffTime()
    {
        MainManager.Instance.OpenTooltipTime();
    }

    public float xGap = 0;

    public CrewTypeBuffEffect[] crewBuffEffects;
    public CrewTypeBuffEffect timeBuffObj;
    public GameObject timeBuffObj2;
    /* over limit */
    public UISprite monsterTypeSprite;

    public bool isWaitQuestList;

    public GameObject btnCrossObj;

    public GameObject defaultBattleUiObj;
    public GameObject overLimitUiObj;

    public UISprite overLimitTimeSprite;
    public UISprite overLimitStageFrameSprite;
    public UILabel overLimitStageLabel;
    
    public bool isOverLimit;

    /// <summary>
    /// Counts the 3-2-1 before an over-limit run; StartOverLimit sets it back to 3.
    /// </summary>
    int overLimitCount = 3;
    public float overLimitTrialTime = 30f;

    /// <summary>
    /// True only while an over-limit run is live, after the countdown; it gates the timer in
    /// FixedUpdate.
    /// </summary>
    bool isStartOverLimit;

    /// <summary>
    /// Over-limit stage number from 1 to 10; clearing stage 10 ends the run in DamageMonster.
    /// </summary>
    int overLimitCurrentStage;
    OverLimitProgressData overLimitData;

    /// <summary>
    /// True during the 3-2-1 countdown so StartOverLimit cannot be entered twice.
    /// </summary>
    bool isCounting;

    OverLimitManager overLimitBg;
    /// <summary>
    /// First half of entering over-limit mode, done behind a loading screen. Auto is stopped before
    /// currentMonster is cleared, the boss flag is dropped so the normal countdown stops, the
    /// shared over-limit background is created on first use, and the fairy and rate timers are
    /// cancelled. The UI swap follows after half a second.
    /// </summary>
    public void EnterOverLimit(int limitLevel)
    {
        UIManager.Instance.Loading(LoadingType.SCREEN);
        isBossStage = false;
        if (isAutoAttack)
        {
            OnAuto();
        }

        playerCharacter.Wait();
        for (int i = 0; i < crew.Length; i++)
        {
            if (crew[i] != null)
            {
                crew[i].Wait();
            }
        }

        SetMonsterInfo(null);
        currentMonster = null;
        if (overLimitBg == null)
        {
            GameObject bg = Instantiate(Resources.Load("Prefabs/bg_new/over_limit")) as GameObject;
            overLimitBg = bg.GetComponent<OverLimitManager>();
            overLimitBg.transform.parent = stageTransform;
            overLimitBg.transform.localScale = Vector3.one;
            overLimitBg.transform.localPosition = Vector3.zero;
        }

        overLimitData = GameManager.Instance.GetOverLimitProgressData(limitLevel);

        stageManager.LoadOverLimitMonster(GameManager.Instance.GetMonsterPath(overLimitData.obj));


        CancelInvoke("FlyFairy");
        CancelInvoke("DoShowRatePopup");
        Invoke("DoEnterOverLimit", 0.5f);
    }
    /// <summary>
    /// Swaps to the over-limit UI and background, hides the stage banner and countdown sprites, and
    /// spawns the over-limit tutorial if PlayerPrefs has no "TutorialOverLimit" key.
    /// </summary>
    void DoEnterOverLimit()
    {

        defaultBattleUiObj.SetActive(false);
        overLimitUiObj.SetActive(true);
        MainManager.Instance.OpenOverLimitPage();

        ShowRemainTime();
        currentBackgroundObj.SetActive(false);
        overLimitBg.gameObject.SetActive(true);
        isOverLimit = true;

        overLimitStageFrameSprite.gameObject.SetActive(false);
        overLimitStageLabel.gameObject.SetActive(false);
        overLimitTimeSprite.gameObject.SetActive(false);

        if (!PlayerPrefs.HasKey("TutorialOverLimit"))
        {
            
            GameObject tutorObj = Instantiate(Resources.Load("Prefabs/TutorialManager")) as GameObject;
            TutorialManager tutorial = tutorObj.GetComponent<TutorialManager>();
            tutorial.InitOverLimit();
        }

        GameManager.Instance.PlayBGM("BGM_limit");
        Invoke("CloseLoading", 1f);
    }
    /// <summary>
    /// GameManager.EnterOverLimit decides whether a try is left; if so, the timer is set to
    /// overLimitTrialTime and the 3-2-1 starts. isStartOverLimit stays false until the countdown
    /// ends, so no time runs down during it.
    /// </summary>
    public void StartOverLimit()
    {
        if (isStartOverLimit || isCounting)
        {
            return;
        }

        if (!GameManager.Instance.EnterOverLimit())
        {
            UIManager.Instance.OpenMessage(GameManager.Instance.GetText("out_of_chance_limit"));
            return;
        }
        overLimitBg.Play();
        isCounting = true;
        overLimitCurrentStage = 1;
        isStartOverLimit = false;
        currentBossClearRemainTime = overLimitTrialTime;
        bossClearTotalTime = overLimitTrialTime;
        bossRemainGaugeSprite.fillAmount = 1f;
        isRemainTimeWarning = false;

        overLimitCount = 3;
        overLimitTimeSprite.gameObject.SetActive(true);

        CountOverLimit();
    }
    /// <summary>
    /// Loads the monster for the current over-limit stage from the chosen over-limit data, resets
    /// its HP and shows the stage banner.
    /// </summary>
    void SetStageOverLimit()
    {
        currentMonster = stageManager.SetMonster(overLimitCurrentStage);
        currentMonster.Reset();
        currentMonster.Wait();
        MonsterInfo monsterInfo = GameManager.Instance.GetMonsterInfoOverLimit(overLimitCurrentStage, overLimitData.obj);
        SetMonsterInfo(monsterInfo);
        currentMonsterHp = monsterInfo.totalHp;
        currentMonsterTotalHp = monsterInfo.totalHp;


        UpdateStat();
        ShowOverLimitStage(overLimitCurrentStage);
    }

    /// <summary>
    /// Each number is shown by sprite name, e.g. "limit_number03", then scales up and fades over
    /// one second before recursing with one less; at zero the run starts and the crew attack.
    /// </summary>
    void CountOverLimit()
    {
        if(overLimitCount == 0)
        {
            isStartOverLimit = true;
            SetStageOverLimit();
            for (int i = 0; i < crew.Length; i++)
            {
                if (crew[i] != null)
                {
                    crew[i].StartAttack();
                }
            }
            isCounting = false;
            GameManager.Instance.PlayBGM(bossBgmClip);
        }
        else
        {
            GameManager.Instance.PlayEffect("count");
            overLimitTimeSprite.spriteName = "limit_number0" + overLimitCount;
            overLimitTimeSprite.MakePixelPerfect();
            overLimitTimeSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            overLimitTimeSprite.alpha = 1f;
            overLimitTimeSprite.transform.DOScale(2f, 1f).SetEase(Ease.OutCubic);
            DOTween.To(() => overLimitTimeSprite.alpha, x => overLimitTimeSprite.alpha = x, 0f, 1f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                overLimitCount--;
                CountOverLimit();
            });
        }
    }

    /// <summary>
    /// GameManager.ExitOverLimit can refuse, in which case a message is shown and the mode stays
    /// on. Otherwise auto is stopped before the monster is cleared, the normal block's monster
    /// objects are reloaded and player data is saved; the UI swap follows after half a second.
    /// </summary>
    public void ExitOverLimit()
    {
        if (!GameManager.Instance.ExitOverLimit())
        {
            UIManager.Instance.OpenMessage(GameManager.Instance.GetText("remain_reward_over_limit"));
            return;
        }

        UIManager.Instance.Loading(LoadingType.SCREEN);

        if (isAutoAttack)
        {
            OnAuto();
        }

        playerCharacter.Wait();
        for (int i = 0; i < crew.Length; i++)
        {
            if (crew[i] != null)
            {
                crew[i].Wait();
            }
        }

        SetMonsterInfo(null);
        currentMonster = null;
        LoadMonsterObj();
        
        isStartOverLimit = false;
        
        Invoke("DoExitOverLimit", 0.5f);
        GameManager.Instance.SavePlayerData();
    }

    /// <summary>
    /// Restores normal UI, music and background, rebuilds the current stage, restarts crew attacks
    /// and restarts the fairy and rate timers that EnterOverLimit cancelled.
    /// </summary>
    void DoExitOverLimit()
    {
        defaultBattleUiObj.SetActive(true);
        overLimitUiObj.SetActive(false);
        MainManager.Instance.OnInfoPage();
        GameManager.Instance.PlayRandomBGM();
        SetStage();
        overLimitBg.Stop();
        overLimitBg.gameObject.SetActive(false);
        currentBackgroundObj.SetActive(true);
        isOverLimit = false;

        overLimitStageFrameSprite.gameObject.SetActive(false);
        overLimitStageLabel.gameObject.SetActive(false);
        overLimitTimeSprite.gameObject.SetActive(false);
        for (int i = 0; i < crew.Length; i++)
        {
            if (crew[i] != null)
            {
                crew[i].StartAttack();
            }
        }


        Invoke("CloseLoading", 1f);
        StartWaitFairy();
        ShowRatePopup();
    }

    void CloseLoading()
    {
        UIManager.Instance.CloseLoading();
    }

    /// <summary>
    /// Uses the same positions and timings as the boss banner, with the stage number formatted into
    /// the "over_limit_stage" text.
    /// </summary>
    public void ShowOverLimitStage(int stage)
    {
        GameManager.Instance.PlayEffect("crew_add");
        overLimitStageLabel.text = string.Format(GameManager.Instance.GetText("over_limit_stage"), stage);
        overLimitStageFrameSprite.gameObject.SetActive(true);
        overLimitStageLabel.gameObject.SetActive(true);
        overLimitStageLabel.transform.localPosition = bossFailStartPos;
        overLimitStageFrameSprite.transform.localPosition = bossFailFrameStartPos;
        overLimitStageLabel.alpha = 1f;
        overLimitStageFrameSprite.alpha = 0.8f;
        overLimitStageLabel.transform.DOLocalMove(bossFailTargetPos, bossFailDuration * 0.4f).SetEase(Ease.OutElastic);
        overLimitStageFrameSprite.transform.DOLocalMove(bossFailFrameTargetPos, bossFailDuration * 0.4f).SetEase(Ease.OutElastic).OnComplete(() => HideOverLimitStage());
    }
    /// <summary>
    /// Same hold-and-fade timing as HideBossEffect, applied to the over-limit stage banner.
    /// </summary>
    void HideOverLimitStage()
    {
        DOTween.To(() => overLimitStageLabel.alpha, x => overLimitStageLabel.alpha = x, 0f, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f);
        DOTween.To(() => overLimitStageFrameSprite.alpha, x => overLimitStageFrameSprite.alpha = x, 0f, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f);
        overLimitStageLabel.transform.DOLocalMove(bossFailStartPos, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f).SetEase(Ease.InCubic);
        overLimitStageFrameSprite.transform.DOLocalMove(bossFailFrameStartPos, bossFailDuration * 0.4f).SetDelay(bossFailDuration * 0.7f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            overLimitStageLabel.gameObject.SetActive(false);
            bossFailFrameSprite.gameObject.SetActive(false);
        });
    }

}
