/*
 * Plays a level-up popup. Start stores the position and hides the object; PlayEffect then clears
 * old tweens through Init, shows the level, fades the sprite in, starts the halo spin and raises
 * the object by raiseHeight over one second. When the rise ends, two light sprites flash, the
 * light turns 20 degrees, and the sprite fades out after a one-second delay before the object
 * hides.
 */
using UnityEngine;
using DG.Tweening;

public class LevelupEffect : MonoBehaviour {
	private Vector3 startPos;
	public UISprite sprite;
	public UILabel levelLabel;
	public float raiseHeight = 300f;

	public Transform haloTransform;
	public UISprite lightSprite1, lightSprite2;
	public Transform lightTransform;

	private Tweener fadeInTween, light1Tween, light2Tween, lightRotTween, fadeOutTween, haloTween;

	// Use this for initialization
	void Start () {
		startPos = this.transform.localPosition;
		this.gameObject.SetActive (false);
	}

	void Init() {
		// The rise tween on transform is not kept in a field, so the Kill calls below do not reach
		// it.
		GameManager.Instance.KillTween (transform);

		if (fadeInTween != null)
			fadeInTween.Kill ();
		if (light1Tween != null)
			light1Tween.Kill ();
		if (light2Tween != null)
			light2Tween.Kill ();
		if (lightRotTween != null)
			lightRotTween.Kill ();
		if (fadeOutTween != null)
			fadeOutTween.Kill ();
		if (haloTween != null)
			haloTween.Kill ();
	}

	public void PlayEffect(int level) {
		Init ();
		
		this.transform.localPosition = startPos;
		levelLabel.text = level.ToString ();
		this.gameObject.SetActive (true);

		sprite.alpha = 0f;
		fadeInTween = DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 1f, 0.5f);
	
		// SetActive(true) above must come first, or SpinHalo's activeSelf check would return
		// before the halo starts.
		SpinHalo ();

		lightTransform.localEulerAngles = Vector3.zero;
		lightSprite1.alpha = 0f;
		lightSprite2.alpha = 0f;
		transform.DOLocalMoveY (startPos.y + raiseHeight, 1f).SetEase (Ease.OutCirc).OnComplete (()=>{
			light1Tween = DOTween.To (() => lightSprite1.alpha, x => lightSprite1.alpha = x, 1f, 0.3f).SetEase(Ease.OutCirc).OnComplete(()=>{
				light1Tween = DOTween.To (() => lightSprite1.alpha, x => lightSprite1.alpha = x, 0f, 0.3f).SetEase(Ease.InCirc);
			});
			light2Tween = DOTween.To (() => lightSprite2.alpha, x => lightSprite2.alpha = x, 1f, 0.3f).SetEase(Ease.InCirc).OnComplete(()=>{
				light2Tween = DOTween.To (() => lightSprite2.alpha, x => lightSprite2.alpha = x, 0f, 0.3f).SetEase(Ease.InCirc);
			});

			lightRotTween = DOTween.To(()=>lightTransform.localEulerAngles, x=>lightTransform.localEulerAngles = x, new Vector3(0, 0, -20f), 0.6f).SetEase(Ease.Linear);
			fadeOutTween = DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 0f, 1f).SetDelay (1f).OnComplete(()=>{
				this.gameObject.SetActive(false);
			});
		});
	}

	/// <summary>
	/// The tween restarts itself on completion, turning the halo a full -360 degrees every 12
	/// seconds. The loop ends once the object is inactive, and haloTween always holds the current
	/// pass so Init can kill it.
	/// </summary>
	void SpinHalo() {
		if (!gameObject.activeSelf)
			return;

		haloTransform.localEulerAngles = Vector3.zero;
		haloTween = DOTween.To (() => haloTransform.localEulerAngles, x => haloTransform.localEulerAngles = x, new Vector3 (0, 0, -360f), 12.0f).SetEase (Ease.Linear).OnComplete (()=>{
			SpinHalo();
		});
	}
}
