/*
 * Shows a buff icon picked by crew type, or a time icon, and keeps the bling sprite pulsing until
 * FinishBuff hides it. SetBuff and SetTime both activate the object, set the icon and restart the
 * pulse. The blingTween field holds the current fade, so a later call or FinishBuff can kill it.
 */
using UnityEngine;
using DG.Tweening;

public class CrewTypeBuffEffect : MonoBehaviour {

    public UISprite icon;
    public UISprite bling;
    Tweener blingTween;

    public void SetBuff(CrewType type) {
        gameObject.SetActive(true);
        // A type outside these three cases keeps whatever sprite name the icon already had.
        switch(type) {
            case CrewType.MELEE:
                icon.spriteName = "icon_sword";
                break;
            case CrewType.RANGE:
                icon.spriteName = "icon_bow";
                break;
            case CrewType.MAGIC:
                icon.spriteName = "icon_magic";
                break;
        }
        BlingLight();
    }
    public void SetTime() {
        gameObject.SetActive(true);
        icon.spriteName = "icon_time";
        BlingLight();
    }

    /// <summary>
    /// This loops until the next call or FinishBuff kills it: each fade-in ends by calling BlingLight
    /// again. The null checks stop the chain once the object or sprite has been destroyed.
    /// </summary>
    void BlingLight() {
        if(gameObject == null || bling == null) {
            return;
        }

        if(blingTween != null) blingTween.Kill();
        // Each restart begins at full brightness, so the pulse goes 1 → 0 → 1 over one second.
        bling.alpha = 1;
        blingTween = DOTween.To(() =>
            bling.alpha,
            (x) =>
                bling.alpha = x,
            0f, 0.5f).OnComplete(() => {
                if(gameObject == null || bling == null) {
                    return;
                }
                blingTween = DOTween.To(() =>
                bling.alpha,
                (x) =>
                    bling.alpha = x,
                1f, 0.5f).OnComplete(() => BlingLight());
            });
    }
    public void FinishBuff() {
        // Killing the pending fade also drops its OnComplete, so BlingLight does not reschedule
        // itself on the hidden object.
        if(blingTween != null) blingTween.Kill();
        gameObject.SetActive(false);
    }

    public void OnClickCrew() {
    }
    public void OnClickTime() {
    }

}
