/*
 * Drives the fever gauge. The gauge bobs up and down all the time, shows a clamped fill and fades
 * in or out. While fever runs, it pulses two bling sprites and spins one. StartFever is guarded by
 * isStartFever. OverFever only hides feverObj, and each loop stops at its next restart because it
 * checks feverObj.activeSelf.
 */
using UnityEngine;
using DG.Tweening;

public class FeverMeterObject : MonoBehaviour
{

    public UISprite gauge;
    public float current;
    public GameObject feverObj;
    public UISprite sprite;
    public UISprite blingSprite;
    public UISprite blingBgSprite;
    private bool isStartFever = false;
    private Tweener fadeTween, blingTween, blingBgTween, rotTween;

    public float blingDuration;
    public float rotDuration;

    // Use this for initialization
    void Start()
    {
        // Bounce never ends: it moves between y -320 and -327, taking 0.4 s each way.
        Bounce();
    }

    private void Bounce()
    {
        transform.DOLocalMoveY(-320, 0.4f).SetEase(Ease.Linear).OnComplete(() => {
            transform.DOLocalMoveY(-327, 0.4f).SetEase(Ease.Linear).OnComplete(() => {
                Bounce();
            });
        });
    }

    public void SetMeter(float percent)
    {
        // Out-of-range input is clamped, so 1.3 fills fully and -0.2 empties the gauge.
        if(percent < 0)
        {
            percent = 0;
        }
        else if (percent > 1)
        {
            percent = 1;
        }
        current = percent;
        gauge.fillAmount = current;
    }

    public void Show(bool show)
    {
        // Without this kill, a quick hide then show would let the hide's OnComplete deactivate the
        // meter after it was shown.
        if (fadeTween != null) fadeTween.Kill();
        if (show)
        {
            gameObject.SetActive(true);
            // The fade starts from the current alpha, so an interrupted fade-out continues
            // smoothly back up to 1 over 1 s.
            fadeTween = DOTween.To(() => sprite.alpha, (x) => sprite.alpha = x, 1, 1);
        }
        else
        {
            fadeTween = DOTween.To(() => sprite.alpha, (x) => sprite.alpha = x, 0, 1).OnComplete(() => gameObject.SetActive(false));
        }
    }

    public void StartFever()
    {
        if(isStartFever)
        {
            return;
        }
        isStartFever = true;
        // Loops from a fever that has just ended may still be on their last pass.
        if (blingTween != null) blingTween.Kill();
        if (blingBgTween != null) blingBgTween.Kill();
        if (rotTween != null) rotTween.Kill();
        feverObj.SetActive(true);
        Bling();
        BlingBg();
        RotatingBling();
    }

    void Bling()
    {
        if(!feverObj.activeSelf)
        {
            return;
        }
        // Each pass starts from 0, so one pulse lasts twice blingDuration.
        blingSprite.alpha = 0;
        blingTween = DOTween.To(() => blingSprite.alpha, (x) => blingSprite.alpha = x, 1, blingDuration).OnComplete(() =>
        {
            blingTween = DOTween.To(() => blingSprite.alpha, (x) => blingSprite.alpha = x, 0, blingDuration).OnComplete(() => Bling());
        });
    }
    void BlingBg()
    {
        if (!feverObj.activeSelf)
        {
            return;
        }
        blingBgSprite.alpha = 0;
        blingBgTween = DOTween.To(() => blingBgSprite.alpha, (x) => blingBgSprite.alpha = x, 1, blingDuration).OnComplete(() =>
        {
            blingBgTween = DOTween.To(() => blingBgSprite.alpha, (x) => blingBgSprite.alpha = x, 0, blingDuration).OnComplete(() => BlingBg());
        });
    }

    void RotatingBling()
    {
        if (!feverObj.activeSelf)
        {
            return;
        }
        // Resetting to zero makes each pass a full 0 → 360 turn at a steady rate over rotDuration.
        blingSprite.transform.localEulerAngles = Vector3.zero;
        rotTween = DOTween.To(() => blingSprite.transform.localEulerAngles, (x) => blingSprite.transform.localEulerAngles = x, new Vector3(0, 0, 360), rotDuration).SetEase(Ease.Linear).OnComplete(() =>  RotatingBling());
    }

    public void OverFever()
    {
        // Clearing the flag lets the next StartFever run again. The tweens are not killed here, so
        // each one finishes its current pass.
        isStartFever = false;
        feverObj.SetActive(false);
    }
}
