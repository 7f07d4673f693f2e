/*
 * Drives one character tile on the info page, for either the player (SetPlayer) or a crew slot
 * (SetData). Its bottom button shows a level-up cost or a slot action. The state field, set by
 * SetData and UpdateCharacter, decides what ClickItem does: level up, open the add-crew popup or
 * request a slot purchase. Update and ClickItem share a timer, so holding the tile past pushTime
 * or tapping it more than three times in quick succession opens the page's level-up window.
 * isUnlocking makes SetData and OpenSlot do nothing while the lock animation runs.
 */
using UnityEngine;
using DG.Tweening;

public class MainCharacterListItem : MonoBehaviour
{
	public UILabel levelLabel;
	public UITexture texture;
	public UISprite bgSprite;
	public UISprite bottomFrameSprite;
	public GameObject bottomCoinLabelObj;
	public UILabel coinLabel;
	public UILabel bottomLabel;
	
	private const string bottomSpriteEnable = "info_03";
	private const string bottomSpriteDisable = "info_02";
	private const string bottomSpriteEvolve = "info_05";
	private LevelStatData nextStat;
	
	CharacterItemState state;	
	
	enum CharacterItemState
	{
		/// <summary>
		/// ADDCREW is pinned to 3, which makes OPENSLOT 4. The code here only compares these values
		/// by name.
		/// </summary>
		NONE,LEVELUP,ADDCREW = 3,OPENSLOT
	}
	
	
	public UISprite lockSprite;
	public GameObject addObj;

	/// <summary>
	/// This is true only for the first locked slot, the one at index openedCrewSlot.
	/// UpdateCharacter then shows its coin price.
	/// </summary>
	bool availableOpen;	
	
	int openCost;
	
	CrewData thisCrewData;
	int thisSlot;
	bool isCrewSlot;
	public UISprite characterFrameSprite;
	bool isUnlocking;

	/// <summary>
	/// Counts taps in the current streak. It resets when Update's countdown drops below zero.
	/// </summary>
	int clickCount;
	float currentClickTime;
	/// <summary>
	/// Both times are in seconds, because they are compared against sums of Time.deltaTime.
	/// </summary>
	float clickTime = 1.0f;
	float pushTime = 1.0f;
	bool isPush;	
	
	void Start()
	{
	}
	
	
	public void SetPlayer()
	{
		isCrewSlot = false;
		LevelStatData stat = GameManager.Instance.GetPlayerStatData();
		levelLabel.text = stat.level.ToString();
		levelLabel.alignment = NGUIText.Alignment.Right;
		// In player mode, nextStat comes from the player's next level, so UpdateCharacter prices
		// the player's level-up.
		nextStat = GameManager.Instance.GetPlayerNextStatData();
		UpdateCharacter();
	}

	public void SetData(int slot, CrewData crew)
	{
		if(isUnlocking) return;

		isCrewSlot = true;
		thisSlot = slot;
		// thisCrewData gets a crew only in this branch. A reused item that becomes empty or locked
		// clears it and nextStat, so UpgradeLevel and the tap checks find no old crew.
		if(slot < GameManager.Instance.PlayerData.openedCrewSlot)
		{				
			if(crew != null)
			{
				thisCrewData = crew;
				lockSprite.gameObject.SetActive(false);
				texture.gameObject.SetActive(true);
				addObj.SetActive(false);
			
				characterFrameSprite.gameObject.SetActive(true);
				switch(crew.type)
				{
					case CrewType.MELEE:
						characterFrameSprite.spriteName = "monster frame_01";
						break;
					case CrewType.RANGE:
						characterFrameSprite.spriteName = "monster frame_02";
						break;
					case CrewType.MAGIC:
						characterFrameSprite.spriteName = "monster frame_03";
						break;
				}
	
				bgSprite.MakePixelPerfect();
				texture.mainTexture = Resources.Load(crew.iconPath) as Texture2D;

				LevelStatData stat = GameManager.Instance.GetCrewStatData(crew.id, crew.level);
				nextStat = GameManager.Instance.GetCrewStatData(crew.id, crew.level + 1);
				
					levelLabel.gameObject.SetActive(true);
					levelLabel.text = stat.level.ToString();
					levelLabel.alignment = NGUIText.Alignment.Right;
			
				UpdateCharacter();
			}
			else
			{
				thisCrewData = null;
				nextStat = null;
				characterFrameSprite.gameObject.SetActive(false);
				lockSprite.gameObject.SetActive(false);
				texture.gameObject.SetActive(false);
				addObj.SetActive(true);
				levelLabel.text = "-";
				levelLabel.alignment = NGUIText.Alignment.Center;
				
				bottomFrameSprite.spriteName = bottomSpriteEnable;
				SetCoinLabel(false, GameManager.Instance.GetText("set_mercenary"));
				state = CharacterItemState.ADDCREW;
			}
		}
		else
		{
			thisCrewData = null;
			nextStat = null;
			
			characterFrameSprite.gameObject.SetActive(false);
			texture.gameObject.SetActive(false);
			// With openedCrewSlot at 3, slot 3 is the buyable one and its price comes from
			// crewSlotRequireCoin[3]. Slots 4 and up show their price as plain greyed text.
			availableOpen = (slot == GameManager.Instance.PlayerData.openedCrewSlot);
			if(availableOpen)
			{
				openCost = GameManager.Instance.crewSlotRequireCoin[slot];
			}
			else
			{
				bottomFrameSprite.spriteName = bottomSpriteDisable;
				SetCoinLabel(false, GameManager.Instance.GetNumText(GameManager.Instance.crewSlotRequireCoin[slot]));
			}
			state = CharacterItemState.OPENSLOT;
			lockSprite.gameObject.SetActive(true);
			lockSprite.alpha = 1f;
			lockSprite.transform.localScale = Vector3.one;
			
			addObj.SetActive(false);
			levelLabel.gameObject.SetActive(true);
			levelLabel.text =  "-";
			levelLabel.alignment = NGUIText.Alignment.Center;
			UpdateCharacter();
		}
	}
	
	void SetCoinLabel(bool isCoin, string text)
	{
		bottomLabel.gameObject.SetActive(!isCoin);
		bottomCoinLabelObj.SetActive(isCoin);
		if(isCoin)
		{
			coinLabel.text = text;
		}
		else
		{
			bottomLabel.text = text;
		}
	}
	
	public void UpdateCharacter()
	{
		// Only the buyable locked slot repaints its price here. Its frame switches to the enabled
		// sprite once coin reaches openCost.
		if(lockSprite != null && lockSprite.gameObject.activeSelf && availableOpen)
		{
			if(GameManager.Instance.PlayerData.coin < (ulong)openCost)
			{
				bottomFrameSprite.spriteName = bottomSpriteDisable;
				SetCoinLabel(true, GameManager.Instance.GetNumText(openCost));
			}
			else
			{
				bottomFrameSprite.spriteName = bottomSpriteEnable;
				SetCoinLabel(true, GameManager.Instance.GetNumText(openCost));
			}			
		}
		
		// When nextStat is null, only a tile showing neither the add marker nor the lock changes:
		// it shows "----" and its tap does nothing. Empty and locked tiles keep the state SetData
		// gave them.
		if(nextStat == null)
		{
			if(addObj == null || addObj.activeSelf == false)
			{	if(lockSprite == null || lockSprite.gameObject.activeSelf == false)
				{
					state = CharacterItemState.NONE;
					bottomFrameSprite.spriteName = bottomSpriteDisable;
					SetCoinLabel(true, "----");
				}
			}
			return;
		}
		
		// Coins decide the state. With a cost of 500, 499 coins gives NONE and a greyed price,
		// while 500 coins gives LEVELUP.
		if(GameManager.Instance.PlayerData.coin < nextStat.cost)
		{
			state = CharacterItemState.NONE;
			bottomFrameSprite.spriteName = bottomSpriteDisable;
			SetCoinLabel(true, GameManager.Instance.GetNumText(nextStat.cost ));
		}
		else
		{
			state = CharacterItemState.LEVELUP;
			bottomFrameSprite.spriteName = bottomSpriteEnable;
			SetCoinLabel(true, GameManager.Instance.GetNumText(nextStat.cost));
		}	


	}
	
	void UpgradeLevel()
	{
		// If the lock is showing, the slot purchase is requested before the level-up logic below
		// runs.
		if(lockSprite != null && lockSprite.gameObject.activeSelf)
		{
			OpenSlot();
		}
		
		if( thisCrewData != null)
		{
			// Effects play only when GameManager reports a successful upgrade. The crew effect is
			// chosen by slot index and receives thisCrewData.level as read after the upgrade call.
			if (GameManager.Instance.UpgradeCrew( thisCrewData ))
            {
				LevelupEffect();
                BattleManager.Instance.crewLevelEffect[thisSlot].PlayEffect(thisCrewData.level);
            }
		}
		else
		{
            // Empty and locked crew tiles also have no crew, but their nextStat is null, so this
            // guard keeps them from upgrading the player.
            if (nextStat != null)
            {
                if (GameManager.Instance.UpgradePlayerLevel())
                {
					LevelupEffect();
                    BattleManager.Instance.playerLevelEffect.PlayEffect( GameManager.Instance.PlayerData.level);

					if( TutorialManager.Instance != null )
					{
						TutorialManager.Instance.Next();
					}
                }
            }
		}
	}	
	
	void UpgradeEvolve()
	{
		CrewInfoPopup popup = UIManager.Instance.OpenPopup("crew_info") as CrewInfoPopup;
		popup.SetData(thisCrewData);
	}
	void AddCrew()
	{
		GameManager.Instance.OpenAddCrewPopup(thisSlot);
	}
	void OpenSlot()
	{
		if(isUnlocking) return;

		GameManager.Instance.OpenSlot();
	}

	public void UnlockEffect()
	{
		// The lock shrinks, then grows and fades out. isUnlocking stays set until the fade ends
		// and the page has been updated.
		isUnlocking = true;
		lockSprite.gameObject.SetActive(true);
		lockSprite.alpha = 1f;
		lockSprite.transform.localScale = Vector3.one;
		lockSprite.transform.DOScale(0.8f, 0.1f).OnComplete(()=>{
			lockSprite.transform.DOScale(2f, 0.4f);
			DOTween.To(()=>{return lockSprite.alpha;}, (x)=>{lockSprite.alpha = x;}, 0f, 0.4f)
				.OnComplete(()=>{
					GameManager.Instance.PlayEffect("buy_coin");
					lockSprite.gameObject.SetActive(false);
					isUnlocking = false;
					MainManager.Instance.currentMainPage.UpdatePage();
				});
		});
	}

	void Update()
	{
		// Hold and tap-streak tracking runs for the player tile and for crew tiles holding a crew,
		// never for empty or locked slots.
		if((isCrewSlot && thisCrewData != null) || !isCrewSlot)
		{
			if(isPush)
			{
				currentClickTime += Time.deltaTime;
				
				// A hold longer than pushTime opens the window once, because isPush is cleared.
				if(currentClickTime > pushTime)
				{
					isPush = false;
					OpenLevelupWindow();
				}
			}
			else
			{
				// After release, the timer counts down. When it drops below zero, the tap streak
				// ends.
				if(currentClickTime > 0.0f)
				{
					currentClickTime -= Time.deltaTime;
					if(currentClickTime < 0.0f)
					{
						clickCount = 0;
					}
				}
			}
		}
	}
	
	public void PushItem()
	{
		isPush = true;
		// Pressing restarts the hold timer from zero.
		currentClickTime = 0.0f;
	}
	
	public void ReleaseItem()
	{
		isPush = false;
	}
	
	void OpenLevelupWindow()
	{
		// This requires the current page to be an InfoPage. The window is placed at this tile's
		// local x.
		InfoPage page = MainManager.Instance.currentMainPage as InfoPage;
		if(isCrewSlot)
		{
			page.LevelupWindowCrew(transform.localPosition.x, thisCrewData, thisSlot);
		}
		else
		{
			page.LevelupWindowPlayer(transform.localPosition.x);
		}
	}
	
	public void ClickItem()
	{		
		switch(state)
		{
		case CharacterItemState.LEVELUP:
			UpgradeLevel();
			break;
		case CharacterItemState.ADDCREW:
			AddCrew();
			break;
		case CharacterItemState.OPENSLOT:
			OpenSlot();
			break;
		}

		// Each tap sets the timer back to clickTime. The fourth tap in a streak, and every later
		// one, opens the level-up window after that tap's own action has run.
		if((isCrewSlot && thisCrewData != null) || !isCrewSlot)
		{		
				clickCount++;
				currentClickTime = clickTime;
				
				if(clickCount > 3)
				{			
					OpenLevelupWindow();
				}
		}

		InfoPage page = MainManager.Instance.currentMainPage as InfoPage;
		// -1 tells the page the player tile was tapped. Crew tiles pass their slot index.
		page.OnCharacterClick(isCrewSlot ? thisSlot : -1);
	}
	public UISprite levelupSprite1;
	public UISprite levelupSprite2;
	
	Tweener tweener1;
	Tweener tweener2;


	public void LevelupEffect()
	{
		// Earlier effect tweens are stopped first, the scale tween through GameManager.KillTween,
		// so a quick second level-up restarts the effect from full alpha.
		GameManager.Instance.KillTween(levelupSprite2.transform);
		if(tweener1 != null)
		{
			tweener1.Kill();
		}
		
		if(tweener2 != null)
		{
			tweener2.Kill();
		}
		
		levelupSprite1.gameObject.SetActive(true);
		levelupSprite1.alpha = 1.0f;

		levelupSprite2.gameObject.SetActive(true);
		levelupSprite2.alpha = 1.0f;

		levelupSprite2.transform.localScale = Vector3.zero;
		
		// Sprite 1 simply fades out over 0.3 s and then hides.
		tweener1 = DOTween.To(()=>{ return levelupSprite1.alpha;}, (x)=>{levelupSprite1.alpha = x;}, 0f, 0.3f)
			.OnComplete(()=>{
				levelupSprite1.gameObject.SetActive(false);
				
			});
		
		// Sprite 2 pops from scale 0 to 1 in 0.3 s, then blinks off, on, off and on in 0.05 s
		// steps, and fades over 0.1 s before hiding. tweener2 holds the current blink step so the
		// next level-up can kill it.
		levelupSprite2.transform.DOScale(Vector3.one, 0.3f)
		.OnComplete(()=>{
			tweener2 = DOTween.To(()=>{return levelupSprite2.alpha;} , (x)=>{levelupSprite2.alpha = x;}, 0f, 0.05f)
				.OnComplete(()=>{
					tweener2 = DOTween.To(()=>{return levelupSprite2.alpha;} , (x)=>{levelupSprite2.alpha = x;}, 1f, 0.05f)
						.OnComplete(()=>{
							tweener2 = DOTween.To(()=>{return levelupSprite2.alpha;} , (x)=>{levelupSprite2.alpha = x;}, 0f, 0.05f)
								.OnComplete(()=>{
									tweener2 = DOTween.To(()=>{return levelupSprite2.alpha;} , (x)=>{levelupSprite2.alpha = x;}, 1f, 0.05f)
										.OnComplete(()=>{
											tweener2 = DOTween.To(()=>{return levelupSprite2.alpha;} , (x)=>{levelupSprite2.alpha = x;}, 0f, 0.1f)
											.OnComplete(()=>{
												levelupSprite2.gameObject.SetActive(false);
											});					
									});
								});						
						});				
				});		
		});
	}
}
