/*
 * Animates a player skill projectile through three phases. StartAni resets and places it. If
 * initAni is assigned, InitAnimation runs after a random delay: it slides the object sideways,
 * then fades and scales the sprite in. InitComplete then starts an idle bob. Fly waits a random
 * delay, speeds up the vertical bob, moves the object to its target, and on arrival shows the
 * explosion and smoke, applies damage through BattleManager.AttackMonster, shakes the stage and
 * calls effect.CompleteAni. The isStartFly and isCompleteFly flags are what stop the bob loops, so
 * the order is StartAni, then Fly.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerSkillFlyObject : MonoBehaviour {
	public UI2DSpriteAnimation initAni;
	public SpriteRenderer flyRenderer;
	public UI2DSpriteAnimation explosionAni;
	public UI2DSpriteAnimation smokeAni;
	public UI2DSpriteAnimation smokeAni2;
	
	private float initDuration = 0.2f;
	private float initDistance = 1;

	private ulong atk;
	public float daggerInitDuration = 0.3f;
	/// <summary>
	/// Per-axis duration of one half-swing of the idle bob, with x for horizontal and y for
	/// vertical.
	/// </summary>
	public Vector2 pluffyDuration;
	/// <summary>
	/// Per-axis bob amplitude; a value of zero or less turns off bobbing on that axis.
	/// </summary>
	public Vector2 pluffyMove;
	private bool isStartFly;
	private bool isCompleteFly;
	private Tweener pluffyTweener;
	private Tweener pluffyTweenerY;

	public Vector2 flyDistance;
	public float flyDuration;
	public Vector2 targetRange;
	public Vector2 move;
	public Ease flyEase;

	public float flyDelay;
	public float explosionRot;
	
	public AudioClip flySound;
	public AudioClip hitSound;
	
	public AudioSource audioSource;

	
	public void StartAni(Vector3 startPos)
	{
		// Stops any bob left from an earlier run before the object is reused.
		if(pluffyTweener != null) pluffyTweener.Kill();
		if(pluffyTweenerY != null) pluffyTweenerY.Kill();
		flyRenderer.transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
		transform.localPosition = startPos;
		flyRenderer.transform.localPosition = Vector3.zero;
		explosionAni.gameObject.SetActive(false);
		explosionAni.ResetToBeginning();	
		if(smokeAni != null) smokeAni.gameObject.SetActive(false);
		if(smokeAni2 != null) smokeAni2.gameObject.SetActive(false);
		if(initAni != null)
		{
			flyRenderer.gameObject.SetActive(false);
			initAni.gameObject.SetActive(true);
			// Random.Range with floats gives a start between 0 and 0.2s, so several projectiles
			// don't begin in step.
			Invoke("InitAnimation", Random.Range(0, 0.2f));
		}
		else
		{
			flyRenderer.gameObject.SetActive(true);
		}
	}

	void InitAnimation()
	{
		transform.DOLocalMoveX(initDistance, initDuration).SetRelative().OnComplete(()=>{
			initAni.ResetToBeginning();
			initAni.Play();
			flyRenderer.gameObject.SetActive(true);

			flyRenderer.color = new Color(1f, 1f, 1f, 0);
			flyRenderer.transform.localScale = Vector3.zero;
			DOTween.ToAlpha(()=>flyRenderer.color, x=>flyRenderer.color = x, 1, daggerInitDuration);
			DOTween.To(()=>flyRenderer.transform.localScale, x=>flyRenderer.transform.localScale = x, Vector3.one, daggerInitDuration).OnComplete(()=>{
				InitComplete();
			});
		});
	}

	void InitComplete()
	{
		isStartFly = false;
		isCompleteFly = false;
		PluffyX();
		PluffyY();
	}

	private void PluffyX()
	{
		// Each cycle moves by a random-signed offset and then back by -offset, so the sprite
		// returns to its rest point before the next cycle. Horizontal bobbing stops once flight
		// starts.
		if(pluffyMove.x > 0)
		{
			if(isStartFly || isCompleteFly) return;
			float offset = Random.Range(0,2) == 0 ? pluffyMove.x : -pluffyMove.x;
			pluffyTweener = flyRenderer.transform.DOLocalMoveX(offset, pluffyDuration.x).SetDelay(Random.Range(0f, 0.1f)).SetRelative().OnComplete(()=>{
				if(isStartFly || isCompleteFly) return;
				pluffyTweener = flyRenderer.transform.DOLocalMoveX(-offset, pluffyDuration.x).SetRelative().OnComplete(()=>{
					PluffyX();
				});
			});
		}
	}
	private void PluffyY()
	{
		if(pluffyMove.y > 0)
		{
			if(isCompleteFly) return;
			float offset = Random.Range(0,2) == 0 ? pluffyMove.y : -pluffyMove.y;
			// While flying, the swing doubles and takes a fifth of the time. With pluffyMove.y 0.1
			// and pluffyDuration.y 0.5, the idle swing is 0.1 over 0.5s and the in-flight swing is
			// 0.2 over 0.1s.
			pluffyTweenerY = flyRenderer.transform.DOLocalMoveY(isStartFly ? (offset * 2) : offset, isStartFly ? (pluffyDuration.y * 0.2f) : pluffyDuration.y).SetDelay(Random.Range(0f, 0.1f)).SetRelative().OnComplete(()=>{
				if(isCompleteFly) return;
				pluffyTweenerY = flyRenderer.transform.DOLocalMoveY(isStartFly ? (-offset * 2) : -offset, isStartFly ? (pluffyDuration.y * 0.2f) : pluffyDuration.y).SetRelative().OnComplete(()=>{
					PluffyY();
				});
			});
		}
	}
	public void Fly(SkillLevelStatData stat, AttackEffect effect)
	{
		gameObject.SetActive(true);
		StartCoroutine(ActuallyFly(stat, Random.Range(0, flyDelay), effect));
	}
	
	IEnumerator ActuallyFly(SkillLevelStatData stat, float delay, AttackEffect effect)
	{
		yield return new WaitForSeconds(delay);
		isStartFly = true;
		if(pluffyTweener != null) pluffyTweener.Kill();
		if(pluffyTweenerY != null) pluffyTweenerY.Kill();
		// The bob loops only run when initAni exists, because only that path reaches InitComplete,
		// so the vertical bob is restarted only then.
		if(initAni != null) PluffyY();
		// Only axes with a positive move value change. For move (1,0), flyDistance (8,3) and a
		// current local position of (2,1), the target is (8,1), and z becomes 0 through the
		// Vector2 conversion.
		Vector2 target = new Vector2(move.x > 0 ? flyDistance.x : transform.localPosition.x, move.y > 0 ? flyDistance.y : transform.localPosition.y);
		if(GameManager.Instance.isEffect && flySound != null) audioSource.PlayOneShot(flySound);
		flyRenderer.gameObject.SetActive(true);
		transform.DOLocalMove(target, flyDuration).SetEase(flyEase).OnComplete(()=>{
			// Setting this flag ends both bob loops at their next check.
			isCompleteFly = true;
			flyRenderer.gameObject.SetActive(false);
			if (explosionRot > 0)
				explosionAni.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(-explosionRot, explosionRot));
			explosionAni.gameObject.SetActive(true);			
			explosionAni.Play();
			if(smokeAni != null)
			{
				smokeAni.gameObject.SetActive(true);
				smokeAni.ResetToBeginning();
				smokeAni.Play();
			}
			if(smokeAni2 != null)
			{
				smokeAni2.gameObject.SetActive(true);
				smokeAni2.ResetToBeginning();
				smokeAni2.Play();
			}

			BattleManager.Instance.AttackMonster(stat);
			BattleManager.Instance.ShakeStage();
			if(GameManager.Instance.isEffect && hitSound != null) audioSource.PlayOneShot(hitSound);
			if(effect != null) effect.CompleteAni();
		});
	}

	
}
