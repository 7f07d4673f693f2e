/*
 * Shows a health bar on each SetHP call and tweens its fill to current/total over 0.4s, so 30 of
 * 120 gives 0.25. It schedules FadeOut two seconds later, and a newer SetHP cancels that pending
 * fade and restarts the delay.
 */
using UnityEngine;
using DG.Tweening;

public class HPObject : MonoBehaviour {
	public UISprite frame;
	public UISprite bar;

	private Tweener fillTweener, frameFadeTweener, barFadeTweener;

	public void SetHP(long total, long current) {
		if (fillTweener != null)
			fillTweener.Kill (true);

		if (frameFadeTweener != null)
			frameFadeTweener.Kill ();
		if (barFadeTweener != null)
			barFadeTweener.Kill ();

		gameObject.SetActive (true);
		CancelInvoke ("FadeOut");
		frame.alpha = 1f;
		bar.alpha = 1f;

		Invoke ("FadeOut", 2.0f);

		float fill = (float)current / total;
		fillTweener = DOTween.To (() => bar.fillAmount, x => bar.fillAmount = x, fill, 0.4f);
	}

	void FadeOut() {
		frameFadeTweener = DOTween.To (() => frame.alpha, x => frame.alpha = x, 0f, 0.2f).OnComplete(()=>{
			this.gameObject.SetActive(false);
		});
		barFadeTweener = DOTween.To (() => bar.alpha, x => bar.alpha = x, 0f, 0.2f);
	}
}
