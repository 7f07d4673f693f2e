/*
 * Plays a level-up flash on a skill list row: one sprite fades out while a second grows from zero
 * scale and then blinks out. Focus toggles the row's highlight object.
 */
using UnityEngine;
using DG.Tweening;

public class SkillListItem : MonoBehaviour {

	public UISprite levelupSprite1;
	public UISprite levelupSprite2;

	private DG.Tweening.Tweener tweener1;
	private DG.Tweening.Tweener tweener2;

	public GameObject focusObj;

	public void Focus(bool focus) {
		focusObj.SetActive(focus);
	}

	public void LevelupEffect() {
		// Earlier tweens are stopped so that a repeated level-up starts over; the scale tween is
		// not stored in a field, so it is stopped through GameManager.KillTween on the transform.
		GameManager.Instance.KillTween(levelupSprite2.transform);
		if(tweener1 != null) {
			tweener1.Kill();
		}
		if(tweener2 != null) {
			tweener2.Kill();
		}
		levelupSprite1.gameObject.SetActive(true);
		levelupSprite1.alpha = 1f;
		levelupSprite2.gameObject.SetActive(true);
		levelupSprite2.alpha = 1f;
		levelupSprite2.transform.localScale = Vector3.zero;
		tweener1 = DOTween.To(() => levelupSprite1.alpha, x => levelupSprite1.alpha = x, 0f, 0.3f).OnComplete(()=>{
			levelupSprite1.gameObject.SetActive(false);
		});
		levelupSprite2.transform.DOScale(1f, 0.3f).OnComplete(()=>{
			// tweener2 is reassigned at each blink step so Kill reaches the step that is running;
			// each blink takes 0.05 s and the last fade takes 0.1 s.
			tweener2 = DOTween.To(() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 0f, 0.05f).OnComplete(()=>{
				tweener2 = DOTween.To(() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 1f, 0.05f).OnComplete(()=>{
					tweener2 = DOTween.To(() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 0f, 0.05f).OnComplete(()=>{
						tweener2 = DOTween.To(() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 1f, 0.05f).OnComplete(()=>{
							tweener2 = DOTween.To(() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 0f, 0.1f).OnComplete(()=>{
								levelupSprite2.gameObject.SetActive(false);
							});
						});
					});
				});
			});
		});
	}
}
