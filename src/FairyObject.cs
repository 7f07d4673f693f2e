/*
 * Runs a clickable fairy that hops between random preset positions. Fly places it and schedules
 * NextPosition, which reschedules itself every showDuration seconds until totalShowCount is
 * reached. Then it hides the fairy and calls BattleManager.StartWaitFairy. A click hides the fairy
 * and reports it to BattleManager, or advances the tutorial when tutorial mode is on. In tutorial
 * mode the fairy sits at a fixed spot while a thumb hint blinks.
 */
using UnityEngine;
using DG.Tweening;

public class FairyObject : MonoBehaviour {

    public Vector3[] showPositions;
    public float showDuration = 2;
    public int totalShowCount = 5;
    private int currentShowCount = 0;

	private bool isTuto;
	public GameObject thumbIconObj;

    void Start () {
    }



    public void Fly () {

		// Fly leaves tutorial mode first, stopping the thumb blink and clearing isTuto.
		thumbIconObj.SetActive(false);
		CancelInvoke("BlingThumb");
		isTuto = false;

		CancelInvoke("NextPosition");
        gameObject.SetActive(true);
        currentShowCount = 0;
        // showPositions must be non-empty. The int Random.Range excludes its upper bound, so every
        // index is valid.
        int posIndex = Random.Range(0, showPositions.Length);
        transform.localPosition = showPositions[posIndex];
        Invoke("NextPosition", showDuration);
    }

    void NextPosition() {
        int posIndex = Random.Range(0, showPositions.Length);
        transform.DOLocalMove(showPositions[posIndex], 0.2f);
        // With totalShowCount 5, NextPosition runs six times. The sixth run starts a move and then
        // hides the fairy right away.
        if(currentShowCount < totalShowCount) {
            currentShowCount++;
            Invoke("NextPosition", showDuration);
        } else {
            gameObject.SetActive(false);
            BattleManager.Instance.StartWaitFairy();
        }
    }

    public void ClickFairy() {

		if(isTuto) {

			gameObject.SetActive(false);
			TutorialManager.Instance.Next();

			return;
		}

		// Cancelling stops a pending NextPosition from later calling StartWaitFairy after the
		// click has already been reported.
		CancelInvoke("NextPosition");
        gameObject.SetActive(false);
        BattleManager.Instance.ClickFairyObj();
    }

	public void SetTutorial()
	{
		isTuto = true;

		transform.localPosition = new Vector3(0, -338, 0);

		gameObject.SetActive(true);

		thumbIconObj.SetActive(true);
		// Cancelling first keeps repeated SetTutorial calls from stacking several blink loops.
		CancelInvoke("BlingThumb");
		Invoke("BlingThumb", 0.5f);
	}

	public void ResetTutorial()
	{
		isTuto = false;
		gameObject.SetActive(false);
		thumbIconObj.SetActive(false);
	}

	void BlingThumb()
	{
		// Toggles the thumb hint every 0.5 s and reschedules itself until Fly cancels it.
		thumbIconObj.SetActive(!thumbIconObj.activeSelf);
		Invoke("BlingThumb", 0.5f);
	}


	public void CoinEffect()
	{
		
	}
}
