/*
 * Floating labels rise and fade over the battle. The damage overload colours the label by type and
 * shrinks it from initScale to defaultScale. It then rises and fades, and at the end it
 * deactivates itself and hands itself back through BattleManager.SetDisableDamageLabel. The
 * colour-and-text overload rises, grows and fades, but it never calls DestroyObject, so that label
 * stays active after it fades.
 */
using UnityEngine;
using DG.Tweening;

public class DamageLabel : MonoBehaviour
{

    public UILabel label;

    public float movingHeight;
    public float movingHeightCri;
    public float duration;

    public Color labelColorPlayer;
    public Color labelColorPlayerBottom;

    public Color labelColorPlayerCritical;
    public Color labelColorPlayerCriticalBottom;

    public Color labelColorCrew;
    public Color labelColorCrewBottom;

    public float initScale = 0.1f;
    public float defaultScale = 0.03f;
    public float initDuration = 0.2f;

    public void SetLabel(Vector3 pos, ulong damage, DamageLabelType type)
    {
        gameObject.SetActive(true);

        // A type not handled here keeps the colours left by the label's previous use.
        switch (type)
        {
            case DamageLabelType.PLAYER:
                label.color = labelColorPlayer;
                label.gradientBottom = labelColorPlayerBottom;
                break;
            case DamageLabelType.CRITICAL:
                label.color = labelColorPlayerCritical;
                label.gradientBottom = labelColorPlayerCriticalBottom;
                break;
            case DamageLabelType.CREW:
                label.color = labelColorCrew;
                label.gradientBottom = labelColorCrewBottom;
                break;
        }

        transform.localPosition = pos;
        // A critical hit adds a first line, so 1500 damage shows "CRITICAL!!" above "1500".
        label.text = (type == DamageLabelType.CRITICAL) ? "CRITICAL!!\n" + damage.ToString() : damage.ToString();
        // With the defaults, the label starts at scale 0.1 and shrinks to 0.03 over 0.2 s before
        // it starts to rise.
        transform.localScale = new Vector3(initScale, initScale, 1);

        DOTween.To(() => transform.localScale, (x) =>
            transform.localScale = x, 
                new Vector3(defaultScale, defaultScale, 1), initDuration).
                    OnComplete(() =>{
                        // The rise target is read from the y the label has when the shrink ends.
                        // Critical labels use movingHeightCri and the others use movingHeight.
                        transform.DOLocalMoveY((type == DamageLabelType.CRITICAL) ? transform.localPosition.y + movingHeightCri : transform.localPosition.y + movingHeight, duration);
                        // ToAlpha changes only the alpha channel. This fade's completion is the
                        // only place that returns the label to BattleManager.
                        DOTween.ToAlpha(() => label.color, (x) => label.color = x, 0, duration).SetEase(Ease.Linear)
                            .OnComplete(this.DestroyObject);
                    });
    }

    public void SetLabel(Color color, Vector3 pos, string text)
    {
        gameObject.SetActive(true);

        label.color = color;
        // The bottom gradient is 0.2 darker in each RGB channel with alpha unchanged, so (1, 0.5,
        // 0.3) gives (0.8, 0.3, 0.1).
        label.gradientBottom = color - new Color(0.2f, 0.2f, 0.2f, 0);
        transform.localScale = new Vector3(0.5f, 0.5f, 1);
        // This overload places the label by world position, while the damage overload sets
        // localPosition.
        transform.position = pos;
        label.text = text;

        // The rise target is computed from the local y that results from the world position set
        // above.
        transform.DOLocalMoveY(transform.localPosition.y + movingHeight, duration);
        transform.DOScale(Vector3.one, duration);
        DOTween.ToAlpha(() => label.color, (x) => label.color = x, 0, duration).SetEase(Ease.InCirc);
    }

    private void DestroyObject()
    {
        gameObject.SetActive(false);
        BattleManager.Instance.SetDisableDamageLabel(this);
    }
}
