/*
 * Plays a click sound on the UI effects source: the component's own clip if one is assigned,
 * otherwise the game's default button sound.
 */
using UnityEngine;

public class MenuButtonSound : MonoBehaviour
{
    public AudioClip customAudio;
	
    void OnClick()
    {
        if (customAudio != null)
        {
            GameManager.Instance.PlaySound(UIManager.Instance.efxSource, customAudio);
        }
        else
        {
            GameManager.Instance.PlaySound(UIManager.Instance.efxSource, GameManager.Instance.defaultButtonSound);
        }
    }
}
