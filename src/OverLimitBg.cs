/*
 * Loops a background's vertical scroll and plays its sprite animations while isPlay is set.
 * StartAni sets the flag and starts the scroll, StopAni clears it and rewinds and pauses the
 * animations, and the scroll checks the flag before each new pass.
 */
using UnityEngine;
using DG.Tweening;

public class OverLimitBg : MonoBehaviour {
	public bool up;

	private Vector3 pos;

    public UISpriteAnimation[] anis;
    private bool isPlay;

	// Use this for initialization
	void Start () {
		pos = transform.localPosition;
        StopAni();
	}

    public void StartAni()
    {
        isPlay = true;

        GameManager.Instance.KillTween(transform);
        UpScroll();

        for (int i = 0; i < anis.Length; i++)
        {
            anis[i].Play();
        }
    }

    public void StopAni()
    {
        isPlay = false;
        for (int i = 0; i < anis.Length; i++)
        {
            anis[i].ResetToBeginning();
            anis[i].Pause();
        }
    }

    /// <summary>
    /// Each pass snaps Y to one end and tweens 110 units to the other over 2s, then calls itself;
    /// up picks 0→110, otherwise 110→0. After StopAni, the pass already running still finishes.
    /// </summary>
    void UpScroll()
    {
        if (!isPlay)
            return;
        
        if (up)
        {
            transform.localPosition = new Vector3(pos.x, 0f, pos.z);
            transform.DOLocalMoveY(110f, 2f).OnComplete(UpScroll).SetEase(Ease.Linear);
        }
        else
        {
            transform.localPosition = new Vector3(pos.x, 110f, pos.z);
            transform.DOLocalMoveY(0f, 2f).OnComplete(UpScroll).SetEase(Ease.Linear);
        }
    }
}
