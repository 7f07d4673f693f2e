/*
 * Base for popups: on Start each windowMain object slides down from one screen height above to y
 * 0. Close slides them back up and then removes the popup through UIManager and destroys it.
 * isTweening blocks Close while a slide runs, and isDestroyed keeps the teardown to one run even
 * though each window's tween calls it.
 */
using UnityEngine;

using DG.Tweening;

public class Popup : MonoBehaviour
{
    /// <summary>
    /// Windows animated on open and close; with none, Close destroys the popup at once.
    /// </summary>
    public GameObject[] windowMain;

    private bool isTweening = false;
    private bool isDestroyed = false;

    /// <summary>
    /// Ease and length in seconds of each slide.
    /// </summary>
    public Ease ease = Ease.InOutBack;
    public float initDuration = 0.6f;

    public virtual void UpdateText()
    {

    }

    public virtual void Start()
    {
        // init tween
        if (windowMain != null && windowMain.Length > 0)
        {
            Tweening(true);
        }
    }

    public virtual void Close()
    {
		// The banner is hidden even when the close is blocked below.
		GameManager.Instance.adManager.ShowBanner(false);
        // block muliltouch
        if (this.isTweening)
        {
            return;
        }

        // An exception while starting the close slide is logged instead of thrown.
        try
        {
            // init tween
            this.Tweening(false);
        }
        catch (System.Exception e)
        {
            GameManager.Log(e.ToString());
        }
    }

    #region tweening

    void Tweening(bool isInit)
    {
        if (windowMain == null || windowMain.Length <= 0)
        {
            if (!isInit)
            {
                this.DestroyObj();
            }
            return;
        }

        this.isTweening = true;

        // Each window gets its own tween and callback, so with two windows the first completion
        // already clears isTweening.
        for (int i = 0; i < windowMain.Length; i++)
        {
            if (isInit)
            {
                // Start one screen height up, e.g. y 1080 on a 1080-pixel-high screen, and slide
                // to y 0.
                windowMain[i].transform.localPosition = new Vector3(0, Screen.height, 0);
                windowMain[i].transform.DOLocalMoveY(0, this.initDuration).SetEase(ease).OnComplete(CompleteTween);
            }
            else
            {
                windowMain[i].transform.DOLocalMoveY(Screen.height, this.initDuration).SetEase(ease).OnComplete(DestroyObj);
            }
        }
    }

    public virtual void CompleteTween()
    {
        this.isTweening = false;
    }

    /// <summary>
    /// Guarded so the per-window callbacks remove and destroy the popup only once; DestroyObject
    /// destroys it at the end of the frame.
    /// </summary>
    public virtual void DestroyObj()
    {
        if (this.isDestroyed)
        {
            return;
        }
        UIManager.Instance.ClosePopup(this);
        this.isTweening = false;
        DestroyObject(this.gameObject);
        this.isDestroyed = true;
    }

    #endregion
    public virtual void Awake()
    {
        this.isTweening = false;
    }

    // Update is called once per frame
    public virtual void Update()
    {

    }
}
