/*
 * Runs the main screen: it switches between the pages in mainPages, highlights the matching bottom
 * button, and shows coin, gem and badge totals read from GameManager's player data. Every page
 * switch goes through PageOpen, which resets the tutorial before the switch and advances it
 * afterwards. Currency updates refresh the current page only for the page types that display that
 * currency. Reward fly-in effects reuse CoinObject instances through two lists, and AddDisableCoin
 * hands an object back to the idle list for the next effect call. The potion and reinforce
 * animations share one effect object and fade its texture out when they finish.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MainManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake or lazily by the Instance getter.
	/// </summary>
	private static MainManager	instance;
	public UICamera				uiCam;
	public MainPage				currentMainPage;
	public UILabel				btnInfoLabel;
	public UILabel				btnEquipLabel;
	public UILabel				btnCrewLabel;
	public UILabel				btnSkillLabel;
	public UILabel				btnShopLabel;
	public UISprite				btnInfoSprite;
	public UISprite				btnEquipSprite;
	public UISprite				btnCrewSprite;
	public UISprite				btnSkillSprite;
	public UISprite				btnShopSprite;
	public ShopType				currentShopType = ShopType.SPECIAL;

	public MainPage[]			mainPages;
	
	public GameObject			bottomObj;
	public UILabel				coinLabel;
	public UILabel				badgeLabel;
	public UILabel				gemLabel;
	
	public Transform			coinTr;
	/// <summary>
	/// Non-null while the coin pulse is running, which keeps a second pulse from starting on top of
	/// it.
	/// </summary>
	private Tween 				coinTweener;

	public GameObject			coinResource;
	/// <summary>
	/// Idle effect objects waiting for reuse; the three Get...Effect methods take from the front of
	/// this list.
	/// </summary>
	private List<CoinObject>	disableCoinList = new List<CoinObject>();
	/// <summary>
	/// Effect objects handed out and not yet returned through AddDisableCoin.
	/// </summary>
	private List<CoinObject>	enableCoinList 	= new List<CoinObject>();
	public Transform			coinParent;
	
	
    /// <summary>
    /// Returns the cached instance, otherwise searches the scene, and only if none exists
    /// instantiates the Prefabs/MainManager resource and takes its component.
    /// </summary>
    public static MainManager Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<MainManager>();
				if (instance == null) {
                	GameObject obj = Instantiate(Resources.Load("Prefabs/MainManager")) as GameObject;
                	obj.name = "MainManager";
                	instance = obj.GetComponent<MainManager>();
				}
            }
            return instance;
        }
    }
	
	public GameObject 			effectObj;
	public UITexture 			effectTexture;
	public AfterEffectAnimation potionAni;
	public AfterEffectAnimation reinforceAni;
	
	/// <summary>
	/// Opening InfoPage first lets PageOpen skip currentMainPage.GetType(), because the &amp;&amp;
	/// short-circuits for InfoPage while currentMainPage may not yet be set.
	/// </summary>
	void Awake() {
		instance = this;
		DontDestroyOnLoad(instance.gameObject);
		PageOpen(typeof(InfoPage));
	}
	
	/// <summary>
	/// Pushes the stored totals into the labels; each Update call may also refresh the current
	/// page.
	/// </summary>
	public void Init()
	{
		UpdateCoin( GameManager.Instance.PlayerData.coin );
		UpdateGem( GameManager.Instance.PlayerData.gem );
		UpdateBadge( GameManager.Instance.PlayerData.badge );
	}

	public void InitBottomBtnText()
	{
		btnInfoLabel.text 	= GameManager.Instance.GetText("information");
		btnEquipLabel.text	= GameManager.Instance.GetText("equipment");
		btnCrewLabel.text	= GameManager.Instance.GetText("mercenary");
		btnSkillLabel.text	= GameManager.Instance.GetText("skill");
		btnShopLabel.text	= GameManager.Instance.GetText("shop");
	}
	
	public void OnOption(){
		UIManager.Instance.OpenPopup("option_android");
	}
	
	/// <summary>
	/// Activates each page whose runtime type equals type and deactivates the rest, then marks the
	/// selected bottom button with menu_02 and the others with menu_01. If no page in mainPages
	/// matches, all pages are hidden and currentMainPage keeps its old value.
	/// </summary>
	private void PageOpen(System.Type type)
	{
		// Asking for the page already shown acts as a toggle back to InfoPage; e.g. tapping Equip
		// while EquipmentPage is current reopens InfoPage.
		if(type != typeof(InfoPage) && currentMainPage.GetType() == type)
		{
			PageOpen(typeof(InfoPage));
			return;
		}
		// ResetTutorial runs before the switch, and Next runs only after all page and button
		// changes are done.
		if(TutorialManager.Instance != null)
		{
			TutorialManager.Instance.ResetTutorial();
		}
		for(int i=0;i<mainPages.Length;i++)
		{
			if(mainPages[i].GetType() == type)
			{
				currentMainPage = mainPages[i];
				mainPages[i].gameObject.SetActive(true);
				mainPages[i].Init();
			}
			else
				mainPages[i].gameObject.SetActive(false);
		}

		// Battle bottom buttons are enabled only on InfoPage and OverLimitPage.
		if (BattleManager.Instance != null)
			BattleManager.Instance.EnableBottomBtn(type == typeof(InfoPage) || type == typeof(OverLimitPage));
		
		// The bottom bar is hidden only while OverLimitPage is open.
		bottomObj.SetActive(type != typeof(OverLimitPage));
		
		btnInfoSprite.spriteName 	= type == typeof(InfoPage) ? "menu_02" : "menu_01" ;
		btnInfoSprite.MakePixelPerfect();
		
		btnEquipSprite.spriteName 	= type == typeof(EquipmentPage) ? "menu_02" : "menu_01" ;
		btnEquipSprite.MakePixelPerfect();
		
		btnCrewSprite.spriteName 	= type == typeof(CrewPage) ? "menu_02" : "menu_01" ;
		btnCrewSprite.MakePixelPerfect();
		
		btnSkillSprite.spriteName 	= type == typeof(SkillPage) ? "menu_02" : "menu_01" ;
		btnSkillSprite.MakePixelPerfect();
		
		btnShopSprite.spriteName 	= type == typeof(ShopPage) ? "menu_02" : "menu_01" ;
		btnShopSprite.MakePixelPerfect();
		
		if(TutorialManager.Instance != null)
		{
			TutorialManager.Instance.Next();
		}
	}
	
	public void OnInfoPage(){
		PageOpen( typeof(InfoPage) );
	}
	
	public void OnEquipPage(){
		PageOpen( typeof(EquipmentPage) );
	}
	
	public void OnCrewPage(){
		PageOpen( typeof(CrewPage) );
	}
	
	public void OnSkillPage(){
		// While BattleManager reports isOverLimit, the skill page cannot be opened and the call
		// does nothing; OnShopPage keeps the same rule.
		if( BattleManager.Instance != null && BattleManager.Instance.isOverLimit)
		{
			return;
		}
		
		PageOpen( typeof(SkillPage) );
	}
	
	public void OnShopPage(){
		if( BattleManager.Instance != null && BattleManager.Instance.isOverLimit)
		{
			return;
		}
		
		PageOpen( typeof(ShopPage) );
	}
	
	/// <summary>
	/// Refreshes the current page and all three labels; the Update calls below may refresh the
	/// current page a second time.
	/// </summary>
	public void UpdatePage()
	{
		currentMainPage.UpdatePage();
		UpdateCoin( GameManager.Instance.PlayerData.coin );
		UpdateBadge( GameManager.Instance.PlayerData.badge );
		UpdateGem( GameManager.Instance.PlayerData.gem );

	}
	
	public void UpdateCoin(ulong coin)
	{
		// The n0 format gives group separators and no decimals, e.g. 1234567 shows as 1,234,567 in
		// an English culture.
		coinLabel.text 		= string.Format( "{0:n0}", coin );
		UmzzilCoin();

		// Coin changes refresh only InfoPage and SkillPage.
		if( currentMainPage.GetType() == typeof(InfoPage) || currentMainPage.GetType() == typeof(SkillPage) )
		{
			currentMainPage.UpdatePage();
		}
	}
	
	public void UpdateBadge(int badge)
	{
		badgeLabel.text 	= GameManager.Instance.GetNumText( badge );
		
		// Badge changes refresh only EquipmentPage, ShopPage and SkillPage; gem changes below
		// follow the same rule.
		if( currentMainPage.GetType() == typeof(EquipmentPage) || 
			currentMainPage.GetType() == typeof(ShopPage) || 
			currentMainPage.GetType() == typeof(SkillPage) )
		{
			currentMainPage.UpdatePage();
		}
	}
	
	public void UpdateGem(int gem)
	{
		gemLabel.text 		= GameManager.Instance.GetNumText( gem );
		
		if( currentMainPage.GetType() == typeof(EquipmentPage) || 
			currentMainPage.GetType() == typeof(ShopPage) ||
			currentMainPage.GetType() == typeof(SkillPage) )
		{
			currentMainPage.UpdatePage();
		}
	}
	
	/// <summary>
	/// Plays the slot unlock effect on InfoPage or CrewPage; on any other page the call does
	/// nothing.
	/// </summary>
	public void UpdateOpenSlot(int slot)
	{
		if(currentMainPage.GetType() == typeof(InfoPage))
		{
			InfoPage infoPage = (InfoPage)currentMainPage;
			infoPage.UnlockEffect(slot);
		}
		else if(currentMainPage.GetType() == typeof(CrewPage))
		{
			CrewPage crewPage = (CrewPage)currentMainPage;
			crewPage.UnlockEffect(slot);
		}
	}
	
	/// <summary>
	/// Scales the coin icon to 1.2 over 0.05 s and back to 1 over 0.05 s; coinTweener stays
	/// non-null until the second tween completes, so calls during that 0.1 s pulse are dropped.
	/// </summary>
	public void UmzzilCoin()
	{
		if(coinTweener != null) return;
		
		coinTweener = coinTr.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.05f).OnComplete(
			() => {
				coinTweener = coinTr.DOScale(Vector3.one, 0.05f).OnComplete(
					() => {
						coinTweener = null;
					} );
			} );
	}
	
	public void OpenTooltipType(CrewType type)
	{
		MainTooltipPopup popup = (MainTooltipPopup)UIManager.Instance.OpenPopup("tooltip");
		
		int index = 0;
		
		// Maps MAGIC to 0, RANGE to 1 and MELEE to 2; any other value keeps index 0.
		switch(type)
		{
			case CrewType.MAGIC:
				index = 0;
				break;
			case CrewType.RANGE:
				index = 1;
				break;
			case CrewType.MELEE:
				index = 2;
				break;
		}
		
		popup.SetData( GameManager.Instance.GetText("buff_type_1"), 
						GameManager.Instance.GetText("buff_type_2"),
						index );
	}
	
	public void OpenTooltipTime()
	{
		MainTooltipPopup popup = (MainTooltipPopup)UIManager.Instance.OpenPopup("tooltip");
		popup.SetData( GameManager.Instance.GetText("buff_time_1"), 
						GameManager.Instance.GetText("buff_time_2"),
						GameManager.Instance.currentTimeBuff.id - 1 );
	}
	
	/// <summary>
	/// Takes the oldest idle object, or instantiates coinResource under coinParent at unit scale;
	/// new objects made here get alpha 0.5, unlike those made for gems and badges.
	/// </summary>
	public void GetCoinEffect(ulong coin, Vector3 pos)
	{
		CoinObject obj 	= null;
		
		if(disableCoinList.Count > 0)
		{
			obj = disableCoinList[0];
			disableCoinList.RemoveAt(0);
		}
		
		// Also catches a pooled entry whose object was destroyed, because Unity's == reports
		// destroyed objects as null.
		if(obj == null )
		{
			GameObject gameObj	= (GameObject)Instantiate( coinResource );
			obj					= gameObj.GetComponent<CoinObject>();
			obj.SetAlpha(0.5f);
			gameObj.transform.parent 	= coinParent;
			gameObj.transform.localScale = Vector3.one;
		}
		
		// Each object handed out stays in enableCoinList until AddDisableCoin takes it back.
		enableCoinList.Add(obj);
		obj.StartGet(pos, coin);
	}
	
	/// <summary>
	/// Same pooling as GetCoinEffect, but starts the gem animation.
	/// </summary>
	public void GetGemEffect(int gem, Vector3 pos)
	{
		CoinObject obj 	= null;
		
		if(disableCoinList.Count > 0)
		{
			obj = disableCoinList[0];
			disableCoinList.RemoveAt(0);
		}
		
		if(obj == null )
		{
			GameObject gameObj	= (GameObject)Instantiate( coinResource );
			obj					= gameObj.GetComponent<CoinObject>();
			gameObj.transform.parent 	= coinParent;
			gameObj.transform.localScale = Vector3.one;
		}
		
		enableCoinList.Add(obj);
		obj.StartGetGem(pos, gem);
	}
	
	/// <summary>
	/// Same pooling as GetCoinEffect, but starts the badge animation.
	/// </summary>
	public void GetBadgeEffect(int badge, Vector3 pos)
	{
		CoinObject obj 	= null;
		
		if(disableCoinList.Count > 0)
		{
			obj = disableCoinList[0];
			disableCoinList.RemoveAt(0);
		}
		
		if(obj == null )
		{
			GameObject gameObj	= (GameObject)Instantiate( coinResource );
			obj					= gameObj.GetComponent<CoinObject>();
			gameObj.transform.parent 	= coinParent;
			gameObj.transform.localScale = Vector3.one;
		}
		
		enableCoinList.Add(obj);
		obj.StartGetBadge(pos, badge);
	}
	
	/// <summary>
	/// Remove does nothing if the object is not in the active list, but the object is still added
	/// to the idle list.
	/// </summary>
	public void AddDisableCoin(CoinObject coin)
	{
		enableCoinList.Remove(coin);
		disableCoinList.Add(coin);
	}
	
	public void OnTopMedal()
	{
		
	}
	
	public void OnCoinShop()
	{
		// The shop type is set first, so both branches below see COIN.
		currentShopType = ShopType.COIN;
		// An open shop only turns to the coin tab, since OnShopPage would toggle it closed.
		if( currentMainPage.GetType() == typeof(ShopPage) )
			currentMainPage.UpdatePage();
		else
			OnShopPage();
	}
	
	public void OpenOverLimitPage()
	{
		PageOpen(typeof(OverLimitPage));
	}
	
	/// <summary>
	/// Shows the potion animation over a fully opaque effect texture; when the animation ends, the
	/// texture fades to 0 over 0.5 s, the effect object is hidden, and only then does callback run.
	/// </summary>
	public void PotionEffect(ChatCallback callback)
	{
		effectObj.SetActive(true);
		potionAni.gameObject.SetActive(true);
		reinforceAni.gameObject.SetActive(false);
		potionAni.GoToAndPlay(0);
		effectTexture.alpha = 1f;
		
		// The handler is assigned, not added, so each call replaces the previous one.
		potionAni.OnAnimationComplete = () => {
			DOTween.To( () => {return effectTexture.alpha;}, x => effectTexture.alpha = x, 0f, 0.5f ).OnComplete(() => {
				effectObj.SetActive(false);
				callback();
			});
		};
	}
	
	/// <summary>
	/// Works like PotionEffect, but plays a sound first and has no completion callback.
	/// </summary>
	public void ReinforceEffect()
	{
		GameManager.Instance.PlayEffect("Present_Tada");
		
		effectObj.SetActive(true);
		potionAni.gameObject.SetActive(false);
		reinforceAni.gameObject.SetActive(true);
		reinforceAni.GoToAndPlay(0);
		effectTexture.alpha = 1f;
		
		reinforceAni.OnAnimationComplete = () => {
			DOTween.To( () => {return effectTexture.alpha;}, x => effectTexture.alpha = x, 0f, 0.5f ).OnComplete(() => {
				effectObj.SetActive(false);
			});
		};
	}
}
