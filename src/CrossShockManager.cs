/*
 * Client for a cross-promotion web service. Each public method starts a coroutine that posts the
 * device's Android ID as UserKey, plus appKey, to a page under url. It then parses a reply split
 * on '|' whose first field is "1" on success. CallGameStart only logs. CallClickGame opens a
 * returned address, CallCheckReward turns a reward value into gems, and CallGameList fills an open
 * CrossShockPopup with games parsed from '&'-separated fields. LoadGameIcon downloads icons and
 * caches the textures in iconList; userKey is read lazily and shared by all requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossShockManager : SA_Singleton<CrossShockManager>
{
	public const int rewardGem = 30;

	/// <summary>
	/// Both fields read the same CROSS_SHOCK_URL variable, so an override gives one base with
	/// Client/ and Icon/ appended. Page names are added to url and icon file names to iconUrl.
	/// </summary>
	string url = (System.Environment.GetEnvironmentVariable("CROSS_SHOCK_URL") ?? "http://www.crossshock.com:9696/") + "Client/";
	string iconUrl = (System.Environment.GetEnvironmentVariable("CROSS_SHOCK_URL") ?? "http://www.crossshock.com/") + "Icon/";
	string appKey = "YOUR_APP_KEY";

	string userKey = string.Empty;

	public Dictionary<string, Texture2D> iconList = new Dictionary< string, Texture2D >();

	/// <summary>
	/// Reply fields are separated by '|' and the sub-fields of a game entry by '&amp;'. Split
	/// treats each character of these strings as a separator.
	/// </summary>
	string upperSpliter = "|";
	string lowSpliter = "&";

	/// <summary>
	/// Reads the secure android_id setting through JNI from the current Unity activity, so it needs
	/// an Android player.
	/// </summary>
	void SetUserKey()
	{
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		userKey = secure.CallStatic<string>("getString", contentResolver, "android_id"); 
	}

	IEnumerator CallGameStart(){
		
		// The ID is fetched on the first request that finds userKey empty and reused after that.
		if( string.IsNullOrEmpty( userKey ) )
			SetUserKey();

		string realUrl = url + "GameStart.aspx";
		WWWForm form = new WWWForm();
		form.AddField("UserKey", userKey);
		form.AddField("AppKey", appKey);

		WWW www = new WWW(realUrl, form);
		yield return www;

		if (www.error != null)
		{
			GameManager.Log( "GameStart error = " + www.error);
		}
		else
		{
			GameManager.Log("GameStart   " + userKey + "||" + www.text);
		}
	}
	
	IEnumerator CallClickGame( string targetKey ){
		
		if( string.IsNullOrEmpty( userKey ) )
			SetUserKey();
		
		string realUrl = url + "Click.aspx";
		WWWForm form = new WWWForm();
		form.AddField("UserKey", userKey);
		form.AddField("AppKey", appKey);
		form.AddField("DestAppKey", targetKey);
		
		WWW www = new WWW(realUrl, form);
		yield return www;
		
		if (www.error != null)
		{
			GameManager.Log( "GameStart error = " + www.error);
		}
		else
		{
			GameManager.Log("CallClickGame   " + www.text);
			// A reply whose first field is 1 carries the address to open in its second field; any
			// other first field is ignored.
			string[] strs = www.text.Split( upperSpliter.ToCharArray() );
			if( strs[0] == "1")
			{
				Application.OpenURL( strs[1] );
			}
		}
	}

	IEnumerator CallCheckReward(){
		
		if( string.IsNullOrEmpty( userKey ) )
			SetUserKey();
		
		string realUrl = url + "RewardCheck.aspx";
		WWWForm form = new WWWForm();
		form.AddField("UserKey", userKey);
		form.AddField("AppKey", appKey);
		form.AddField("RewardClear", 1);
		
		WWW www = new WWW(realUrl, form);
		yield return www;
		
		if (www.error != null)
		{
			GameManager.Log( "GameStart error = " + www.error);
		}
		else
		{
			GameManager.Log("CallCheckReward  //" + www.text);
			
			string[] strs = www.text.Split( upperSpliter.ToCharArray() );
			if( strs[0] == "1")
			{
				// int.Parse throws on a non-numeric second field, which ends the coroutine before
				// any gems are charged.
				int reward = int.Parse( strs[1] );
				if( reward > 0 )
				{
					// Integer division comes before the multiply. A value of 250 gives 250 / 100 =
					// 2, then 2 * 30 = 60 gems. Values from 1 to 99 give 0 gems but still show the
					// reward message.
					reward = reward / 100 * rewardGem;
					GameManager.Instance.ChargeGem( reward );
					RewardData data = new RewardData();
					data.type = RewardType.GEM;
					data.amount = (ulong)reward;
					UIManager.Instance.OpenMessage(GameManager.Instance.GetText("rewarded") + GameManager.Instance.GetRewardMessage( data ), MessagePopupType.MESSAGE, null);
				}
			}

		}
	}

	IEnumerator CallGameList(){
		
		if( string.IsNullOrEmpty( userKey ) )
			SetUserKey();

		string realUrl = url + "GetList.aspx";
		WWWForm form = new WWWForm();
		form.AddField("UserKey", userKey);
		form.AddField("AppKey", appKey);
		
		WWW www = new WWW(realUrl, form);
		yield return www;

		if (www.error != null)
		{
			GameManager.Log( "GameStart error = " + www.error );
		}
		else
		{
			GameManager.Log("!!!!" + www.text);

			// The reply is "1" followed by one '|' field per game, each holding name, key, icon
			// and desc joined by '&'. Parsing stops at the first entry with fewer than four
			// sub-fields.
			string[] strs = www.text.Split( upperSpliter.ToCharArray() );
			if( strs[0] == "1" )
			{
				List< CrossShockGameData > gameList = new List< CrossShockGameData >();

				for( int i = 1; i < strs.Length; i++ )
				{
					string[] gameStrs = strs[i].Split( lowSpliter.ToCharArray() );
					if(gameStrs.Length < 4)
						break;

					CrossShockGameData gameData = new CrossShockGameData();
					gameData.name = gameStrs[0];
					gameData.key = gameStrs[1];
					gameData.icon = gameStrs[2];
					gameData.desc = gameStrs[3];
					gameList.Add( gameData );
				}

				// The list is delivered only if the popup on top is a CrossShockPopup; otherwise
				// the parsed list is dropped.
				if( UIManager.Instance.GetCurrentPopup() != null )
				{
					CrossShockPopup csPopup = UIManager.Instance.GetCurrentPopup() as CrossShockPopup;
					if( csPopup != null )
					{
						csPopup.SetList( gameList );
					}
				}
			}

		}
	}

	/// <summary>
	/// Stores each downloaded texture under its file name, replacing any earlier entry. item may be
	/// null to only fill the cache.
	/// </summary>
	public IEnumerator LoadGameIcon( string iconStr, CrossShockListItem item )
	{
		WWW www = new WWW(iconUrl + iconStr);
		yield return www;

		if (www.error != null)
		{
			GameManager.Log( "LoadGameIcon error " + iconStr + "  ||  " + www.error);
		}
		else
		{
			iconList[iconStr] = www.texture;
			
			if( item != null )
			{
				item.SetTexture( www.texture );
			}
		}
	}

	/// <summary>
	/// With three or more fields the reply reads flag, code, message; otherwise it reads flag,
	/// message. The reply needs at least two fields for the parse to succeed.
	/// </summary>
	CrossShockProtocol GetResult( string result )
	{
		CrossShockProtocol protocol = new CrossShockProtocol();
		string[] strs = result.Split( upperSpliter.ToCharArray() );
		protocol.isSuccess = ( strs[0] == "1" );
		if( strs.Length > 2 )
		{
			protocol.code = int.Parse( strs[1] );
			protocol.message = strs[2];
		}else{
			protocol.message = strs[1];
		}
		return protocol;
	}

	public void GameStart()
	{
		StartCoroutine( CallGameStart() );
	}
	
	public void GetGameList( )
	{
		StartCoroutine( CallGameList() );
	}
	
	public void ClickGame( string targetKey )
	{
		StartCoroutine( CallClickGame( targetKey ) );
	}

	public void CheckReward()
	{
		StartCoroutine( CallCheckReward() );
	}
}

public class CrossShockProtocol{
	public bool isSuccess;
	public int code;
	public string message;
}

public class CrossShockGameData{
	public string name;
	public string key;
	public string icon;
	public string desc;
}
