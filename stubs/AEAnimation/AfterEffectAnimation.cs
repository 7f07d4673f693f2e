// Stand-in for the after-effects animation player: a timed run of `duration` seconds (looping or
// not) advanced each frame by scaled time; no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfterEffectAnimation : MonoBehaviour
{
	public float duration = 1f;
	public bool loop;
	public float timeScale = 1f;
	public float opacity = 1f;
	public List<AESpriteFootage> sprites = new List<AESpriteFootage>();

	public Action OnAnimationComplete;
	public bool isPlaying;
	public float time;

	Action flowCallback;
	float flowTime;
	bool flowFired;

	public void SetFlowTimeCallback(Action callback, float seconds = 0f)
	{
		flowCallback = callback;
		flowTime = seconds;
		flowFired = time > seconds;
	}

	public void Play()
	{
		if (time >= duration)
			GoToAndPlay(0f);
		else
			isPlaying = true;
	}

	public void GoToAndPlay(float seconds)
	{
		time = seconds;
		flowFired = time > flowTime;
		isPlaying = true;
	}

	void Update()
	{
		if (!isPlaying)
			return;
		time += Time.deltaTime * timeScale;
		if (!FireFlow())
			return;
		if (time < duration)
			return;
		if (loop) {
			time = duration > 0f ? time % duration : 0f;
			flowFired = false;
			FireFlow();
			return;
		}
		time = duration;
		isPlaying = false;
		if (OnAnimationComplete != null)
			OnAnimationComplete();
	}

	// Calls the flow callback once the play time reaches its point; false when the callback
	// restarted or stopped this animation, so the caller leaves the new state alone.
	bool FireFlow()
	{
		if (flowFired || flowCallback == null || time < flowTime)
			return true;
		flowFired = true;
		float before = time;
		flowCallback();
		return isPlaying && time == before;
	}
}
