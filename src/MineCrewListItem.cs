/*
 * Shows one crew row in the mine list and turns taps into upgrades. SetData fills the level, icon,
 * type frame and bottom area from a CrewData. OnClickBtn either opens the crew info popup at an
 * evolution level or asks GameManager to upgrade, and on success replays the level-up flash and
 * refreshes the row from the updated crew data. Taps and presses share clickCount and
 * currentClickTime, which Update ages each frame to decide when OpenLevelupWindow runs.
 */
using UnityEngine;
using DG.Tweening;

public class MineCrewListItem : MonoBehaviour
{
	public UILabel levelLabel;
	public UITexture characterTexture;
	public UISprite typeSprite;
	public UISprite bottomSprite;
	public UILabel bottomLabel;
	public GameObject coinObj;
	public UILabel coinLabel;

	private CrewData thisData;

	public UISprite levelupSprite1;
	public UISprite levelupSprite2;

	/// <summary>
	/// Seconds a tap keeps the click streak alive; OnClickBtn resets currentClickTime to this and
	/// Update counts it down.
	/// </summary>
	private float clickTime = 1f;
	/// <summary>
	/// Seconds a press must be held before Update opens the level-up window.
	/// </summary>
	private float pushTime = 1f;

	private Tweener tweener1;
	private Tweener tweener2;

	/// <summary>
	/// Taps inside the current streak window; Update clears it once currentClickTime drops below
	/// zero.
	/// </summary>
	private int clickCount;
	/// <summary>
	/// Counts down after a tap and counts up while pressed, so the two uses share one value;
	/// PushItem resets it to zero when a press starts.
	/// </summary>
	private float currentClickTime;

	private bool isPush;

	public void SetData (CrewData crew)
	{
		thisData = crew;
		levelLabel.text = crew.level.ToString ();
		characterTexture.mainTexture = Resources.Load (crew.iconPath) as Texture2D;
		switch (crew.type) {
		case CrewType.MELEE:
			typeSprite.spriteName = "monster frame_01";
			break;
		case CrewType.RANGE:
			typeSprite.spriteName = "monster frame_02";
			break;
		case CrewType.MAGIC:
			typeSprite.spriteName = "monster frame_03";
			break;
		}
		// A next level that is a multiple of 100 is an evolution step. For example, level 99 gives
		// (99+1)%100 == 0, so the row shows the evolution label instead of a coin price.
		if ((crew.level + 1) % 100 == 0) {
			bottomLabel.gameObject.SetActive (true);
			coinObj.SetActive (false);

			bottomLabel.text = GameManager.Instance.GetText ("evolution");
			bottomSprite.spriteName = "info_05";
		} else {
			bottomLabel.gameObject.SetActive (false);
			coinObj.SetActive (true);

			// The price shown is the cost of the next level, read from the stat table for
			// crew.level + 1.
			LevelStatData data = GameManager.Instance.GetCrewStatData (crew.id, crew.level + 1);
			coinLabel.text = GameManager.Instance.GetNumText (data.cost);

			bottomSprite.spriteName = "info_03";
		}
	}

	public void OnClickBtn ()
	{
		// Same test as SetData, so the tap does what the bottom label shows.
		if ((thisData.level + 1) % 100 == 0) {
			// popup info, evolution
			CrewInfoPopup popup = UIManager.Instance.OpenPopup ("crew_info") as CrewInfoPopup;
			popup.SetData (thisData);
		}
		else {
			if (GameManager.Instance.UpgradeCrew (thisData)) {
				LevelupEffect ();
				// Refreshes from GameManager's crew data rather than thisData, so the row shows
				// the new level and the next cost.
				SetData (GameManager.Instance.GetCrewData (thisData.id));
			}
		}

		clickCount ++;
		currentClickTime = clickTime;

		// A fourth tap (count 4 > 3) opens the level-up window. Each tap resets the countdown, so
		// every tap must land within clickTime of the one before.
		if (clickCount > 3) {
			OpenLevelupWindow ();
		}

	}

	public void LevelupEffect ()
	{
		// Stops any running flash before restarting, so quick repeated upgrades don't leave
		// several tweens fighting over alpha and scale.
		GameManager.Instance.KillTween (levelupSprite2.transform);
		if (tweener1 != null)
			tweener1.Kill ();
		if (tweener2 != null)
			tweener2.Kill ();

		levelupSprite1.gameObject.SetActive (true);
		levelupSprite1.alpha = 1f;
		levelupSprite2.gameObject.SetActive (true);
		levelupSprite2.alpha = 1f;
		levelupSprite2.transform.localScale = Vector3.zero;

		// Sprite 1 fades out over 0.3 s while sprite 2 grows from zero scale. Sprite 2 then blinks
		// off, on, off, on and fades out, with each step started from the previous OnComplete.
		// Each step is stored in tweener2, so the next effect can kill it.
		tweener1 = DOTween.To (() => levelupSprite1.alpha, x => levelupSprite1.alpha = x, 0f, .3f).OnComplete (delegate {
			levelupSprite1.gameObject.SetActive (false);
		});

		levelupSprite2.transform.DOScale (1f, .3f).OnComplete (delegate {
			tweener2 = DOTween.To (() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 0f, .05f).OnComplete (delegate {
				tweener2 = DOTween.To (() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 1f, .05f).OnComplete (delegate {
					tweener2 = DOTween.To (() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 0f, .05f).OnComplete (delegate {
						tweener2 = DOTween.To (() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 1f, .05f).OnComplete (delegate {
							tweener2 = DOTween.To (() => levelupSprite2.alpha, x => levelupSprite2.alpha = x, 0f, .1f).OnComplete (delegate {
								levelupSprite2.gameObject.SetActive (false);
							});
						});
					});
				});
			});
		});
	}

	void Update ()
	{
		if (isPush) {
			currentClickTime += Time.deltaTime;

			// Holding longer than pushTime opens the window once; clearing isPush keeps it from
			// reopening every frame.
			if (currentClickTime > pushTime) {
				isPush = false;
				OpenLevelupWindow ();
			}
		} else {
			// After release the timer counts down from the last tap, and dropping below zero ends
			// the streak. The > 0 guard stops it from decrementing forever.
			if (currentClickTime > 0f) {
				currentClickTime -= Time.deltaTime;
				if (currentClickTime < 0f)
					clickCount = 0;
			}
		}
	}

	public void PushItem ()
	{
		isPush = true;
		currentClickTime = 0f;
	}

	public void ReleaseItem ()
	{
		isPush = false;
	}

	private void OpenLevelupWindow ()
	{
	}
}
