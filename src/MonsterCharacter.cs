/*
 * Drives a monster's hit, death and wait animations. When the death animation ends, its UITexture
 * fades out and the object is hidden. The fade tween is handed to BattleStageManager so the next
 * SetMonster can finish it early.
 */
using UnityEngine;
using DG.Tweening;

public class MonsterCharacter : Character
{
    public AudioSource deadSound;

    public AfterEffectAnimation deadAni;

    public AfterEffectAnimation hitAni;

    public UITexture thisTexture;

    public int monsterId;

    public override void Start()
    {
        base.Start();

        // After a hit, the monster returns to waiting unless it died in the meantime.
        hitAni.OnAnimationComplete = () =>
        {
            if (this.state != CharacterState.DEAD)
                Wait();
        };

        deadAni.OnAnimationComplete = () =>
        {
            // Skips the fade if the monster was already hidden, for example by DestoryMonster.
            if (!this.gameObject.activeSelf)
                return;

            // Fades alpha to 0 over 0.4 seconds while sliding down to local y -4, then hides the
            // object and clears the shared tweener.
            BattleManager.Instance.stageManager.textureTweener = DOTween.To(() => thisTexture.alpha, x => thisTexture.alpha = x, 0f, 0.4f).OnComplete(()=> {
                this.gameObject.SetActive(false);
                BattleManager.Instance.stageManager.textureTweener = null;
            });
            transform.DOLocalMoveY(-4, 0.4f);
        };
    }

    public void Hit()
    {
        state = CharacterState.HIT;
        waitAni.gameObject.SetActive(false);
        hitAni.gameObject.SetActive(true);

        hitAni.GoToAndPlay(0);
    }

    public void Dead()
    {
        state = CharacterState.DEAD;
        waitAni.gameObject.SetActive(false);
        hitAni.gameObject.SetActive(false);

        deadAni.gameObject.SetActive(true);

        // Set back to full before replaying, in case it was changed, so the death animation starts
        // fully visible.
        deadAni.opacity = 1f;

        deadAni.GoToAndPlay(0);

        if (GameManager.Instance.isEffect)
        {
            if (deadSound != null)
                deadSound.Play();
        }
    }

    public override void Wait()
    {
        base.Wait();

        hitAni.gameObject.SetActive(false);
        deadAni.gameObject.SetActive(false);
    }
}
