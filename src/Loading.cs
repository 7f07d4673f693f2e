/*
 * Overlay with three loading styles: a full fade-in with a random tip, a dimmed background alone,
 * or a dimmed background with a save message.
 */
using UnityEngine;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    const string loadingText = "loading_message_";
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so tips loading_message_1 to
    /// loading_message_20 are drawn.
    /// </summary>
    const int maxLoadingTextNum = 21;

    public UISprite bgSprite;
    public UILabel loadingLabel;

    public void SetBg(float alpha)
    {
        bgSprite.alpha = alpha;
    }
	
	void Start()
    {
	
	}

    public void SetLoading(LoadingType type)
    {
        // Activates itself; nothing in this class hides it again.
        this.gameObject.SetActive(true);
        Debug.Log("LLLLLLLLLLLLL   " + type);
        switch (type)
        {
            case LoadingType.SCREEN:

                int index = UnityEngine.Random.Range(1, maxLoadingTextNum);
                loadingLabel.text = GameManager.Instance.GetText(loadingText + index.ToString());

                // Background and label both start transparent and fade to full over 0.5 seconds.
                bgSprite.alpha = 0;
                loadingLabel.alpha = 0;
                
                loadingLabel.gameObject.SetActive(true);
                DOTween.To(() => bgSprite.alpha, x => bgSprite.alpha = x, 1, 0.5f);
                DOTween.To(() => loadingLabel.alpha, x => loadingLabel.alpha = x, 1, 0.5f);

                break;
            case LoadingType.SIMPLE:
                bgSprite.alpha = 0.8f;
                loadingLabel.gameObject.SetActive(false);
                break;
            case LoadingType.MESSAGE:
                bgSprite.alpha = 0.8f;
                loadingLabel.gameObject.SetActive(true);
                loadingLabel.text = GameManager.Instance.GetText("save_data_message");
                loadingLabel.alpha = 0;
                DOTween.To(() => loadingLabel.alpha, x => loadingLabel.alpha = x, 1, 0.5f);
                break;
        }
    }
}
