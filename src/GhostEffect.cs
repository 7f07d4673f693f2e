/*
 * Plays a one-shot floating ghost: Start stores the resting local position and hides the object,
 * and each Play call kills any running tweens, resets position and alpha, then runs three parallel
 * DOTween chains. One chain fades in, holds, fades out and then hides the object, one lifts it by
 * raiseHeight, and one sways it sideways.
 */
using UnityEngine;
using DG.Tweening;

public class GhostEffect : MonoBehaviour {
	private Vector3 startPos;
	public UISprite sprite;

	private Tweener fadeTweener, riseTweener, swayTweener;
	public float raiseHeight = 300f;
	public float moveX = 50f;
	public float duration = 2.0f;

	// Use this for initialization
	void Start () {
		startPos = this.transform.localPosition;
		this.gameObject.SetActive (false);
	}

	public void Play() {
		if (fadeTweener != null)
			fadeTweener.Kill ();
		if (riseTweener != null)
			riseTweener.Kill ();
		if (swayTweener != null)
			swayTweener.Kill ();

		this.transform.localPosition = startPos;
		this.gameObject.SetActive (true);

		sprite.alpha = 0f;

		// With duration 2 the fade-in takes 0.6s, the fade-out waits 0.8s and takes 0.6s, so the
		// object hides at 2.0s, when the rise also ends.
		fadeTweener = DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 1f, duration * 0.3f).OnComplete (()=>{
			fadeTweener = DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 0f, duration * 0.3f).SetDelay(duration * 0.4f).OnComplete(()=>{
				this.gameObject.SetActive(false);
			});
		});
		riseTweener = transform.DOLocalMoveY (startPos.y + raiseHeight, duration).SetEase (Ease.Linear);
		// The relative steps are +0.5, -1, +1, -1, +1 and -0.5 times moveX, which sum to zero.
		// They span 0.1+0.8+0.1 = 1.0 of duration, so X ends where it started.
		swayTweener = transform.DOLocalMoveX (moveX * 0.5f, duration * 0.1f).SetRelative (true).SetEase (Ease.Linear).OnComplete (()=>{
			swayTweener = transform.DOLocalMoveX(-moveX, duration * 0.2f).SetRelative(true).SetEase(Ease.Linear).OnComplete(()=>{
				swayTweener = transform.DOLocalMoveX(moveX, duration * 0.2f).SetRelative(true).SetEase(Ease.Linear).OnComplete(()=>{
					swayTweener = transform.DOLocalMoveX(-moveX, duration * 0.2f).SetRelative(true).SetEase(Ease.Linear).OnComplete(()=>{
						swayTweener = transform.DOLocalMoveX(moveX, duration * 0.2f).SetRelative(true).SetEase(Ease.Linear).OnComplete(()=>{
							swayTweener = transform.DOLocalMoveX(-moveX * 0.5f, duration * 0.1f).SetRelative(true).SetEase(Ease.Linear);
						});
					});
				});
			});
		});
	}
}
