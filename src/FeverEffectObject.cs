/*
 * Loops one fever sprite: it rises 2 units from its starting local position while stretching in Y
 * and pinching in X. Each rise restarts the cycle on completion. StartTween schedules the first
 * cycle after delay, and OverTween or deactivation ends the loop.
 */
using UnityEngine;
using DG.Tweening;

public class FeverEffectObject : MonoBehaviour {

    public float delay;

    private float duration = 0.7f;

    private Vector3 startPos;

    Tweener riseTweener;
    Tweener scaleYTweener;
    Tweener scaleXTweener;

    public void StartTween() {
        if(riseTweener != null) {
            riseTweener.Kill(false);
        }
        if(scaleYTweener != null) {
            scaleYTweener.Kill(false);
        }
        if(scaleXTweener != null) {
            scaleXTweener.Kill(false);
        }
        // A Y scale of 0 keeps the sprite flat during the delay before the first cycle.
        transform.localScale = new Vector3(1, 0, 1);

        CancelInvoke("RepeatTween");
        Invoke("RepeatTween", delay);
    }

    // Use this for initialization
    void Start() {
        // The rest position is captured once, before the object hides itself.
        startPos = transform.localPosition;
        gameObject.SetActive(false);
    }

    public void OverTween() {
        CancelInvoke("RepeatTween");

        if(riseTweener != null) {
            riseTweener.Kill(false);
        }
        if(scaleYTweener != null) {
            scaleYTweener.Kill(false);
        }
        if(scaleXTweener != null) {
            scaleXTweener.Kill(false);
        }
    }

    private void RepeatTween() {

        // Once the object is inactive, the OnComplete chain stops here.
        if(!gameObject.activeSelf) {
            return;
        }

        transform.localPosition = startPos;
        transform.localScale = new Vector3(1, 0, 1);
        // SetRelative moves the sprite 2 units up from startPos. Its completion restarts the cycle
        // every 0.7 s.
        riseTweener = transform.DOLocalMoveY(2.0f, duration).SetRelative(true).OnComplete(() => RepeatTween());
        scaleYTweener = transform.DOScaleY(1, duration * 0.9f).SetEase(Ease.Linear);
        // X scale goes 1 → 0 → 1 → 0 in three 0.21 s steps (0.63 s), the same time Y takes to
        // reach 1, and ends flat just before the 0.7 s rise completes.
        scaleXTweener = transform.DOScaleX(0, duration * 0.3f).SetEase(Ease.InCirc).OnComplete(() => 
            scaleXTweener = transform.DOScaleX(1, duration * 0.3f).SetEase(Ease.OutCirc).OnComplete(() =>
                    scaleXTweener = transform.DOScaleX(0, duration * 0.3f).SetEase(Ease.InCirc)));
    }
}
