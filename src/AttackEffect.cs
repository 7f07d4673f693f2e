/*
 * Plays a layered hit effect: sprite animation layers (some started after a delay by a coroutine),
 * an optional flash tween and a set of fly objects, all started together by either Play overload.
 * FixedUpdate hides each finished layer and deactivates the whole object once no layer is playing
 * and none is still waiting. Fly hands a stat to every fly object, and each reports back through
 * CompleteAni. When all of them have reported, the stored character's FinishAttack is called.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// One animation layer: its sprite is tinted white at the given alpha before playing, and a
/// positive delay defers activation.
/// </summary>
[System.Serializable]
public class HitEffect
{
    public UI2DSpriteAnimation ani;
    public SpriteRenderer sprite;
    public float delay;
    public float alpha;
}


public class AttackEffect : MonoBehaviour {

    Character thisCharacter;
    public HitEffect[] effects;

    public SpriteRenderer flashEffect;
    public float flashDuration;
    public float flashStartRot, flashTargetRot;
    public Vector3 flashStartScale, flashTargetScale;

    public PlayerSkillFlyObject[] flyObjList;
    /// <summary>
    /// Local positions captured in Awake, used as each fly object's start point on every play.
    /// </summary>
    Vector3[] flyPosList;

    
    /// <summary>
    /// completeCount counts CompleteAni calls since the last Fly; pendingCount counts delayed
    /// layers still waiting out their delay.
    /// </summary>
    int completeCount;
    int pendingCount;
   public void Play()
   {
        Show();       
        for (int i = 0; i < effects.Length; i++)
        {
            if(effects[i].sprite != null)
                effects[i].sprite.color = new Color(1f, 1f, 1f, effects[i].alpha);

            if (effects[i].delay > 0)
            {
                StartCoroutine(PlayAni(effects[i].ani, effects[i].delay));
            }
            else
            {
                effects[i].ani.gameObject.SetActive(true);
                effects[i].ani.Play();
            }            
        }

        if (flashEffect != null)
        {
            Flashing();
        }

        if(flyObjList.Length > 0)
        {
            PlayFlyAnimation();
        }
   }

   /// <summary>
   /// Same as Play() but also places the effect and stacks layer sorting orders; order 10 with
   /// three layers gives 10, 11, 12, so later layers draw over earlier ones.
   /// </summary>
   public void Play(Character character, int order, Vector3 position)
    {        
        thisCharacter = character;
        transform.position = position;

        Show();
        for (int i = 0; i < effects.Length; i++)
        {
            if (effects[i].sprite != null)
                effects[i].sprite.color = new Color(1f, 1f, 1f, effects[i].alpha);

            effects[i].ani.GetComponent<Renderer>().sortingOrder = order + i;

            if (effects[i].delay > 0)
            {
                StartCoroutine(PlayAni(effects[i].ani, effects[i].delay));
            }
            else
            {
                effects[i].ani.gameObject.SetActive(true);
                effects[i].ani.Play();
            }           
        }

        if (flashEffect != null)
        {
            Flashing();
        }

        if (flyObjList.Length > 0)
        {
            PlayFlyAnimation();
        }

    }

    IEnumerator PlayAni(UI2DSpriteAnimation ani, float delay)
    {
        // Counted before the wait because the layer's animation is not playing yet, and without
        // this FixedUpdate would treat the effect as complete and deactivate it early.
        pendingCount++;
        yield return new WaitForSeconds(delay);
        pendingCount--;

        ani.gameObject.SetActive(true);
        ani.Play();
    }

    void OnDisable()
    {
        // Deactivation stops the delayed layers' coroutines, so none of them is pending any more.
        pendingCount = 0;
    }

    
	
	void FixedUpdate ()
    {
        // Each finished layer is hidden, and the whole effect is hidden once no layer is playing or
        // waiting out its delay.
        if (!gameObject.activeSelf || effects.Length == 0) return;

        bool complete = pendingCount == 0;
        for (int i = 0; i < effects.Length; i++)
        {
            if(!effects[i].ani.isPlaying)
            {
                effects[i].ani.gameObject.SetActive(false);
            }
            else
            {
                complete = false;
            }
        }

        if (complete)
            gameObject.SetActive(false);

    }

    /// <summary>
    /// The flash starts opaque white, then fades to zero alpha with an InCirc ease while rotating
    /// and scaling from start to target over the same duration; the scale tween's completion hides
    /// it.
    /// </summary>
    void Flashing()
    {
        flashEffect.gameObject.SetActive(true);
        flashEffect.color = Color.white;
        DOTween.ToAlpha(()=> flashEffect.color, x=> flashEffect.color = x, 0, flashDuration).
            SetEase(Ease.InCirc).OnComplete(delegate { });

        flashEffect.transform.localEulerAngles = new Vector3(0, 0, flashStartRot);
        DOTween.To(()=> flashEffect.transform.localRotation, x=> flashEffect.transform.localRotation = x, 
            new Vector3(0, 0, flashTargetRot), flashDuration);

        flashEffect.transform.localScale = flashStartScale;
        DOTween.To(()=> flashEffect.transform.localScale, x=> flashEffect.transform.localScale = x, 
            flashTargetScale, flashDuration).OnComplete(delegate { flashEffect.gameObject.SetActive(false);});
    }

    void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Positions are read before the fly objects are deactivated, so each play restarts them from
    /// their authored layout.
    /// </summary>
    void Awake()
    {
        if (flyObjList != null && flyObjList.Length > 0)
        {
            flyPosList = new Vector3[flyObjList.Length];
            for (int i = 0; i < flyObjList.Length; i++)
            {
                flyPosList[i] = flyObjList[i].transform.localPosition;
                flyObjList[i].gameObject.SetActive(false);
            }            
        }
    }

    void PlayFlyAnimation()
    {
        for (int i = 0; i < flyObjList.Length; i++)
        {
            flyObjList[i].StartAni(flyPosList[i]);
        }
    }

    public void Fly(SkillLevelStatData stat, Character character)
    {
        thisCharacter = character;

        // Reset before any fly object starts, so reports from an earlier volley are not counted.
        completeCount = 0;
        for (int i = 0; i < flyObjList.Length; i++)
        {
            flyObjList[i].Fly(stat, this);
        }
    }

    public void CompleteAni()
    {
        completeCount++;
        // With three fly objects, FinishAttack runs on the third report only; because the test is
        // equality, extra reports after that do not call it again.
        if (completeCount == flyObjList.Length && thisCharacter != null)
        {
            thisCharacter.FinishAttack();
        }
    }
}
