/*
 * Shows or hides an alert badge by type and, while shown, pulses its sprite between normal and 1.5
 * times size through chained scale tweens.
 */
using UnityEngine;
using DG.Tweening;

public class AlertObject : MonoBehaviour {

	public UISprite alertSprite;

	float duration = 0.3f;
	float scale = 1.5f;

	public void SetData(AlertType type)
	{
		if (type == AlertType.NONE) {
			gameObject.SetActive (false);
		} else {
			gameObject.SetActive (true);
			alertSprite.spriteName = type == AlertType.COMPLETE ? "news_02" : "news_01";
			GameManager.Instance.KillTween (alertSprite.transform);
			BlingAlert();
		}
	}

	void BlingAlert()
	{
		// The pulse stops after its current cycle once the object is deactivated, since each cycle
		// only reschedules from its completion.
		if (!gameObject.activeSelf)
			return;

		alertSprite.transform.DOScale (new Vector3 (scale, scale, 1), duration)
			.OnComplete (() => {
			alertSprite.transform.DOScale (Vector3.one, duration)
				.OnComplete (() => BlingAlert());
		});
	}

}
