/*
 * Shows one mine in the mine popup in one of three states, READY, DIGGING or COMPLETE. The state
 * comes from comparing the player's current mine and its elapsed time with the mine's required
 * time. While digging, TickTime runs once a second through Invoke to advance the elapsed count and
 * update the label, and it calls SetData again when the time is reached so the row switches to
 * COMPLETE. BlingSprite and SpinSprite loop tweens for the state visuals, and OnClickBtn passes
 * the mine to the current MinePopup action that matches the state.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MineListItem : MonoBehaviour
{
	public UISprite diggingSprite;
	public GameObject completeObj;

	public UISprite haloSprite;
	public UISprite lightSprite;

	public UILabel label1;
	public UILabel label2;
	public UILabel label3;

	public UISprite btnSprite;
	public UILabel btnLabel;

	private MineState state;
	/// <summary>
	/// Elapsed seconds since the player's mine started; SetData seeds it from the clock and
	/// TickTime then advances it.
	/// </summary>
	private int flowTime;
	private MineData thisData;

	public void SetData (MineData data)
	{
		thisData = data;
		MineUserInfo userInfo = null;
		// Only the mine the player is currently working counts as started; every other row shows
		// READY.
		if (GameManager.Instance.PlayerData.currentMine != null && GameManager.Instance.PlayerData.currentMine.id == data.id)
			userInfo = GameManager.Instance.PlayerData.currentMine;
		
		if (userInfo != null) {
			// For example, a start of 1000 and a current time of 4600 give flowTime 3600, so a
			// mine with time 3600 is COMPLETE.
			flowTime = (int)(GameManager.Instance.GetCurrentTime () - userInfo.startTime);
			if (flowTime >= data.time) {
				state = MineState.COMPLETE;
				completeObj.SetActive (true);
				diggingSprite.gameObject.SetActive (false);
				label1.text = GameManager.Instance.GetText (data.name);
				SpinSprite (haloSprite, 4f);
				BlingSprite (lightSprite, 0.3f);
				btnSprite.spriteName = "battle_button04";
				btnLabel.text = GameManager.Instance.GetText ("mine_complete");
			} else {
				state = MineState.DIGGING;
				completeObj.SetActive (false);
				diggingSprite.gameObject.SetActive (true);
				label1.text = GameManager.Instance.GetText (data.name);
				BlingSprite (diggingSprite, 1f);
				btnSprite.spriteName = "battle_button03";
				btnLabel.text = GameManager.Instance.GetText ("mine_digging");

				// Cancels any pending tick before scheduling a new one, so refreshing the row
				// doesn't start a second tick chain.
				CancelInvoke ("TickTime");
				Invoke ("TickTime", 1f);
			}
		} else {
			state = MineState.READY;
			completeObj.SetActive (false);
			diggingSprite.gameObject.SetActive (false);
			label1.text = GameManager.Instance.GetText (data.name);
			btnSprite.spriteName = "battle_button02";
			btnLabel.text = GameManager.Instance.GetText ("mine_ready");
		}
		// data.time is in seconds and integer division gives whole hours, so 5400 shows 1.
		label2.text = string.Format (GameManager.Instance.GetText ("num_people"), data.crew_num) + " / " + (data.time / 3600) + GameManager.Instance.GetText ("time") + " / ";
		// The yield shown is crew count times whole hours; for example, 3 crew on a 7200 s mine
		// give 6.
		label3.text = string.Format (GameManager.Instance.GetText ("num"), data.crew_num * (data.time / 3600));	
	}

	private void TickTime ()
	{
		flowTime++;
		// Counts locally instead of reading the clock each second. Reaching the target reruns
		// SetData, which reads the real clock and shows COMPLETE.
		if (flowTime >= thisData.time) {
			SetData (thisData);
		} else {
			label1.text = GameManager.Instance.GetText (thisData.name) + GameManager.Instance.GetText ("mine") + " (" + GameManager.Instance.GetMinString (flowTime) + "/" + GameManager.Instance.GetMinString (thisData.time) + ")";
			Invoke ("TickTime", 1f);
		}
	}

	/// <summary>
	/// Fades alpha up then down and repeats forever while the sprite's object is active; hiding the
	/// object ends the loop at the next cycle. A new call kills the running fade, so a refreshed row
	/// keeps one loop.
	/// </summary>
	private void BlingSprite (UISprite sprite, float duration)
	{
		if (sprite == null)
			return;
		if (!sprite.gameObject.activeSelf)
			return;
		List<Tween> fades = DOTween.TweensById (sprite);
		if (fades != null)
			for (int i = 0; i < fades.Count; i++)
				fades [i].Kill ();
		sprite.alpha = 0f;
		DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 1f, duration).SetId (sprite).OnComplete (delegate {
			DOTween.To (() => sprite.alpha, x => sprite.alpha = x, 0f, duration).SetId (sprite).OnComplete (delegate {
				BlingSprite (sprite, duration);
			});
		});
	}

	private void SpinSprite (UISprite sprite, float duration)
	{
		// Hidden sprites are not spun, so hiding the object also ends the loop at the next turn.
		if (!sprite.gameObject.activeSelf)
			return;
		// Resets to zero each turn so the angle does not keep growing across 360° additive spins;
		// the running turn is killed first, so a refreshed row keeps one spin.
		GameManager.Instance.KillTween (sprite.transform);
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.DORotate (new Vector3(0f, 0f, 360f), duration, RotateMode.LocalAxisAdd).OnComplete (delegate {
			SpinSprite (sprite, duration);
		});
	}

	public void OnClickBtn ()
	{
		// Treats the current popup as the MinePopup that hosts this row, and the state picks which
		// of its actions runs.
		MinePopup popup = UIManager.Instance.GetCurrentPopup () as MinePopup;
		switch (state) {
		case MineState.READY:
			popup.ReadyMine (thisData);
			break;
		case MineState.DIGGING:
			popup.ViewMine (thisData);
			break;
		case MineState.COMPLETE:
			popup.RewardMine (thisData);
			break;
		}
	}

	#region Internal Types

	enum MineState
	{
		READY,
		DIGGING,
		COMPLETE
	}

	#endregion
}
