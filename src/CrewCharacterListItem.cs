/*
 * Represents one crew slot through thisData, a lock overlay and three buttons. FadeOpen fades the
 * overlay out, notifies any TutorialManager, then leaves only the add button visible.
 * UnSetCharacter and ClickRemove pass the slot's crew id to GameManager.SetCrew and empty the
 * slot.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Add Crew Popup의 Character Object
/// </summary>
public class CrewCharacterListItem : MonoBehaviour {

	public Transform characterParent;
	public UILabel indexLabel;

	public UISprite disableObj;
	public UILabel requireLevelLabel;
	public GameObject requireDiaObj;
	public UILabel requireDiaLabel;

	public CrewData thisData ;
	private int index;

	private GameObject tempCharacter;

	public GameObject btnAdd;
	public GameObject btnRemove;
	public GameObject btnCharacter;

	public void SetData (int idx, CrewData data ) {
	}

	private void FadeOpen () {
		disableObj.gameObject.SetActive(true);
		disableObj.alpha = 1f;
		// The overlay fades from opaque to clear over 2 s with an InCirc ease, so most of the
		// change comes near the end, and the buttons switch only once it completes.
		DOTween.To(()=> disableObj.alpha , x=> disableObj.alpha = x, 0f, 2f).SetEase (Ease.InCirc).OnComplete(()=>{

			if (TutorialManager.Instance != null){
				TutorialManager.Instance.Check();
			}
			
			disableObj.gameObject.SetActive(false);
			btnAdd.SetActive(true);
			btnRemove.SetActive(false);
			btnCharacter.SetActive(false);
		});
	}

	public void UnSetCharacter () {
		// The null check turns a second call on an emptied slot into a no-op, so SetCrew runs once
		// per assigned crew.
		if (thisData == null) return;

		GameManager.Instance.SetCrew(thisData.id);
		thisData = null;
	}

	public void ClickOpen () {
	}

	/// <summary>
	/// Clicks the add.
	/// </summary>
	public void ClickAdd () {
	}

	/// <summary>
	/// Clicks the remove.
	/// </summary>
	public void ClickRemove () {
		if (thisData == null) return;

		GameManager.Instance.SetCrew(thisData.id);
		thisData = null;
	}

	/// <summary>
	/// Clicks the character.
	/// </summary>
	public void ClickCharacter () {
		if (thisData == null) return;
	}

}
