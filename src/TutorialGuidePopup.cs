/*
 * Positions and shows the tutorial guide character and its chat balloon. TutorialPosition, cast to
 * int, indexes characterPosList and balloonPosList, so both arrays need an entry for every
 * position used. Each message overload forwards the balloon's callback to
 * TutorialManager.ClickTutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialGuidePopup : MonoBehaviour
{
    public Vector3[] characterPosList;
    public Vector3[] balloonPosList;

    public ChatBalloon balloon;
    public UISprite characterSprite;
    public UISpriteAnimation characterAni;

    /// <summary>
    /// Deactivates the object and pauses the sprite animation.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        characterAni.Pause();
    }

    public void SetMessage(string message, TutorialPosition pos)
    {
        // An empty or null message hides the object without pausing the animation, unlike Hide.
        if (String.IsNullOrEmpty(message))
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        characterAni.Play();
        characterSprite.transform.localPosition = characterPosList[(int)pos];
        balloon.transform.localPosition = balloonPosList[(int)pos];
        balloon.SetMessage(pos, message, () =>
        {
            TutorialManager.Instance.ClickTutorial();
        });
    }

    /// <summary>
    /// Unlike the two-argument overload, this one shows the guide even for an empty message and
    /// routes through balloon.SetMessageTest.
    /// </summary>
    public void SetMessage(string message, TutorialPosition pos, bool dontshow)
    {
        gameObject.SetActive(true);
        characterAni.Play();
        characterSprite.transform.localPosition = characterPosList[(int)pos];
        balloon.transform.localPosition = balloonPosList[(int)pos];
        balloon.SetMessageTest(pos, message, () =>
        {
            TutorialManager.Instance.ClickTutorial();
        });
    }   

    /// <summary>
    /// Waits 0.2 s before handing the message and the ClickTutorial callback to the balloon.
    /// </summary>
    IEnumerator DelaySetMessage(TutorialPosition pos, string message)
    {
        yield return new WaitForSeconds(0.2f);
        balloon.SetMessage(pos, message, () =>
        {
            TutorialManager.Instance.ClickTutorial();
        });
    }
}
