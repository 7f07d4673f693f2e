/*
 * Plays expanding, fading ring animations on two child sprites around a button, plus fade or grow
 * effects on the button's own sprite, all with DOTween. FadeIn fades the own sprite in and then
 * starts Wave. Wave and HideWave kill every tween tagged with this object's id, reset both rings
 * and replay them with the second ring delayed; HideWave then deactivates the object. Wave2
 * activates the object, grows its own sprite from zero while fading it out, and rescales the
 * rings. Every tween except FadeIn's carries the id built in Start, so each new call cancels the
 * tweens the previous call left running.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ButtonWaveEffect : MonoBehaviour {

	public UISprite waveSprite1;
	public UISprite waveSprite2;

	/// <summary>
	/// Built from the object name in Start, so two objects with the same name share this id and a
	/// Wave on one kills the other's tweens.
	/// </summary>
	string thisTweenId;

	UISprite thisSprite;

	/// <summary>
	/// Rings restart at 0.8 scale and grow to 1.2 over 0.7 s; the second ring starts 0.35 s later,
	/// half a duration, which staggers the two.
	/// </summary>
	float startScale = 0.8f;
	float targetScale = 1.2f;
	float tweenDuration = 0.7f;
	float tweenDelay = 0.35f;

	public Ease tweenEase = Ease.Linear;

	void Start()
	{
		thisTweenId = "ButtonWaveEffect" + gameObject.name;

		thisSprite = GetComponent<UISprite>();
	}

	public void FadeIn()
	{
		if (thisSprite == null)
		{
			thisSprite = GetComponent<UISprite>();
		}

		// Alpha is forced to zero first so the fade always covers the full 0 to 1 range, even when
		// the sprite was already visible.
		thisSprite.alpha = 0.0f;

		DOTween.To(
			() =>
			{
				return thisSprite.alpha;
			},
			x =>
			{
				thisSprite.alpha = x;
			},
			1.0f,
			tweenDuration
			).OnComplete(Wave);

	}

	public void Wave()
	{
		// Killing the running tweens before the reset keeps an old wave from overwriting the reset
		// scale and alpha on its next update.
		List<Tween> tweens = DOTween.TweensById(thisTweenId);

		if (tweens != null)
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				tweens[i].Kill();
			}
		}

		waveSprite1.transform.localScale = new Vector3(startScale, startScale, startScale);
		waveSprite1.alpha = 1.0f;
		waveSprite2.transform.localScale = new Vector3(startScale, startScale, startScale);
		waveSprite2.alpha = 1.0f;
		
		DOTween.To(
			() =>
			{
				return waveSprite1.alpha;
			},
			x =>
			{
				waveSprite1.alpha = x;
			},
			0.0f,
			tweenDuration
			).SetEase(tweenEase).SetId(thisTweenId);

		DOTween.To(
			() =>
			{
				return waveSprite1.transform.localScale;
			},
			x =>
			{
				waveSprite1.transform.localScale = x;
			},
			new Vector3(targetScale, targetScale, targetScale),
			tweenDuration
			).SetEase(tweenEase).SetId(thisTweenId);

		// During its 0.35 s delay the second ring holds alpha 1 and scale 0.8, so it shows as a
		// still ring inside the first one.
		DOTween.To(
			() =>
			{
				return waveSprite2.alpha;
			},
			x =>
			{
				waveSprite2.alpha = x;
			},
			0.0f,
			tweenDuration
			).SetDelay(tweenDelay).SetEase(tweenEase).SetId(thisTweenId);

		DOTween.To(
			() =>
			{
				return waveSprite2.transform.localScale;
			},
			x =>
			{
				waveSprite2.transform.localScale = x;
			},
			new Vector3(targetScale, targetScale, targetScale),
			tweenDuration
			).SetDelay(tweenDelay).SetEase(tweenEase).SetId(thisTweenId);

	}

	public void HideWave()
	{
		List<Tween> tweens = DOTween.TweensById(thisTweenId);

		if (tweens != null)
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				tweens[i].Kill();
			}
		}

		waveSprite1.transform.localScale = new Vector3(startScale, startScale, startScale);
		waveSprite1.alpha = 1.0f;
		waveSprite2.transform.localScale = new Vector3(startScale, startScale, startScale);
		waveSprite2.alpha = 1.0f;

		DOTween.To(
			() =>
			{
				return waveSprite1.alpha;
			},
			x =>
			{
				waveSprite1.alpha = x;
			},
			0.0f,
			tweenDuration
			).SetEase(tweenEase).SetId(thisTweenId);

		DOTween.To(
			() =>
			{
				return waveSprite1.transform.localScale;
			},
			x =>
			{
				waveSprite1.transform.localScale = x;
			},
			new Vector3(targetScale, targetScale, targetScale),
			tweenDuration
			).SetEase(tweenEase).SetId(thisTweenId);

		DOTween.To(
			() =>
			{
				return waveSprite2.alpha;
			},
			x =>
			{
				waveSprite2.alpha = x;
			},
			0.0f,
			tweenDuration
			).SetDelay(tweenDelay).SetEase(tweenEase).SetId(thisTweenId);

		DOTween.To(
			() =>
			{
				return waveSprite2.transform.localScale;
			},
			x =>
			{
				waveSprite2.transform.localScale = x;
			},
			new Vector3(targetScale, targetScale, targetScale),
			tweenDuration
			).SetDelay(tweenDelay).SetEase(tweenEase).SetId(thisTweenId);

		// Deactivation is scheduled at 0.7 s, while the delayed second ring's tweens run until
		// 0.35 + 0.7 = 1.05 s.
		Invoke("Hide", tweenDuration);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}


	/// <summary>
	/// In Wave2 the scale rises quickly at first (OutCirc) while alpha stays high and drops late
	/// (InCubic); both reach 0.6 scale and zero alpha at the same moment.
	/// </summary>
	Ease transformEase = Ease.OutCirc;
	Ease alphaEase = Ease.InCubic;
	float thisTargetScale = 0.6f;

	public void Wave2()
	{
		gameObject.SetActive(true);
		if (thisSprite == null)
		{
			thisSprite = GetComponent<UISprite>();
		}

		transform.localScale = Vector3.zero;
		thisSprite.alpha = 1.0f;



		DOTween.To(
			() =>
			{
				return transform.localScale;
			},
			x =>
			{
				transform.localScale = x;
			},
			new Vector3(thisTargetScale, thisTargetScale, thisTargetScale),
			tweenDuration
			).SetEase(transformEase).SetId(thisTweenId).OnComplete(CompleteTween);

		DOTween.To(
			() =>
			{
				return thisSprite.alpha;
			},
			x =>
			{
				thisSprite.alpha = x;
			},
			0.0f,
			tweenDuration
			).SetEase(alphaEase).SetId(thisTweenId);


		// Unlike Wave, the rings' alpha is neither reset nor tweened here, so they keep whatever
		// alpha a previous Wave or HideWave left.
		waveSprite1.transform.localScale = new Vector3(startScale, startScale, startScale);
		
		waveSprite2.transform.localScale = new Vector3(startScale, startScale, startScale);
		
		DOTween.To(
			() =>
			{
				return waveSprite1.transform.localScale;
			},
			x =>
			{
				waveSprite1.transform.localScale = x;
			},
			new Vector3(targetScale, targetScale, targetScale),
			tweenDuration
			).SetEase(tweenEase).SetId(thisTweenId);

		DOTween.To(
			() =>
			{
				return waveSprite2.transform.localScale;
			},
			x =>
			{
				waveSprite2.transform.localScale = x;
			},
			new Vector3(targetScale, targetScale, targetScale),
			tweenDuration
			).SetDelay(tweenDelay).SetEase(tweenEase).SetId(thisTweenId);

	}

	/// <summary>
	/// Each click restarts the ring wave, cancelling any wave in progress.
	/// </summary>
	void OnClick()
	{
		Wave();
	}

	void CompleteTween()
	{


		return;
	}



}
