/*
 * Shows one crew member's portrait, stats, card gauge and three requirement checks, then runs the
 * summon or reinforce reveal. SetData fills the info page from a CrewData and calls SetInfoBtns.
 * SetInfoBtns reads the check results back from the check sprites' active state and stores each
 * button's enabled state in its sprite name. ClickUpgrade asks GameManager to summon or evolve. A
 * summon plays the player-and-crew dialogue in ShowSummon and waits for a tap before
 * ShowEvolveEffect, while a reinforce goes straight to that reveal. ShowMain reloads the crew and
 * returns to the info page.
 */
using DG.Tweening;
using UnityEngine;
using DG;
using DG.Tweening.Core;
using JsonFx.Json;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

/// <summary>
/// Popup showing one crew member's card count, cost checks and stats, then playing the summon or
/// reinforce reveal. CrewGrade.NONE marks a crew not yet summoned.
/// </summary>
public class CrewInfoPopup : Popup
{
    [Header("[Page1]")]
    public GameObject infoObj;
    public UITexture infoCharacterTexture;
    public UILabel infoLevelLabel;
    public UISprite infoCharacterBgSprite;
    public UISprite infoTypeIconSprite;
    public UISprite cardGaugeSprite;
    public UILabel infoNameLabel;
    public UILabel cardNumLabel;
    public UILabel infoStatLabel;
    public UILabel infoDescLabel;
    public UILabel evolveBtnLabel;
    public UILabel setBtnLabel;
    public UISprite setBtnSprite;
    public UISprite evolveBtnSprite;
    public Color disableLabelColor;
    public Color setLabelColor;
    public Color evolveLabelColor;
    /// <summary>
    /// Crew currently shown. ShowEvolveEffect replaces it with GameManager's updated copy after a
    /// successful summon or reinforce, so later stat reads see the new level and reinforce count.
    /// </summary>
    private CrewData thisData;

    public UILabel checkLabel1;
    public UILabel checkLabel2;
    public UILabel checkLabel3;
    public GameObject checkSprite1;
    public GameObject checkSprite2;
    public GameObject checkSprite3;

    public UISprite askBtnYesSprite;
    public GameObject reinforceObj;
    public UILabel reinforceLabel;
    /// <summary>
    /// The button's look doubles as its state: "popup button_01" means disabled, and ClickUpgrade
    /// and ClickSetCrew refuse clicks while their sprite has that name. This must run after the
    /// check sprites are set, because the evolve button reads them.
    /// </summary>
    private void SetInfoBtns()
    {
        // Only a summoned crew that is not mining can be set. The set/unset text is chosen
        // separately, from whether the crew already sits in a slot.
        if (thisData.grade == CrewGrade.NONE || GameManager.Instance.IsMiningCrew(thisData.id))
        {
            setBtnSprite.spriteName = "popup button_01";
            setBtnLabel.effectColor = disableLabelColor;
        }
        else
        {
            setBtnSprite.spriteName = "popup button_03";
            setBtnLabel.effectColor = setLabelColor;
        }

        if (GameManager.Instance.PlayerData.crewSlot.ContainsValue(thisData.id))
        {
            setBtnLabel.text = GameManager.Instance.GetText("unset_crew");
        }
        else
        {
            setBtnLabel.text = GameManager.Instance.GetText("set_crew");
        }

        // Summon or reinforce is offered only when all three requirements (cards, coin, badge)
        // pass.
        if (checkSprite1.activeSelf && checkSprite2.activeSelf && checkSprite3.activeSelf)
        {
            evolveBtnSprite.spriteName = "popup button_03";
            evolveBtnLabel.effectColor = evolveLabelColor;
        }
        else
        {
            evolveBtnSprite.spriteName = "popup button_01";
            evolveBtnLabel.effectColor = disableLabelColor;
        }

        if (thisData.grade == CrewGrade.NONE)
        {
            evolveBtnLabel.text = GameManager.Instance.GetText("summon");
        }
        else
        {
            evolveBtnLabel.text = GameManager.Instance.GetText("reinforce");
        }
    }
    public void SetData(CrewData data)
    {
        thisData = data;

        // Going back to the info page hides both reveal layers, so ShowMain can reuse this method
        // after a reveal.
        infoObj.SetActive(true);
        summonEffectObj.SetActive(false);
        summonObj.SetActive(false);

        infoCharacterTexture.mainTexture = Resources.Load(data.iconPath) as Texture2D;
        // Each of the three types picks a matching frame and icon; any other value leaves both
        // sprites as they were.
        switch (data.type)
        {
            case CrewType.MELEE:
                infoCharacterBgSprite.spriteName = "monster frame_01";
                infoTypeIconSprite.spriteName = "icon_sword";
                break;
            case CrewType.RANGE:
                infoCharacterBgSprite.spriteName = "monster frame_02";
                infoTypeIconSprite.spriteName = "icon_bow";
                break;
            case CrewType.MAGIC:
                infoCharacterBgSprite.spriteName = "monster frame_03";
                infoTypeIconSprite.spriteName = "icon_magic";
                break;
        }

        // The reinforce badge appears only once the crew has been reinforced at least once.
        if (data.reinforce > 0)
        {
            reinforceObj.SetActive(true);
            reinforceLabel.text = data.reinforce.ToString();
        }
        else
        {
            reinforceObj.SetActive(false);
        }
        infoNameLabel.text = GameManager.Instance.GetText(data.name);
        infoDescLabel.text = GameManager.Instance.GetText(data.desc);
        infoStatLabel.text = GetStatLabel();
        infoLevelLabel.text = "Lv " + data.level.ToString();
        // An unsummoned crew is drawn as a black silhouette.
        infoCharacterTexture.color = (data.grade == CrewGrade.NONE) ? Color.black : Color.white;
        // Summoning and reinforcing have separate card thresholds. For example, 7 cards against a
        // threshold of 10 fills the gauge to 0.7 and reads "7 / 10".
        int needCard = (data.grade == CrewGrade.NONE) ? GameManager.Instance.crewSummonRequireCard : GameManager.Instance.crewReinforceRequireCard;
        cardGaugeSprite.fillAmount = (float)data.currentCards / needCard;
        cardNumLabel.text = data.currentCards + " / " + needCard;


        checkSprite1.SetActive(thisData.currentCards >= needCard);
        checkLabel1.text = string.Format(GameManager.Instance.GetText("crew_check_card"), thisData.currentCards, needCard);

        // A summon costs the first level's cost from crewLevelStatModel; a reinforce uses a fixed
        // 10000000 coins.
        ulong needCoin = (data.grade == CrewGrade.NONE) ? GameManager.Instance.crewLevelStatModel[data.id][0].cost : 10000000;
        checkSprite2.SetActive(GameManager.Instance.PlayerData.coin >= needCoin);
        checkLabel2.text = string.Format(GameManager.Instance.GetText("crew_check_coin"), GameManager.Instance.GetNumText(GameManager.Instance.PlayerData.coin), GameManager.Instance.GetNumText(needCoin));

        // Summoning requires zero badges. Reinforcing asks GameManager for the amount tied to the
        // current reinforce count.
        int needBadge = 0;
        if (data.grade != CrewGrade.NONE)
        {
            needBadge = GameManager.Instance.GetCrewReinforRequireBadge(thisData.reinforce);
        }
        checkSprite3.SetActive(GameManager.Instance.PlayerData.badge >= needBadge);
        checkLabel3.text = string.Format(GameManager.Instance.GetText("crew_check_badge"), GameManager.Instance.PlayerData.badge, needBadge);

        // Runs last because it reads the check sprites set just above.
        SetInfoBtns();
    }

    /// <summary>
    /// Reveal-screen variant: shows the level's base attack with the reinforce bonus in red
    /// brackets. The bonus is 10% of base attack per reinforce, truncated, plus 10 per reinforce.
    /// For example, atk 200 with reinforce 3 gives (ulong)(200 * 0.3f) + 30 = 60 + 30 = 90.
    /// </summary>
    private string GetReinforceStatLabel()
    {
        // Level is 1-based while the per-crew stat list is 0-based, hence level - 1.
        LevelStatData levelData = GameManager.Instance.crewLevelStatModel[thisData.id][thisData.level - 1];

        ulong reinforceAtk = levelData.atk;

        ulong bonusAtk = (ulong)((float)reinforceAtk * ((float)thisData.reinforce*0.1f)) + ((ulong)thisData.reinforce*10);

        string label = GameManager.Instance.GetText("stat_name_atk") + " " + GameManager.Instance.GetNumText(reinforceAtk) + "(+[ff0000]" + GameManager.Instance.GetNumText(bonusAtk) + "[-])";

        // The critical rate is stored as a fraction, so 0.15 prints as 15%.
        label += "\n" + GameManager.Instance.GetText("critical") + " " + Mathf.RoundToInt(levelData.cri * 100) + "%";


        return label;
    }
    /// <summary>
    /// Info-page variant: uses the same formula as GetReinforceStatLabel but folds the bonus into
    /// one number, so atk 200 with reinforce 3 shows 290.
    /// </summary>
    private string GetStatLabel()
    {
        LevelStatData levelData = GameManager.Instance.crewLevelStatModel[thisData.id][thisData.level - 1];

        ulong reinforceAtk = levelData.atk + (ulong)((float)levelData.atk * ((float)thisData.reinforce * 0.1f)) + ((ulong)thisData.reinforce*10);

        string label = GameManager.Instance.GetText("stat_name_atk") + " "+GameManager.Instance.GetNumText(reinforceAtk);

        label += "\n" + GameManager.Instance.GetText("critical") + " " + Mathf.RoundToInt(levelData.cri * 100) + "%";

        return label;
    } 


    public void ClickUpgrade()
    {
        // A disabled sprite name means a check failed, so nothing is spent.
        if (evolveBtnSprite.spriteName == "popup button_01") return;
        if (thisData.grade == CrewGrade.NONE)
        {
            // The reveal plays only if GameManager reports that the summon went through.
            if (GameManager.Instance.SummonCrew(thisData))
            {
                if (TutorialManager.Instance != null) TutorialManager.Instance.Next();
                ShowSummon();
            }
        }
        else
        {
            if (GameManager.Instance.EvolveCrew(thisData))
            {
                ShowEvolveEffect();
            }
        }
    }

    public void ClickSetCrew()
    {
        if (setBtnSprite.spriteName == "popup button_01") return;
        // The popup closes straight after, so the info page is not redrawn for the new slot state.
        GameManager.Instance.SetCrew(thisData.id);
        Close();
    }

    public override void Close()
    {
        base.Close();
        // The tutorial advances after the popup closes, including when Close is reached through
        // ClickSetCrew.
        if (TutorialManager.Instance != null) TutorialManager.Instance.Next();
    }

    public void ClickMemeory1()
    {
    }

    public void ClickMemeory2()
    {
    }

    public void ClickMemeory3()
    {
    }

    public void ClickMemeory4()
    {
    }

    public void ClickMemeory5()
    {
    }


    [Header("[소환] [성장]")]
    public GameObject summonEffectObj;
    public GameObject summonObj;


    public void OnCheat()
    {

    }

    /// <summary>
    /// First half of the summon sequence: hides the info page and stages the player and crew frames
    /// for a short dialogue.
    /// </summary>
    private void ShowSummon()
    {
        infoObj.SetActive(false);

        playerCharacter.SetPlayerCharacter();

        // The animation is built once from the crew prefab's waitAni and kept. It is put on layer
        // 15 under the dialogue parent and mirrored by the -1 x scale.
        if (waitAni == null)
        {
            GameObject obj = Resources.Load(thisData.path) as GameObject;
            GameObject ani = (GameObject)Instantiate(obj.GetComponent<Character>().waitAni.gameObject);
            waitAni = ani.GetComponent<AfterEffectAnimation>();
            ani.SetActive(true);
            GameManager.Instance.SetLayerChild(ani, 15);
            ani.transform.parent = summonEffectCrewParent;
            ani.transform.localScale = new Vector3(-1, 1, 1);
        }
        Vector3 crewPosition = Vector3.zero;
        // Looks up the crew's stage position by id; a crew missing from crewPos stays at the
        // origin.
        for (int i = 0; i < crewPos.Length; i++)
        {
            if (crewPos[i].id == thisData.id)
            {
                crewPosition = crewPos[i].pos;
                break;
            }
        }
        waitAni.transform.localPosition = crewPosition;
        playerChatLabel.text = string.Format(GameManager.Instance.GetText("player_summon_comment"), GameManager.Instance.GetText(thisData.name));
        crewChatLabel.text = GameManager.Instance.GetText(thisData.summonComment);

        // Four chained 0.5 second steps take about two seconds: the player frame slides in, the
        // player balloon fades in, the crew frame slides in and the crew balloon fades in. Only
        // after the last step can ClickSummonEffect proceed.
        isCompleteAni = false;
        summonEffectObj.SetActive(true);
        playerFrameTransform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InCirc).OnComplete(() =>
        {
            DOTween.To(() => playerChatBalloon.alpha, x => playerChatBalloon.alpha = x, 1, 0.5f).OnComplete(() =>
            {
                crewFrameTransform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InCirc).OnComplete(() =>
                {
                    DOTween.To(() => crewChatBalloon.alpha, x => crewChatBalloon.alpha = x, 1, 0.5f).OnComplete(() =>
                    {
                        isCompleteAni = true;
                    });
                });
            });
        });
    }

    public void ClickSummonEffect()
    {
        // Taps during the dialogue animation are ignored.
        if (!isCompleteAni) return;

        ShowEvolveEffect();
    }

    /// <summary>
    /// The reveal shown after both a summon and a reinforce.
    /// </summary>
    private void ShowEvolveEffect()
    {
        if (TutorialManager.Instance != null) TutorialManager.Instance.Next();

        infoObj.SetActive(false);
        summonEffectObj.SetActive(false);
        summonObj.SetActive(true);

        // After a plain reinforce ShowSummon never ran, so the animation may still need creating
        // here.
        if (waitAni == null)
        {
            GameObject obj = Resources.Load(thisData.path) as GameObject;
            GameObject ani = (GameObject)Instantiate(obj.GetComponent<Character>().waitAni.gameObject);
            waitAni = ani.GetComponent<AfterEffectAnimation>();
        }

        waitAni.gameObject.SetActive(true);
        // Moves it from the dialogue stage to the reveal stage and resets the mirrored scale set
        // by ShowSummon.
        waitAni.transform.parent = upgradeCrewParent;
        waitAni.transform.localScale = Vector3.one;
        waitAni.transform.localPosition = Vector3.zero;
        GameManager.Instance.SetLayerChild(waitAni.gameObject, 15);


        GameManager.Instance.PlayOneShotBGM("boss_clear");

        // Fetched before thisData is replaced, because the title branch below must still see the
        // old grade to tell a summon from a reinforce.
        CrewData upgradedData = GameManager.Instance.GetCrewData(thisData.id);

        if (thisData.grade == CrewGrade.NONE)
        {
            upgradeTitleSprite.spriteName = "colleague";
            upgradeDescLabel.text = string.Format(GameManager.Instance.GetText("crew_summon_success"), GameManager.Instance.GetText(thisData.name));
        }
        else
        {
            upgradeTitleSprite.spriteName = "consolidation";
            upgradeDescLabel.text = string.Format(GameManager.Instance.GetText("crew_reinforce_success"), GameManager.Instance.GetText(thisData.name));
        }

        thisData = upgradedData;
        // Reads the updated thisData, so the stats show the new reinforce count.
        upgradeStatLabel.text = GetReinforceStatLabel();

        upgradeTitleSprite.MakePixelPerfect();
        upgradeTitleSprite.alpha = 0;
        DOTween.To(() => upgradeTitleSprite.alpha, x => upgradeTitleSprite.alpha = x, 1, 1);
        // The title shrinks from 5x to normal size with a bounce while fading in over one second.
        upgradeTitleSprite.transform.localScale = new Vector3(5, 5, 5);
        upgradeTitleSprite.transform.DOScale(1f, 1).SetEase(Ease.OutBounce);

        upgradeHaloSprite.alpha = 0;
        DOTween.To(() => upgradeHaloSprite.alpha, x => upgradeHaloSprite.alpha = x, 1f, 2);
        SpinHalo();

        upgradeCrewTexture.alpha = 0;
        DOTween.To(() => upgradeCrewTexture.alpha, x => upgradeCrewTexture.alpha = x, 1, 0.5f);
        upgradeCrewTexture.transform.localScale = Vector3.zero;
        // Particles fire only once the crew image finishes scaling in.
        upgradeCrewTexture.transform.DOScale(1f, 1).SetEase(Ease.InOutElastic).OnComplete(() =>
        {
            upgradeParticle.Play();
        });
    }

    /// <summary>
    /// Restarts itself on completion for an endless 12-second spin. It stops once the halo is
    /// deactivated; a new reveal kills the running lap, so only one spin runs.
    /// </summary>
    private void SpinHalo()
    {
        if (!upgradeHaloSprite.gameObject.activeSelf) return;
        if (haloSpin != null) haloSpin.Kill();
        upgradeHaloSprite.transform.localEulerAngles = Vector3.zero;
        haloSpin = DOTween.To(() => upgradeHaloSprite.transform.localEulerAngles, x => upgradeHaloSprite.transform.localEulerAngles = x, new Vector3(0, 0, -360), 12).SetEase(Ease.Linear).OnComplete(SpinHalo);
    }
    /// <summary>
    /// Back from the reveal: reloads the crew so the info page shows the new cards, checks and
    /// buttons.
    /// </summary>
    public void ShowMain()
    {
        SetData(GameManager.Instance.GetCrewData(thisData.id));
        if (TutorialManager.Instance != null) TutorialManager.Instance.Next();
    }

    [Header("[연출]")]
    public Transform summonEffectCrewParent;

    /// <summary>
    /// Per-crew positions for the summon dialogue, matched by id.
    /// </summary>
    public CrewPosData[] crewPos;
    public Transform playerFrameTransform;
    public Transform crewFrameTransform;
    public UISprite playerChatBalloon;
    public UISprite crewChatBalloon;
    public UILabel playerChatLabel;
    public UILabel crewChatLabel;

    public CharacterPartsManager playerCharacter;
    /// <summary>
    /// False while the dialogue tweens run; gates ClickSummonEffect.
    /// </summary>
    private bool isCompleteAni;

    [Header("[강화완료]")]
    public UISprite upgradeTitleSprite;
    public UILabel upgradeDescLabel;
    public UILabel upgradeStatLabel;
    public UITexture upgradeCrewTexture;
    public UISprite upgradeHaloSprite;
    /// <summary>
    /// Current halo lap, kept so SpinHalo can kill it before starting another.
    /// </summary>
    private Tweener haloSpin;
    public Transform upgradeCrewParent;

    /// <summary>
    /// Crew animation shared by the dialogue and the reveal; created on first use.
    /// </summary>
    private AfterEffectAnimation waitAni;
    public ParticleSystem upgradeParticle;
}
