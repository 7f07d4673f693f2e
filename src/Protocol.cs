/*
 * Stores player data and daily quest data in PlayerPrefs and talks to a game server for saves,
 * loads, server time, version checks and coupons. Player and quest data are serialized to JSON and
 * passed through Encrypt before they are stored or uploaded; Decrypt reverses this on load. Server
 * calls are coroutines run on GameManager, and they report back through GameManager setters and
 * UIManager messages. Network failures in the time and version checks offer a retry popup.
 * VersionCheck starts the load chain, and a passing check goes on to request server time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Wrapper for a server response. data holds the encrypted JSON payload that LoadServerPlayerData
/// decrypts.
/// </summary>
public class ServerProtocol {
	public string code;
	public string msg;
	public string data;
}

public class ServerUserLoadData {
	public string platform;
	public List<int> platformIds;
}

public class ServerUserLoginData {
	public string platform;
	public string platformId;
}


public class ServerUserData {
	public int userId;
	public string platform;
	public string platformId;
	public bool completeTutorial;
	public string token;
	public string userData;
}
public class ServerUserDataList {
	public List<ServerUserData> users;
}

public class SaveDataBase {
	public int userId;
	public long saveTime;
	public bool completeTutorial;
	public string name;
	public int type;
	public int key;
	public long keyRemainTime;

	public long coin;
	public int currentPickCar;
	public string locale;
}


public class ServerTime {
	public string time;
}

public class Protocol
{
	private static Protocol _instance;
	
	/// <summary>
	/// Its UTF-8 bytes are the key for both Encrypt and Decrypt, so changing it makes data saved
	/// earlier unreadable.
	/// </summary>
	private static string encryptionKey = "YOUR_24_BYTE_KEY_HERE___";
	
	public static Protocol Instance {
		get {
			if (_instance == null) {
				_instance = new Protocol();
			}
			return _instance;
		}
	}

	string ServerUrl {
		get {
			// Read from the GAME_SERVER_URL environment variable, with a default when it is unset.
			// It must end with a slash because API paths are appended directly.
			return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://game-server.example/";
		}
	}

	public void SavePlayerData(bool isServer) {
		// With no player data loaded, nothing is saved locally or to the server.
		if (GameManager.Instance.PlayerData == null) {
			return;
		}

		SaveLocalPlayerData ();
		if (isServer) {
			GameManager.Instance.StartCoroutine (SaveServerPlayerData ());
		}
	}

	void SaveLocalPlayerData() {
		string saveData = JsonWriter.Serialize(GameManager.Instance.PlayerData);
		saveData = Encrypt (saveData);
		// The local key is built from PlayerData.id, but LoadLocalPlayerData builds it from
		// GameManager.PlayerId, so both must hold the same value for a save to be found again.
		PlayerPrefs.SetString ("PlayerData" + GameManager.Instance.PlayerData.id, saveData);
	}

	IEnumerator SaveServerPlayerData() {
		GameManager.Log ("LoadServerPlayerData  playerid = " + GameManager.Instance.PlayerId);
		string url = ServerUrl + "api/user/save";
		WWWForm form = new WWWForm();
		// Sends the encrypted JSON as jsonData, with PlayerId as id. The result message is shown
		// and loading is closed whether or not the upload succeeds.
		form.AddField("id", GameManager.Instance.PlayerId);
		string saveData = JsonWriter.Serialize(GameManager.Instance.PlayerData);
		saveData = Encrypt (saveData);
		form.AddField("jsonData", saveData);
		WWW www = new WWW(url, form);
		yield return www;
		if (www.error != null) {
			GameManager.Log ("SaveServerPlayerData error = " + www.error);
			UIManager.Instance.OpenMessage(string.Format(GameManager.Instance.GetText("fail_save_data"), www.error), MessagePopupType.MESSAGE, null);
		} else {
			GameManager.Log ("SaveServerPlayerData " + www.text);
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("success_save_data"));
			
		}
		UIManager.Instance.CloseLoading ();
	}

	public UserData LoadLocalPlayerData() {
		string key = "PlayerData" + GameManager.Instance.PlayerId;
		// An entry that decrypts but deserializes to null still yields a fresh UserData. A missing
		// key, or an exception while decrypting or parsing, returns null.
		if (PlayerPrefs.HasKey (key) && PlayerPrefs.GetString (key) != null) {
			UserData userData = new UserData ();
			try {
				string localData = PlayerPrefs.GetString (key);
				localData = Decrypt (localData);
				UserData localUserData = JsonReader.Deserialize<UserData> (localData);
				if (localUserData != null) {
					userData = localUserData;
				}
				return userData;
			} catch (Exception e) {
				GameManager.Log ("LoadLocalPlayerData  Exception = " + e);
				return null;
			}
		} else {
			return null;
		}
	}

	public IEnumerator LoadServerPlayerData() {
		GameManager.Log ("LoadServerPlayerData  playerid = " + GameManager.Instance.PlayerId);
		string url = ServerUrl + "api/user/" + GameManager.Instance.PlayerId;
		WWW www = new WWW (url);
		yield return www;
		
		if (www.error != null) {
			GameManager.Log("LoadServerPlayerData error = " + www.error);
			// Every failure, whether a network error, empty data or a parse error, installs a new
			// empty UserData so loading can still finish.
			GameManager.Instance.SetPlayerData(new UserData ());
		} else {
			try {
				ServerProtocol result = JsonReader.Deserialize<ServerProtocol> (www.text);
				if (!string.IsNullOrEmpty (result.data)) {
					string resultData = Decrypt(result.data);
					GameManager.Log("LoadServerPlayerData   " + resultData);
					UserData resultUserData = JsonReader.Deserialize<UserData> (resultData);
					GameManager.Instance.SetPlayerData(resultUserData);
				} else {
					GameManager.Instance.SetPlayerData(new UserData ());
				}
			} catch(Exception e) {
				GameManager.Log("SaveServerPlayerData exception = " + e);
				GameManager.Instance.SetPlayerData(new UserData());
			}
		}

		if (GameManager.Instance.loadState != LoadState.COMPLETE) {
			GameManager.Instance.loadState = LoadState.COMPLETE;
		}
	}

	public IEnumerator GetServerTime() {
		// When offline or on a request error, loading is closed and confirming the message calls
		// GameManager.GetServerTime again.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			UIManager.Instance.CloseLoading();
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("network_error"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
				GameManager.Instance.GetServerTime();
			});
			yield break;
		}

		WWW www = new WWW(ServerUrl + "api/time");
		yield return www;
		if (www.error != null) {
			GameManager.Log ("GetServerTime  error " + www.error);

			UIManager.Instance.CloseLoading();
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("network_error"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
				GameManager.Instance.GetServerTime();
			});
		} else {
			ServerTime serverTime = JsonReader.Deserialize<ServerTime>(www.text);
			// Passes the time to GameManager as the raw string from the server.
			GameManager.Instance.SetCurrentTime(serverTime.time);
		}
	}

	public void VersionCheck() {
		GameManager.Instance.versionPass = false;
		UIManager.Instance.Loading();
		GameManager.Instance.StartCoroutine(DoVersionCheck());
	}

	IEnumerator DoVersionCheck() {
		string url = ServerUrl + "api/version";
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			UIManager.Instance.CloseLoading();
			UIManager.Instance.OpenMessage(GameManager.Instance.GetText("network_error"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
				VersionCheck();
			});
		} else {
			try {
				VersionProtocol response = JsonReader.Deserialize<VersionProtocol> (www.text);
				// Compares the first three dot-separated parts as numbers, from the left. The
				// first larger part passes, the first smaller part fails, and equal parts move on.
				// For example, 1.2.0 against server 1.1.9 passes at the second part, and 1.2.0
				// against 1.2.1 fails at the third. Fewer than three parts or a non-numeric part
				// throws and leads to the retry message.
				string[] currentVersionString = GameManager.version.Split('.');
				string[] serverVersionString = response.version.Split('.');
				for(int i = 0 ; i < 3 ; i++){
					int current = int.Parse(currentVersionString[i]);
					int server = int.Parse(serverVersionString[i]);
					if(current > server){
						GameManager.Instance.versionPass = true;
						break;
					} else if(current == server){
						GameManager.Instance.versionPass = true;
					} else {
						GameManager.Instance.versionPass = false;
						break;
					}
				}
				// A passing version goes on to fetch server time. Otherwise the message sends the
				// player to the store page.
				if(GameManager.Instance.versionPass) {
					GameManager.Instance.GetServerTime();
				} else {
					UIManager.Instance.CloseLoading();
					UIManager.Instance.OpenMessage(GameManager.Instance.GetText("new_version_release"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
					});
				}
			} catch (Exception e) {
				UIManager.Instance.CloseLoading();
				GameManager.Log("VersionCheck Exception " + e);
				UIManager.Instance.OpenMessage(GameManager.Instance.GetText("network_error"), MessagePopupType.MESSAGE, delegate(bool isConfirm) {
					VersionCheck();
				});
			}
		}
	}

	public void SaveDailyQuestData() {
		QuestSaveProtocol data = new QuestSaveProtocol ();
		data.day = GameManager.Instance.GetToday ();
		data.quests = GameManager.Instance.GetDailyQuest ();

		string questData = JsonWriter.Serialize (data);
		Debug.Log ("SaveDailyQuestData    questData = " + questData);
		questData = Encrypt (questData);
		PlayerPrefs.SetString ("QuestData", questData);
	}

	public QuestSaveProtocol LoadDailyQuestData() {
		// Returns null when no quest data is stored, or when decrypting or parsing throws.
		QuestSaveProtocol saveData = null;
		if (PlayerPrefs.HasKey ("QuestData")) {
			try {
				string questData = PlayerPrefs.GetString ("QuestData");
				questData = Decrypt (questData);
				
				Debug.Log ("LoadDailyQuestData   questStr = " + questData);
				
				saveData = JsonReader.Deserialize<QuestSaveProtocol> (questData);
				
				return saveData;
			} catch (Exception e) {
				GameManager.Log("GetQuestData exception = " + e);
			}
		}
		return saveData;
	}

	public IEnumerator CheckCoupon(string coupon) {
		string id = GameManager.Instance.PlayerData.id;
		// An empty player id becomes TEST, and then the coupon and the id are URL-escaped into the
		// path.
		if (string.IsNullOrEmpty (id)) {
			id = "TEST";
		}
		string url = ServerUrl + "api/coupon/" + WWW.EscapeURL (coupon) + "/" + WWW.EscapeURL(id);
		
		WWW www = new WWW (url);
		yield return www;
		if (www.error != null) {
			UIManager.Instance.OpenMessage (GameManager.Instance.GetText ("coupon_error"));
		} else {
			CouponServerRequest request = JsonReader.Deserialize<CouponServerRequest> (www.text);
			// A successful coupon that starts with MA goes to CouponSuccess instead of granting
			// the listed rewards.
			if (request.code == 0 && coupon.StartsWith("MA", StringComparison.Ordinal)) {
				GameManager.Instance.CouponSuccess();
			} else if (request.code == 0) {
				// Grants each reward, shows the server message followed by a reward summary, and
				// then saves.
				for (int i = 0; i < request.rewards.Count; i++) {
					GameManager.Instance.ChargeCouponReward (request.rewards [i]);
				}
				string rewardedMessage = GameManager.Instance.GetRewardMessage (request.rewards);
				UIManager.Instance.OpenMessage (request.msg + rewardedMessage, MessagePopupType.MESSAGE, null);
				GameManager.Instance.SavePlayerData ();
				
			} else {
				UIManager.Instance.OpenMessage (request.msg);
			}
		}
	}

	public static string Encrypt(string textToEncrypt)
	{
		// Uses Triple DES in ECB mode with PKCS7 padding and the same bytes for key and IV. The
		// result is returned as Base64 text.
		byte[] keyBytes = System.Text.ASCIIEncoding.UTF8.GetBytes(encryptionKey);
		Byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(textToEncrypt);
		TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();
		tDes.Padding = PaddingMode.PKCS7;
		tDes.Mode = CipherMode.ECB;
		MemoryStream memoryStream = new MemoryStream();	
		CryptoStream cs = new CryptoStream(memoryStream, tDes.CreateEncryptor(keyBytes, keyBytes), CryptoStreamMode.Write);
		cs.Write(toEncryptArray, 0, toEncryptArray.Length);
		// FlushFinalBlock writes the final padded block; without it the output would be cut short.
		cs.FlushFinalBlock();
		return Convert.ToBase64String(memoryStream.ToArray());
	}

	public static string Decrypt(string input){
		byte[] keyBytes = System.Text.ASCIIEncoding.UTF8.GetBytes(encryptionKey);
		// Expects Base64 text made by Encrypt. Invalid Base64 or a different key throws, and the
		// load methods catch it.
		byte[] toDecryptArray = Convert.FromBase64String(input);
		TripleDESCryptoServiceProvider tDes = new TripleDESCryptoServiceProvider();
		tDes.Padding = PaddingMode.PKCS7;
		tDes.Mode = CipherMode.ECB;
		MemoryStream memoryStream = new MemoryStream();	
		CryptoStream cs = new CryptoStream(memoryStream, tDes.CreateDecryptor(keyBytes, keyBytes), CryptoStreamMode.Write);
		cs.Write(toDecryptArray, 0, toDecryptArray.Length);
		cs.FlushFinalBlock();		
		return Encoding.UTF8.GetString(memoryStream.ToArray());
	}
}
