/*
 * Flies a thrown projectile in a straight line from one point to another and applies its hit when
 * it lands. Throw either spins the height child or tilts the whole object along the flight
 * direction. It can also lift the height child into an arc. When the linear move completes, the
 * object hides itself, plays the skill's effect, calls BattleManager.AttackMonsterCrew with the
 * stat and slot, and plays the hit sound if there is one.
 */
using UnityEngine;
using DG.Tweening;

public class AttackThrowObject : MonoBehaviour {
	public float throwHeight;
	public Transform heightObj;
	private CharacterAttack thisAttack;
	private Tweener thisTweener;
	public bool isRandomRotation;
	public float spin;

	void Start () {
	
	}
	
	public void Throw(Vector3 from, Vector3 to, float duration, LevelStatData stat, CharacterSkill skill, AudioSource hitSound, int thisSlot)
	{
		// Killing the previous move keeps a reused projectile from finishing an earlier throw and
		// dealing that damage as well; its rise or fall on the height child is killed too.
		if(thisTweener != null) thisTweener.Kill();
		GameManager.Instance.KillTween(heightObj);
		gameObject.SetActive(true);
		Vector2 from2d = new Vector2(from.x, from.y);
		Vector2 to2d = new Vector2(to.x, to.y);
		Vector2 direction = to2d - from2d;
		// A positive spin turns the height child from zero to spin degrees over the flight, and
		// the body is then not tilted.
		if(spin > 0) 
		{
			heightObj.localEulerAngles = Vector3.zero;
			DOTween.To(()=>heightObj.localEulerAngles, x=>heightObj.localEulerAngles = x, new Vector3(0, 0, spin), duration);	
		}
		else {
			// The tilt mirrors for leftward throws: direction (1,1) gives 90-45=45, (-1,1) gives
			// -90-(-45)=-45, and both (1,0) and (-1,0) give 0.
			float rotAngle = 0;
			if(direction.x > 0)
			{
				rotAngle = 90f - (Mathf.Atan2(direction.x, direction.y) * 180f/Mathf.PI);
			}
			else {
				rotAngle = -90 - (Mathf.Atan2(direction.x, direction.y) * 180f/Mathf.PI);
			}
			transform.localEulerAngles = new Vector3(0, 0, rotAngle);
		}


		transform.position = from;
		thisTweener = transform.DOMove(to, duration).SetEase(Ease.Linear).OnComplete(()=>{
			gameObject.SetActive(false);
			if(skill.effect != null) skill.effect.Play();
			BattleManager.Instance.AttackMonsterCrew(stat, thisSlot);
			if(hitSound != null && skill.hitSound != null) GameManager.Instance.PlaySound(hitSound, skill.hitSound);
		});
		// The arc rises to throwHeight with OutCubic over the first half and falls back to zero
		// with InCubic over the second. Together they last exactly as long as the move.
		if(throwHeight > 0)
		{
			heightObj.DOLocalMoveY(throwHeight, duration * 0.5f).SetRelative(false).SetEase(Ease.OutCubic).OnComplete(()=>{
				heightObj.DOLocalMoveY(0, duration * 0.5f).SetRelative(false).SetEase(Ease.InCubic);
			});
		}
	}



	void CompleteTween()
	{
	}
}
