/*
 * Shared base for crew and monster characters. It holds the character state, plays the wait
 * animation, and sets sorting order and tint on the sprites of its AfterEffectAnimation children.
 * Start runs Init, which applies the depth field to those sprites. Subclasses extend Start and
 * Wait to wire up their own animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
    private CharacterState _state;

    public CharacterType type;

    public AfterEffectAnimation waitAni;

    public int depth;

    public AudioSource audioSource;

    private Color currentColor;

    private List<SpriteRenderer> listRenderer = new List<SpriteRenderer>();
    private int thisId;

    private CharacterState freezeState;
    public bool isFreeze;

    private float prevTimeScale;

    public CharacterState state
    {
        get
        {
            return this._state;
        }

        set
        {
            this._state = value;
        }
    }

    /// <summary>
    /// Stores depth and applies it as sortingOrder. For each direct child with an
    /// AfterEffectAnimation, only the SpriteRenderer on each sprite's AESprite child is set. Any
    /// other child and its whole subtree are set through SetRendererDepth.
    /// </summary>
    public void SetDepth(int depth)
    {
        this.depth = depth;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            AfterEffectAnimation ani = this.transform.GetChild(i).GetComponent<AfterEffectAnimation>();
            if (ani != null)
            {
                for (int j = 0; j < ani.sprites.Count; j++)
                {
                    Transform tr = ani.sprites[j].transform.FindChild("AESprite");
                    if (tr != null)
                    {
                        SpriteRenderer aniSr = ani.sprites[j].transform.FindChild("AESprite").GetComponent<SpriteRenderer>();
                        aniSr.sortingOrder = depth;
                    }
                }
            }
            else
            {
                SetRendererDepth(this.transform.GetChild(i), depth);
            }
        }
    }

    /// <summary>
    /// Depth-first recursion: every SpriteRenderer in the subtree, tr itself included, gets the
    /// same order.
    /// </summary>
    private void SetRendererDepth(Transform tr, int depth)
    {
        var sr = tr.GetComponent<SpriteRenderer>();
        if(sr != null)
        {
            sr.sortingOrder = depth;
        }

        if(tr.childCount > 0)
        {
            for (int i = 0; i < tr.childCount; i++)
            {
                SetRendererDepth(tr.GetChild(i), depth);
            }
        }
    }

    /// <summary>
    /// Tints only the sprites of direct children that carry an AfterEffectAnimation; other children
    /// are skipped.
    /// </summary>
    public void SetColor(Color color)
    {
        for(int i = 0; i < this.transform.childCount; i++)
        {
            SetColor(color, this.transform.GetChild(i).GetComponent<AfterEffectAnimation>());
        }
    }

    private void SetColor(Color color, AfterEffectAnimation ani)
    {
        if (ani == null)
            return;

        for (int i = 0; i < ani.sprites.Count; i++)
            ani.sprites[i].SetColor(color);
    }

    public virtual void HitAniComplete()
    {

    }

    /// <summary>
    /// Reactivates the object and applies the current depth field to the animation sprites, the
    /// same way as the first branch of SetDepth.
    /// </summary>
    private void Init()
    {
        gameObject.SetActive(true);

        listRenderer.Clear();

        for (int i = 0; i < this.transform.childCount; i++)
        {
            AfterEffectAnimation ani = this.transform.GetChild(i).GetComponent<AfterEffectAnimation>();
            if (ani != null)
            {
                for (int j = 0; j < ani.sprites.Count; j++)
                {
                    Transform tr = ani.sprites[j].transform.FindChild("AESprite");
                    if (tr != null)
                    {
                        SpriteRenderer aniSr = ani.sprites[j].transform.FindChild("AESprite").GetComponent<SpriteRenderer>();
                        aniSr.sortingOrder = depth;
                    }
                }
            }
        }
    }

    public virtual void Start()
    {
        Init();
    }

    /// <summary>
    /// Brings a hidden character back and restarts it in the WAIT state.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(true);

        Wait();
    }
    
    /// <summary>
    /// The base version only starts waitAni; overrides call it and then hide their other
    /// animations.
    /// </summary>
    public virtual void Wait()
    {
        _state = CharacterState.WAIT;

        waitAni.gameObject.SetActive(true);
        waitAni.Play();
    }

    public virtual void OnDestroy()
    {
    }

    private void SetAniMaterial(Material mat)
    {
        for (int i = 0; i < listRenderer.Count; i++)
            listRenderer[i].material = mat;
    }

    private IEnumerator SetAniMaterial(float delay, Material mat)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < listRenderer.Count; i++)
            listRenderer[i].material = mat;
    }

    public virtual void Freeze(bool freeze)
    {
    }
    
    public virtual void FinishAttack()
    {

    }
}
