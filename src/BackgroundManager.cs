/*
 * Starts the assigned background music, if any, and gives every scrolling layer the camera
 * transform it follows.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {

	public BackgroundScroll[] bgList;

	public AudioClip bgm;

	void Start () {
	}

	public void SetCamTransform(Transform cam)
	{
		if (bgm != null) {
			GameManager.Instance.PlayBGM (bgm);
		}
		for (int i = 0; i < bgList.Length; i++) {
			bgList [i].camTransform = cam;
		}
	}
	
}
