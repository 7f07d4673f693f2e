/*
 * Shows a localised skill message in a bubble at a world position, then fades the bubble sprite
 * out.
 */
using UnityEngine;
using DG.Tweening;

public class SkillSpeechBubble : MonoBehaviour
{

    public UISprite skillBubbleSprite;

    public UILabel skillLabel;

    public void Show(Vector3 pos, string message)
    {
        gameObject.SetActive(true);
        skillBubbleSprite.alpha = 1;
        skillLabel.text = GameManager.Instance.GetText(message);
        transform.position = pos;
        // The fade starts after 1 s and lasts 1 s; the label and object stay active.
        DOTween.To(() => skillBubbleSprite.alpha, x => skillBubbleSprite.alpha = x, 0f, 1f).SetDelay(1.0f);
    }
}
