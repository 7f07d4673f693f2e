// Stand-in for NGUI's UISpriteAnimation and UI2DSpriteAnimation: play state kept; the 2D one steps through its frames on game time.
using UnityEngine;

// No atlas here, so only the play state is kept.
public class UISpriteAnimation : MonoBehaviour
{
	protected bool mActive = true;

	public bool isPlaying { get { return mActive; } }

	public void Play() { mActive = true; }

	public void Pause() { mActive = false; }

	public void ResetToBeginning() { mActive = true; }
}

// Shows frame after frame at framerate frames a second. A looping run wraps round; a run that
// does not loop stops after its last frame (4 frames at 20 a second: 0.2 s). No frames: stops.
public class UI2DSpriteAnimation : MonoBehaviour
{
	public int framerate = 20;
	public bool loop = true;
	public Sprite[] frames;

	public int frameIndex;
	protected bool mPlaying = true;
	protected float mTime;

	public bool isPlaying { get { return mPlaying; } }

	// A finished run that does not loop starts again from its first frame.
	public void Play()
	{
		if (!mPlaying && !loop && frames != null && frameIndex >= frames.Length - 1) ResetToBeginning();
		mPlaying = true;
	}

	public void Pause() { mPlaying = false; }

	public void ResetToBeginning()
	{
		frameIndex = 0;
		mTime = 0f;
		ShowFrame();
	}

	void Update()
	{
		if (!mPlaying) return;
		if (frames == null || frames.Length == 0) { mPlaying = false; return; }
		if (framerate <= 0) return;
		mTime += Time.deltaTime;
		float step = 1f / framerate;
		while (mTime >= step)
		{
			mTime -= step;
			if (frameIndex + 1 < frames.Length) frameIndex++;
			else if (loop) frameIndex = 0;
			else { mPlaying = false; return; }
			ShowFrame();
		}
	}

	void ShowFrame()
	{
		SpriteRenderer r = GetComponent<SpriteRenderer>();
		if (r != null && frames != null && frameIndex < frames.Length) r.sprite = frames[frameIndex];
	}
}
