/*
 * Runs the recall flow. Start checks the cleared stage against 100 to show either the recall offer
 * with its badge and coin bonus or a not-enough-stage notice. OnRecall, once
 * GameManager.CheckRecall passes, plays a summon scene with a random owned crew member and a chain
 * of tweens. OnRecallComplete accepts the final tap only after that chain finishes, and calls
 * DoRecall at most once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RecallPopup : Popup
{
    public UILabel titleLabel;
    public UILabel rewardLabel1;
    public UILabel rewardLabel2;
    public UILabel descLabel;
    public UILabel btnConfirmLabel;
    public UILabel btnNoLabel;
    public UILabel btnYesLabel;
    public GameObject confirmObj;
    public GameObject recallObj;
    public GameObject messageObj;
    public GameObject effectObj;

    //recall ani
    public CharacterPartsManager playerCharacter;
    public Transform summonEffectCrewParent;
    public CrewPosData[] crewPos;
    public Transform playerFrameTransform;
    public Transform crewFrameTransform;
    public UISprite playerChatBalloon;
    public UISprite crewChatBalloon;
    public UILabel playerChatLabel;
    public UILabel crewChatLabel;

    /// <summary>
    /// Set true only at the end of the tween chain in ShowSummon; it gates OnRecallComplete.
    /// </summary>
    bool isCompleteAni = false;
    /// <summary>
    /// Latches after the first accepted completion so repeated taps cannot call DoRecall twice.
    /// </summary>
    bool isDoRecall = false;

    public override void Start()
    {
        base.Start();

        GameManager.Instance.adManager.ShowBanner(true);

        btnConfirmLabel.text = GameManager.Instance.GetText("confirm");
        btnNoLabel.text = GameManager.Instance.GetText("no");
        btnYesLabel.text = GameManager.Instance.GetText("yes");
        titleLabel.text = GameManager.Instance.GetText("recall");
        int stage = GameManager.Instance.PlayerData.cleardStage;
        // Example: cleardStage 99 shows the not-enough notice and the confirm button; 100 or more
        // shows the bonus amounts and the yes/no buttons.
        if (stage >= 100)
        {
            rewardLabel1.text = GameManager.Instance.GetText("recall_reward1");
            // The localized format text receives the badge bonus as {0} and the coin bonus as {1},
            // both computed from the cleared stage.
            rewardLabel2.text = string.Format(GameManager.Instance.GetText("recall_reward2_num"), GameManager.Instance.GetRecallBonusBadge(stage), GameManager.Instance.GetRecallBonusCoin(stage));

            descLabel.text = GameManager.Instance.GetText("recall_ask");
            recallObj.SetActive(true);
            confirmObj.SetActive(false);
        }
        else
        {
            rewardLabel1.text = GameManager.Instance.GetText("recall_reward1");
            rewardLabel2.text = GameManager.Instance.GetText("recall_reward2");

            descLabel.text = GameManager.Instance.GetText("recall_not_enough_stage");
            recallObj.SetActive(false);
            confirmObj.SetActive(true);
        }
    }
	
    public void OnRecall()
    {
        if (!GameManager.Instance.CheckRecall()) return;
        ShowSummon();
    }

    private void ShowSummon()
    {
        messageObj.SetActive(false);
        playerCharacter.SetPlayerCharacter();

        List<int> ids = new List<int>();
        // Collects ids of crew whose grade is above zero; the summoned character is drawn from
        // these.
        foreach (KeyValuePair<string, CrewInfo> pair in GameManager.Instance.PlayerData.crewData)
        {
            if (pair.Value.grade > 0)
            {
                ids.Add(pair.Value.id);
            }
        }
        // Random.Range with ints excludes the upper bound, so the index falls between 0 and
        // ids.Count - 1.
        CrewData crewData = GameManager.Instance.GetCrewData(ids[UnityEngine.Random.Range(0, ids.Count)]);
        GameObject loadObj = Resources.Load(crewData.path) as GameObject;
        // Only the prefab's wait-animation object is cloned, not the whole character prefab.
        GameObject go = Instantiate(loadObj.GetComponent<Character>().waitAni.gameObject);

        Vector3 pos = Vector3.zero;
        // Looks up a per-crew offset by id; a crew member with no entry stays at the parent's
        // origin.
        for (int i = 0; i < crewPos.Length; i++)
        {
            if (crewPos[i].id == crewData.id)
            {
                pos = crewPos[i].pos;
                break;
            }
        }
        go.SetActive(true);
        GameManager.Instance.SetLayerChild(go, 15);
        go.transform.parent = summonEffectCrewParent;
        // A negative x scale mirrors the character horizontally.
        go.transform.localScale = new Vector3(-1, 1,1);
        go.transform.localPosition = pos;

        playerChatLabel.text = GameManager.Instance.GetText("player_recall_ment");
        crewChatLabel.text = GameManager.Instance.GetText(crewData.recallComment);

        isCompleteAni = false;
        effectObj.SetActive(true);
        // Four tweens run in sequence, each 0.5 s: the player frame slides to x = 0, the player
        // balloon fades in, the crew frame slides in, and the crew balloon fades in. About 2 s
        // later isCompleteAni becomes true.
        playerFrameTransform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.InCirc).OnComplete(() => {
            DOTween.To(() => playerChatBalloon.alpha, (x) => playerChatBalloon.alpha = x, 1f, 0.5f).OnComplete(() => {
                crewFrameTransform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.InCirc).OnComplete(() => {
                    DOTween.To(() => crewChatBalloon.alpha, (x) => crewChatBalloon.alpha = x, 1f, 0.5f).OnComplete(() => {
                        isCompleteAni = true;
                    });
                });
            });
        });
    }

    public void OnRecallComplete()
    {
        if (!isCompleteAni || isDoRecall) return;
        isDoRecall = true;
        GameManager.Instance.DoRecall(); 
        Close();
    }
}
