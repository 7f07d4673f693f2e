/*
 * Keeps one persistent UI root holding a popup stack, a reused loading screen, chat balloons and
 * the audio sources. popupList keeps the newest popup at index 0. Opening a popup hides the
 * previous top, and closing one shows the next. Input is routed through UI camera event masks,
 * with page input off while popups, the title, loading or a balloon are up. Loading raises camera
 * depth to 91 when a TutorialManager exists, and a MessagePopup always does. Closing sets it back
 * to 89 only when a TutorialManager exists.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class UIManager : MonoBehaviour {
	
	static private UIManager instance;
	/// <summary>
	/// Looks for an instance in the scene first and instantiates the Prefabs/UIManager resource
	/// only when none exists, so the first access may create the object.
	/// </summary>
	static public UIManager Instance {
		get{
			if (instance == null){
				instance = FindObjectOfType(typeof(UIManager)) as UIManager;
				if (instance == null) {
					GameObject obj = Instantiate(Resources.Load("Prefabs/UIManager")) as GameObject;
					obj.name = "UIManager";
					instance = obj.GetComponent<UIManager>();
				}
			}
			return instance;
		}
	}

	private GameObject loadingObj = null;
	private Loading currentLoading;
	public Camera cam;
	public UICamera uiCam;
	public GameObject cover;
	public TitleManager title;
	public AudioListener audioListener;
	public AudioSource bgmSource;
	public AudioSource efxSource;
	public Transform popupParent;
	private ChatBalloon chatObj;
	private ChatBalloon characterSpeech;
	private List<Popup> popupList = new List<Popup>();

	void Awake () {
		instance = this;
		// The manager object persists across scene loads, and Awake also forces the title on.
		DontDestroyOnLoad(instance.gameObject);
		if (!title.gameObject.activeSelf) {
			title.gameObject.SetActive(true);
		}
	}

	public Popup GetCurrentPopup () {
		if (popupList.Count > 0){
			return popupList[0];
		}
		return null;
	}

	public void SetDepth (int depth) {
		cam.depth = depth;
	}

	public void CloseTitle () {
		if (title != null) {
			Destroy(title.gameObject);
		}
		title = null;
	}

	public void SetTitleMessage (string message) {

	}

	public void PageActive (bool active) {

		// Each mask is a single layer bit: 2^12 = 4096 lets only layer 12 receive events, and 0
		// blocks all input on that camera. The battle cameras change only when a BattleManager
		// exists.
		MainManager.Instance.uiCam.eventReceiverMask = active ? (int) Mathf.Pow(2,12) : 0;
		if (BattleManager.Instance != null) {
			BattleManager.Instance.uiCam.eventReceiverMask = active ? (int) Mathf.Pow(2,11) : 0;
			BattleManager.Instance.stageCam.eventReceiverMask = active ? (int) Mathf.Pow(2,8) : 0;
		}
	}

	public void PopupActive(bool isActive) {

		// 2^14 = 16384 limits the popup camera to layer 14.
		uiCam.eventReceiverMask = isActive ? (int) Mathf.Pow(2,14) : 0;
	}

	public void CheckBGM () {
		// A missing key reads as 0, so music stays off until the setting has been saved as 1.
		bool on = PlayerPrefs.GetInt ("SettingBGM") == 1;
		GameManager.Instance.isBGM = on;

		bgmSource.enabled = on;
	}

	public void CheckEffect () {
		bool on = PlayerPrefs.GetInt ("SettingEffect") == 1;
		GameManager.Instance.isEffect = on;

		efxSource.enabled = on;
	}

	public void Loading () {
		Loading (LoadingType.SIMPLE);
	}

	public void Loading ( LoadingType type ) {
		Debug.Log("Loading   " + type);


		
		if (TutorialManager.Instance != null) {
			SetDepth(91);
		}
		// One Loading instance is created and kept in currentLoading; later calls reuse it, and
		// CloseLoading only deactivates it.
		if (currentLoading == null) {
			if (loadingObj == null) {
				loadingObj = Resources.Load("Prefabs/Popup/Loading") as GameObject;
				// If the prefab cannot be loaded, the method returns before input is disabled.
				if (loadingObj == null) {return;}
			}
			GameObject loadingInstance = Instantiate(loadingObj) as GameObject;
			loadingInstance.name = "Loading";
			loadingInstance.transform.parent = transform;
			loadingInstance.transform.localScale = Vector3.one;
			loadingInstance.transform.localPosition = Vector3.zero;
			currentLoading = loadingInstance.GetComponent<Loading>();
		}
		currentLoading.SetLoading(type);

		PageActive(false);
		PopupActive(false);
	}

	public void PageActiveCheck () {
		// Example: with one popup open and the title destroyed, page input is off and popup input
		// on; with no popups and no title it is the reverse.
		PageActive(popupList.Count == 0 && title == null);

		PopupActive(popupList.Count > 0 || title != null);
	}

	public void CloseLoading () {
		if (currentLoading == null) return;
		
		if (TutorialManager.Instance != null) {
			SetDepth(89);
		}
		currentLoading.gameObject.SetActive(false);
		PageActiveCheck();
	}

	public void DestroyCurrentPopup (){
		if (popupList.Count > 0) {
			popupList[0].DestroyObj();
		}
	}

	public void ClosePopup (Popup popup){
		// Closing a popup not in the list removes nothing, but the top is still re-shown and input
		// recomputed.
		if (popupList != null && popupList.Count > 0) {
			if ( popupList.Contains(popup) ) {
				popupList.Remove(popup);
			}
			if (popupList.Count > 0) {
				popupList[0].gameObject.SetActive(true);
			}
		}
		PageActiveCheck();

		// Depth 91 from Loading or a message popup returns to 89 when a popup closes.
		if (TutorialManager.Instance != null && cam.depth == 91) {
			SetDepth(89);
		}
	}

	public void UpdatePopup () {
		for (int i=0;i<popupList.Count;i++) {
			popupList[i].UpdateText();
		}
	}

	public Popup OpenPopup (string popupName) {
		GameObject prefab = Resources.Load("Prefabs/Popup/"+popupName) as GameObject;
		if (prefab == null) {
			GameManager.Log("OpenPopup Fail | popupName = " + popupName);
			return null;
		}
		GameObject popupObj = Instantiate(prefab) as GameObject;
		popupObj.name = popupName;
		popupObj.transform.parent = popupParent;
		popupObj.transform.localScale = Vector3.one;
		popupObj.transform.localPosition = Vector3.zero;
		Popup popup = popupObj.GetComponent<Popup>();

		if (popup == null) {
			GameManager.Log("OpenPopup GetComponenet Fail | popupName = " + popupName);
			Destroy(popupObj);
			return null;
		}

		// The previous top is deactivated, not destroyed, so ClosePopup can show it again.
		if (popupList.Count > 0){
			popupList[0].gameObject.SetActive(false);
		}
		popupList.Insert(0, popup);

		PageActive(false);
		PopupActive(true);

		if (TutorialManager.Instance != null) {
			TutorialManager.Instance.SetActive(false);
		}

		if (popup.GetType() == typeof(MessagePopup)) {
			SetDepth(91);
		}
		return popup;
	}

	public void OpenMessage ( string message ) {
		// Overloads without a title use SIMPLE and those with a title default to MESSAGE. All of
		// them end in the four-argument version, which opens the "message" popup.
		OpenMessage ( string.Empty, message, MessagePopupType.SIMPLE, null);
	}
	public void OpenMessage ( string message, MessagePopupCallback callback ) {
		OpenMessage ( string.Empty, message, MessagePopupType.SIMPLE, callback);
	}
	public void OpenMessage ( string message, MessagePopupType type, MessagePopupCallback callback ) {
		OpenMessage ( string.Empty, message, type, callback);
	}
	public void OpenMessage ( string title, string message ) {
		OpenMessage ( title, message, MessagePopupType.MESSAGE, null);
	}
	public void OpenMessage ( string title, string message, MessagePopupCallback callback ) {
		OpenMessage ( title, message, MessagePopupType.MESSAGE, callback);
	}
	public void OpenMessage ( string title, string message, MessagePopupType type ) {
		OpenMessage ( title, message, type, null);
	}
	public void OpenMessage ( string title, string message, MessagePopupType type, MessagePopupCallback callback ) {
		MessagePopup popup = (MessagePopup)OpenPopup("message");
		popup.SetData(title, message, type, callback);
	}

	public void Chat ( bool isPlayer, Vector3 pos, string name, string message, ChatCallback callback) {
		// One balloon is created and reused, and pos applies only on creation, so later calls keep
		// the first position.
		if (chatObj != null ) {
			chatObj.SetMessage( isPlayer, name, message, callback);
		} else {
			GameObject prefab = Resources.Load("Prefabs/Etc/chat_balloon") as GameObject;
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = pos;
			chatObj = obj.GetComponent<ChatBalloon>();

			chatObj.SetMessage ( isPlayer, name, message, callback);
		}

		// A balloon blocks page input and enables popup input until something calls
		// PageActiveCheck again.
		PageActive(false);
		PopupActive(true);
	}

	public void TownSpeech ( string message, ChatCallback callback) {
		if (characterSpeech != null ) {
			characterSpeech.SetMessage( message, callback);
		} else {
			GameObject prefab = Resources.Load("Prefabs/Etc/town_character") as GameObject;
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			characterSpeech = obj.GetComponent<ChatBalloon>();

			characterSpeech.SetMessage ( message, callback);
		}

		PageActive(false);
		PopupActive(true);
	}

}
