/*
 * Drives the title screen: a cover fades out while the background zooms from 2x to 1x, then the
 * title sprites for the current locale pop into their saved positions and eye animations repeat.
 * Start records each sprite's designed position before Init scales and moves some of them, because
 * FadeInCharacters tweens them back to those saved positions. A looping label blinks loading text
 * that SetState changes. Two seconds after StartAni begins, SetAniComplete sets GameManager's load
 * state to VERSION_CHECK. On first launch, TrigerAni shows an intro tutorial instead and stores a
 * ViewIntro flag.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class TitleManager : MonoBehaviour 
{
	public UISprite			fadeCover;
	public UITexture		bgTexture;
	public GameObject		titleCharacterObjKor;
	public GameObject		titleCharacterObjEng;
	public UISprite[]		titleCharacterSpriteKor;
	/// <summary>
	/// Design-time local positions captured in Start; the indexes match titleCharacterSpriteKor.
	/// </summary>
	Vector3[] 				characterPositionsKor;
	public UISpriteAnimation eyeAni1Kor;
	public UISpriteAnimation eyeAni2Kor;
	public UISprite[]		titleCharacterSpriteEng;
	Vector3[] 				characterPositionsEng;
	public UISpriteAnimation eyeAni1Eng;
	public UISpriteAnimation eyeAni2Eng;
	public UILabel          entranceLabel;
	private bool			isAniComplete		= false;
	private LoadState		loadState		    = LoadState.INIT;
	/// <summary>
	/// currentIdx cycles from 1 to textLength to pick numbered loading texts; with 3 the suffixes
	/// run 1, 2, 3, 1 and so on.
	/// </summary>
	private int				currentIdx			= 0;
	private int				textLength       	= 3;

	public void StartBattle()
	{
		DoStartBattle();
	}
	
	private void DoStartBattle()
	{
		GameManager.Instance.StartBattle();
	}
	
	/// <summary>
	/// Runs through Invoke two seconds after StartAni begins.
	/// </summary>
	void SetAniComplete()
	{
		isAniComplete = true;
		
		GameManager.Instance.loadState = LoadState.VERSION_CHECK;
	}
	
	// Use this for initialization
	void Start() 
	{		
		// Positions must be read before Init moves two sprites to the origin, since
		// FadeInCharacters moves them back to these saved values.
		characterPositionsKor = new Vector3[titleCharacterSpriteKor.Length];
		for(int i=0;i<titleCharacterSpriteKor.Length;i++)
		{
			characterPositionsKor[i] = titleCharacterSpriteKor[i].transform.localPosition;
		}
		characterPositionsEng = new Vector3[titleCharacterSpriteEng.Length];
		for(int i=0;i<titleCharacterSpriteEng.Length;i++)
		{
			characterPositionsEng[i] = titleCharacterSpriteEng[i].transform.localPosition;
		}
		
		Init();
                
        // The label stays hidden until SetState is first called.
        entranceLabel.gameObject.SetActive(false);
    }
	
	
	/// <summary>
	/// Any state shows the label; COMPLETE leaves its current text as it is.
	/// </summary>
	public void SetState(LoadState state)
	{
		loadState = state;
        entranceLabel.gameObject.SetActive(true);

        switch (loadState)
		{
			case LoadState.INIT:
                entranceLabel.text = string.Empty;
				break;
			
			case LoadState.VERSION_CHECK:
                entranceLabel.text = GameManager.Instance.GetText("load_state_version_check");
				break;
			
			case LoadState.LOGIN:
                // Bling later replaces this text with the numbered variants in turn.
                entranceLabel.text = GameManager.Instance.GetText("load_state_login1");
				break;
			
			case LoadState.LOAD_ACHIEVE:
                entranceLabel.text = GameManager.Instance.GetText("load_state_load_achieve1");
                break;
			
			case LoadState.COMPLETE:
				break;
		}
	}
	
	public void TrigerAni()
	{
		// On first run this spawns the TutorialManager prefab to play the intro and hides pages
		// and popups; setting the flag sends later runs straight to StartAni after 0.5 s.
		if(!PlayerPrefs.HasKey("ViewIntro")) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/TutorialManager"));
			TutorialManager tutorial = obj.GetComponent<TutorialManager>();
			tutorial.InitIntro();
			UIManager.Instance.PageActive(false);
			UIManager.Instance.PopupActive(false);
			PlayerPrefs.SetInt("ViewIntro", 1);
		} else {
			UIManager.Instance.PopupActive(true);
			GameManager.Instance.PlayRandomBGM();
			Invoke("StartAni", 0.5f);
		}
	}
	
	/// <summary>
	/// Puts the screen in its pre-animation state: opaque cover, background at 2x, all title
	/// sprites transparent, and two key sprites at 10x scale at the origin. The Korean array needs
	/// at least five sprites and the English one at least three, or indexing throws.
	/// </summary>
	public void Init()
	{
		fadeCover.alpha = 1f;
		fadeCover.gameObject.SetActive(true);
		bgTexture.transform.localScale = new Vector3(2f, 2f, 2f);
		
		if(GameManager.Instance.currentLocale == Locale.KOR) {
			titleCharacterObjKor.SetActive(true);
			titleCharacterObjEng.SetActive(false);
			
		for(int i=0;i<titleCharacterSpriteKor.Length;i++)
			titleCharacterSpriteKor[i].alpha = 0f;
			
			titleCharacterSpriteKor[0].transform.localScale = new Vector3(10f, 10f, 1f);
			titleCharacterSpriteKor[3].transform.localScale = new Vector3(10f, 10f, 1f);
		
			titleCharacterSpriteKor[0].transform.localPosition = Vector3.zero;
			titleCharacterSpriteKor[3].transform.localPosition = Vector3.zero;
		} else {
			titleCharacterObjKor.SetActive(false);
			titleCharacterObjEng.SetActive(true);
			
		for(int i=0;i<titleCharacterSpriteEng.Length;i++)
			titleCharacterSpriteEng[i].alpha = 0f;
			
			titleCharacterSpriteEng[1].transform.localScale = new Vector3(10f, 10f, 1f);
			titleCharacterSpriteEng[2].transform.localScale = new Vector3(10f, 10f, 1f);
		
			titleCharacterSpriteEng[1].transform.localPosition = Vector3.zero;
			titleCharacterSpriteEng[2].transform.localPosition = Vector3.zero;
		}
		
		
		// Starts the blink loop; Bling reschedules itself, so calling Init again starts a second
		// loop running beside the first.
		Bling();
	}
	
	/// <summary>
	/// Each cycle sets alpha to 0, waits 0.5 s, fades in over 0.5 s, fades out over 0.5 s and then
	/// calls itself, so one cycle lasts 1.5 s.
	/// </summary>
	private void Bling()
	{
        
        entranceLabel.alpha = 0f;

        if( loadState == LoadState.LOGIN || loadState == LoadState.LOAD_ACHIEVE )
        {
            string loadText = loadState == LoadState.LOGIN ? "load_state_login" : "load_state_load_achieve";

            // Wraps before incrementing: with textLength 3, currentIdx goes 1, 2, 3, then resets
            // to 0 and becomes 1.
            if( currentIdx >= textLength )
            {
                currentIdx = 0;
            }
            currentIdx++;

            loadText += currentIdx.ToString();
            entranceLabel.text = GameManager.Instance.GetText( loadText );
        }

        DOTween.To( () => {return entranceLabel.alpha;}, x => entranceLabel.alpha = x, 1f, 0.5f ).SetDelay(0.5f).OnComplete(
            () => {
                DOTween.To( () => {return entranceLabel.alpha;}, x => entranceLabel.alpha = x, 0f, 0.5f ).OnComplete( Bling );
            } );
	}
	
	
	/// <summary>
	/// The cover fade and background zoom start together; the sprites start only after the 0.5 s
	/// zoom ends, while SetAniComplete fires at 2 s in any case.
	/// </summary>
	public void StartAni() {
		Invoke("SetAniComplete", 2f);
		
		DOTween.To( () => { return fadeCover.alpha;}, x=> fadeCover.alpha = x, 0f, 0.3f );
		
		bgTexture.transform.DOScale(1f, 0.5f).OnComplete(
			() => {
				FadeInCharacters();
			} );
	}
	
	private void FadeInCharacters() 
	{
		GameManager.Log("FadeInCharacters  ");
		// Korean sprites 0 and 3 zoom in at 0 s and 0.8 s, and sprites 1, 2 and 4 fade in at 0.3,
		// 0.5 and 1.1 s; all delays count from the end of the background zoom.
		if(GameManager.Instance.currentLocale == Locale.KOR) {
			FadeInTitleCharacter( titleCharacterSpriteKor[0], characterPositionsKor[0], 0f );
			FadeInTitleCharacter( titleCharacterSpriteKor[3], characterPositionsKor[3], 0.8f );
			
			DOTween.To( () => { return titleCharacterSpriteKor[1].alpha; }, 
			x=> titleCharacterSpriteKor[1].alpha = x, 1f, 0.3f ).SetDelay(0.3f);
	
			DOTween.To( () => { return titleCharacterSpriteKor[2].alpha; }, 
			x=> titleCharacterSpriteKor[2].alpha = x, 1f, 0.3f ).SetDelay(0.5f);
			
			DOTween.To( () => { return titleCharacterSpriteKor[4].alpha; }, 
			x=> titleCharacterSpriteKor[4].alpha = x, 1f, 0.3f ).SetDelay(1.1f);

			StartCoroutine(EyeAni(eyeAni1Kor, 1.3f));
			StartCoroutine(EyeAni(eyeAni2Kor, 1.7f));
		} else {
			// English sprites 1 and 2 zoom in at 0 s and 0.8 s, and sprite 0 fades in at 0.3 s.
			FadeInTitleCharacter( titleCharacterSpriteEng[1], characterPositionsEng[1], 0f );
			FadeInTitleCharacter( titleCharacterSpriteEng[2], characterPositionsEng[2], 0.8f );
			
			DOTween.To( () => { return titleCharacterSpriteEng[0].alpha; }, 
			x=> titleCharacterSpriteEng[0].alpha = x, 1f, 0.3f ).SetDelay(0.3f);
			
			StartCoroutine(EyeAni(eyeAni1Eng, 1.3f));
			StartCoroutine(EyeAni(eyeAni2Eng, 1.7f));
		}
	}
	
	/// <summary>
	/// Plays the animation every delay seconds by starting a fresh coroutine after each play; it
	/// stops only when the GameObject is deactivated or destroyed, or its coroutines are stopped.
	/// </summary>
	IEnumerator EyeAni(UISpriteAnimation ani, float delay)
	{
		yield return new WaitForSeconds(delay);
		ani.Play();
		StartCoroutine(EyeAni(ani, delay));
	}
	
	private void FadeInTitleCharacter( UISprite charSprite, Vector3 pos, float delay )
	{
		// Shrinks from its current scale (10x after Init) to 0.9 over 0.3 s, then settles to 1
		// over 0.05 s; the move and the fade use the same delay and duration.
		charSprite.transform.DOScale(0.9f, 0.3f).SetDelay(delay).OnComplete(
			() => {
				charSprite.transform.DOScale(1f, 0.05f);
			} );
		
		charSprite.transform.DOLocalMove(pos, 0.3f).SetDelay(delay);
		
		DOTween.To( () => { return charSprite.alpha; }, 
					x=> charSprite.alpha = x, 1f, 0.3f ).SetDelay(delay);
	
	}
	
	/// <summary>
	/// Squash-and-stretch loop: alternates scale between 1.02/0.98 and 0.98/1.02 every 0.5 s,
	/// restarting itself each time.
	/// </summary>
	private void BounceCharacter( UISprite sprite )
	{
		sprite.transform.localScale = new Vector3(1.02f, 0.98f, 1f);
		sprite.transform.DOScale(new Vector3(0.98f, 1.02f, 1f), 0.5f).SetEase(Ease.Linear).OnComplete(
			() => {
				sprite.transform.DOScale(new Vector3(1.02f, 0.98f, 1f), 0.5f).SetEase(Ease.Linear).OnComplete(
					() => BounceCharacter(sprite));
		} );
	}
	
	private void BouncePosCharacter( UISprite sprite, float height )
	{
		// Moves down by height and back up by the same relative amount every 0.5 s, so each cycle
		// ends where it started.
		sprite.transform.DOLocalMoveY(-height, 0.5f).SetRelative().SetEase(Ease.Linear).OnComplete(
			() => {
				sprite.transform.DOLocalMoveY(height, 0.5f).SetRelative().SetEase(Ease.Linear).OnComplete(
					() => BouncePosCharacter(sprite, height));
		} );
	}
}
