/*
 * Moves two copies of a background layer along x with the camera, scaled by speed, and swaps them
 * as the camera travels so they keep leapfrogging.
 */
using UnityEngine;
using DG.Tweening;

public class BackgroundScroll : MonoBehaviour {

	public float speed;
	public Transform camTransform;

	public GameObject obj1;
	public GameObject obj2;

	float gap = 30.25f;
	float rate = 6f;
	float startPos = -70f;

	Vector3 defaultPos;
	int idx = 0;

	float camGap = 185f;

	void Start () {
		Init();
	}

	public virtual void Init()
	{
		defaultPos = obj1.transform.localPosition;
		// Turns the divisor into a factor, 6 into about 0.1667; a second Init call would invert it
		// back.
		rate = 1f/rate;
	}

	void FixedUpdate()
	{
		
		if (camTransform == null)
			return;

		// With speed 1, idx 0 and camera x 50, the offset is (50+70)/6 = 20, so obj1 sits at 20
		// and obj2 at 50.25.
		float pos1 = idx*gap + (camTransform.localPosition.x - startPos) * rate * speed;
		float pos2 = (idx+1)*gap + (camTransform.localPosition.x - startPos) * rate * speed;

		obj1.transform.localPosition = new Vector3 (pos1, defaultPos.y, defaultPos.z);
		obj2.transform.localPosition = new Vector3 (pos2, defaultPos.y, defaultPos.z);

		if (Mathf.Abs (pos1 - (camTransform.localPosition.x - startPos) * rate) > camGap * rate) {
			AddIndex ();
		}
	}

	public virtual void AddIndex()
	{
		idx++;
		GameObject temp = obj1;
		obj1 = obj2;
		obj2 = temp;
	}

}
