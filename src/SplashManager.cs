/*
 * Loads a localized text table from a JSON asset on Awake and, once login completes, shows the
 * loading screen and starts loading achievements.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class SplashManager : MainPage 
{
	private static SplashManager _instance;
	public Object			textobj;
	public UILabel			loadingLabel;
	/// <summary>
	/// Keyed text for the locale most recently passed to TextLoad.
	/// </summary>
	private Dictionary<string, string> 	TEXT	= new Dictionary<string, string>();

	public static SplashManager Instance {
		get {
			return _instance;
		}
	}

	void OnDestroy()
	{
		// Clearing the static reference makes Instance return null after this object is destroyed.
		_instance = null;
	}
	
	void Awake() 
	{
		_instance = this;
		TextLoad(Locale.KOR);
	}
	
		public	void CompleteLogin()
	{
		Debug.Log("CompleteLogin");
		if(UIManager.Instance != null)
		{
			UIManager.Instance.Loading(LoadingType.SCREEN);
		}
		
		GPGSManager.Instance.LoadAchievements();
	}

	private void SetStateText(string key)
	{
		// Unknown keys are shown as the raw key.
		loadingLabel.text = TEXT.ContainsKey(key) ? TEXT[key] : key;
	}

	private void TextLoad(Locale locale)
	{
		TEXT.Clear();
		GameText gameText = JsonReader.Deserialize<GameText>( textobj.ToString() );
		var iter = gameText.text.GetEnumerator();
		while( iter.MoveNext() ){
			TextContents item = iter.Current;
			// The first entry for a key wins; later duplicates are skipped.
			if( !TEXT.ContainsKey( item.key ) ){
				switch(locale)
				{
					case Locale.KOR:
						TEXT.Add( item.key, item.text_kr );
						break;
					case Locale.JP:
						TEXT.Add( item.key, item.text_jp );
						break;
					// Any locale other than KOR or JP uses the English text.
					default:
						TEXT.Add( item.key, item.text_en );
						break;
				}
			}
		}
		
	}
}
