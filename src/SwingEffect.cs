/*
 * Plays a pooled swing sprite at twice the given scale. Its alpha rises over 0.2s and falls over
 * 0.8s, then it deactivates and hands itself back through BattleManager.SetDisableSwingEffect.
 */
using UnityEngine;
using DG.Tweening;

public class SwingEffect : MonoBehaviour {

	public UI2DSpriteAnimation ani;
	public SpriteRenderer spriteRenderer;

	public void Play(Vector3 scale, Vector3 rot, Vector3 pos, Color color)
	{
		spriteRenderer.color = color;
		transform.localScale = scale * 2;
		transform.localEulerAngles = rot;
		transform.localPosition = pos;
		gameObject.SetActive(true);
		ani.Play();
		// Only the colour's RGB is kept, because alpha always restarts at 0 whatever color.a was.
		spriteRenderer.color = new Color(color.r, color.g, color.b, 0);
		DOTween.ToAlpha(()=>spriteRenderer.color, x=>spriteRenderer.color = x, 1, 0.2f).SetEase(Ease.InCirc).OnComplete(FadeOut);
	}

	void FadeOut()
	{
		DOTween.ToAlpha(()=>spriteRenderer.color, x=>spriteRenderer.color = x, 0, 0.8f).SetEase(Ease.OutCirc).OnComplete(CompletePlay);
	}

	void CompletePlay()
	{
		gameObject.SetActive(false);
		BattleManager.Instance.SetDisableSwingEffect(this);
	}
}
