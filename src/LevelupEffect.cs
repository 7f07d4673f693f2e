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

	private Tweener tween1, tween2, tween3, tween4, tween5, tween6;

	// Use this for initialization
	void Start () {
		startPos = this.transform.localPosition;
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Stops every tween from a previous play so a restart does not fight old callbacks.
	/// </summary>
	void Init() {
		GameManager.Instance.KillTween (transform);

		if (tween1 != null)
			tween1.Kill ();
		if (tween2 != null)
			tween2.Kill ();
		if (tween3 != null)
			tween3.Kill ();
		if (tween4 != null)
			tween4.Kill ();
		if (tween5 != null)
			tween5.Kill ();
		if (tween6 != null)
			tween6.Kill ();
	}

	public void PlayEffect(int level) {
		Init ();
		
		this.transform.localPosition = startPos;
		levelLabel.text = level.ToString ();
		this.gameObject.SetActive (true);

		sprite.alpha = 0f;
		// The rise tween is not stored; Init clears it through KillTween on this transform.
		tween1 = DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 1f, 0.5f);
	
		SpinHalo ();

		lightTransform.localEulerAngles = Vector3.zero;
		lightSprite1.alpha = 0f;
		lightSprite2.alpha = 0f;
		// The light flashes, ray rotation and final fade only begin once the rise ends; the fade
		// hides the object after a one second delay.
		transform.DOLocalMoveY (startPos.y + raiseHeight, 1f).SetEase (Ease.OutCirc).OnComplete (()=>{
			tween2 = DOTween.To (() => lightSprite1.alpha, x => lightSprite1.alpha = x, 1f, 0.3f).SetEase(Ease.OutCirc).OnComplete(()=>{
				tween2 = DOTween.To (() => lightSprite1.alpha, x => lightSprite1.alpha = x, 0f, 0.3f).SetEase(Ease.InCirc);
			});
			tween3 = DOTween.To (() => lightSprite2.alpha, x => lightSprite2.alpha = x, 1f, 0.3f).SetEase(Ease.InCirc).OnComplete(()=>{
				tween3 = DOTween.To (() => lightSprite2.alpha, x => lightSprite2.alpha = x, 0f, 0.3f).SetEase(Ease.InCirc);
			});

			tween4 = DOTween.To(()=>lightTransform.localEulerAngles, x=>lightTransform.localEulerAngles = x, new Vector3(0, 0, -20f), 0.6f).SetEase(Ease.Linear);
			tween5 = DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 0f, 1f).SetDelay (1f).OnComplete(()=>{
				this.gameObject.SetActive(false);
			});
		});
	}

	/// <summary>
	/// Spins the halo a full turn every 12 seconds and calls itself again; the loop stops once the
	/// object is inactive when a turn completes.
	/// </summary>
	void SpinHalo() {
		if (!gameObject.activeSelf)
			return;

		haloTransform.localEulerAngles = Vector3.zero;
		tween6 = DOTween.To (() => haloTransform.localEulerAngles, x => haloTransform.localEulerAngles = x, new Vector3 (0, 0, -360f), 12.0f).SetEase (Ease.Linear).OnComplete (()=>{
			SpinHalo();
		});
	}
}
