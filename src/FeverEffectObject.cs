using UnityEngine;
using DG.Tweening;

/// <summary>
/// One rising fever particle. It climbs 2 units in 0.7 s while its Y scale grows from 0 and its X
/// scale pinches, opens and pinches again, then it resets to startPos and repeats.
/// </summary>
public class FeverEffectObject : MonoBehaviour {

    public float delay;

    private float duration = 0.7f;

    private Vector3 startPos;

    Tweener tweener1;
    Tweener tweener2;
    Tweener tweener3;

    public void StartTween() {
        if(tweener1 != null) {
            tweener1.Kill(false);
        }
        if(tweener2 != null) {
            tweener2.Kill(false);
        }
        if(tweener3 != null) {
            tweener3.Kill(false);
        }
        // The object is flattened to zero height until RepeatTween runs after delay seconds.
        transform.localScale = new Vector3(1, 0, 1);

        CancelInvoke("RepeatTween");
        Invoke("RepeatTween", delay);
    }

    // Use this for initialization
    void Start() {
        // The start position is taken before any tween moves the object. Each cycle snaps back
        // here, so the relative rise never accumulates.
        startPos = transform.localPosition;
        gameObject.SetActive(false);
    }

    public void OverTween() {
        CancelInvoke("RepeatTween");

        if(tweener1 != null) {
            tweener1.Kill(false);
        }
        if(tweener2 != null) {
            tweener2.Kill(false);
        }
        if(tweener3 != null) {
            tweener3.Kill(false);
        }
    }

    private void RepeatTween() {

        // Stops the loop once the object has been deactivated.
        if(!gameObject.activeSelf) {
            return;
        }

        transform.localPosition = startPos;
        transform.localScale = new Vector3(1, 0, 1);
        tweener1 = transform.DOLocalMoveY(2.0f, duration).SetRelative(true).OnComplete(() => RepeatTween());
        tweener2 = transform.DOScaleY(1, duration * 0.9f).SetEase(Ease.Linear);
        // The three X-scale phases each last 0.3 × 0.7 = 0.21 s, 0.63 s in all, which fits inside
        // the 0.7 s rise.
        tweener3 = transform.DOScaleX(0, duration * 0.3f).SetEase(Ease.InCirc).OnComplete(() => 
            tweener3 = transform.DOScaleX(1, duration * 0.3f).SetEase(Ease.OutCirc).OnComplete(() =>
                    tweener3 = transform.DOScaleX(0, duration * 0.3f).SetEase(Ease.InCirc)));
    }
}
