/*
 * Shows one crew slot in one of three looks: locked, empty with an add marker, or holding a crew
 * framed by its type. SetData reads the slot's crew and the opened-slot count from GameManager.
 * UnlockEffect plays a lock-break tween and sets isUnlocking, so SetData ignores the slot until
 * the tween ends and the current page redraws itself. ClickItem chooses its action from whichever
 * look is showing.
 */
using UnityEngine;
using DG.Tweening;


public class CrewSlotListItem : MonoBehaviour {
	public UISprite bgSprite;
	public UITexture character;
	public GameObject addObj;
	public UISprite lockSprite;

	CrewData data;
	int thisSlot;
	bool isUnlocking;

	public void SetData(int slot)
	{
		if(isUnlocking) return;

		thisSlot = slot;
		data = GameManager.Instance.GetCurrentCrew(slot);

		// Slots count from 0. With openedCrewSlot at 2, slots 0 and 1 are open and slot 2 onward
		// shows the lock.
		if( GameManager.Instance.PlayerData.openedCrewSlot <= slot )
		{
			bgSprite.spriteName = "common frame_02";
			lockSprite.gameObject.SetActive(true);
			lockSprite.alpha = 1f;
			lockSprite.MakePixelPerfect();
			character.gameObject.SetActive(false);
			addObj.SetActive(false);
		}
		else
		{
			lockSprite.gameObject.SetActive(false);
			if(data != null)
			{			
				character.gameObject.SetActive(true);
				character.mainTexture = Resources.Load(data.iconPath) as Texture2D;
				addObj.SetActive(false);
				switch(data.type)
				{
					case CrewType.MELEE:
						bgSprite.spriteName = "monster frame_01";
						break;
					case CrewType.RANGE:
						bgSprite.spriteName = "monster frame_02";
						break;
					case CrewType.MAGIC:
						bgSprite.spriteName = "monster frame_03";
						break;
				}			
			}
			else
			{
				character.gameObject.SetActive(false);
				bgSprite.spriteName = "common frame_02";
				addObj.SetActive(true);
			}
		}
	}
	
	public void UnlockEffect()
	{
		GameManager.Instance.PlayEffect("buy_coin");	
		isUnlocking = true;
		lockSprite.gameObject.SetActive(true);
		lockSprite.alpha = 1f;
		lockSprite.transform.localScale = Vector3.one;
		// The lock shrinks to 0.8 over 0.1 s, then grows to 2 while fading out over 0.4 s. Only
		// when the fade ends is isUnlocking cleared and the page updated.
		lockSprite.transform.DOScale(0.8f, 0.1f).OnComplete(()=>{
			lockSprite.transform.DOScale(2f, 0.4f);
			DOTween.To(()=>{return lockSprite.alpha;}, (x)=>{lockSprite.alpha = x;}, 0f, 0.4f)
				.OnComplete(()=>{
					GameManager.Instance.PlayEffect("buy_coin");
					lockSprite.gameObject.SetActive(false);
					isUnlocking = false;
					MainManager.Instance.currentMainPage.UpdatePage();

					if( TutorialManager.Instance != null )
					{
						TutorialManager.Instance.Next();
					}
				});
		});
	}
		
	public void ClickItem()
	{
		// The lock is checked first. While the unlock tween runs, the lock is still active, but
		// taps skip this branch.
		if(lockSprite.gameObject.activeSelf && !isUnlocking)
		{
			GameManager.Instance.OpenSlot();
		}
		else if(addObj.activeSelf)
		{
			GameManager.Instance.OpenAddCrewPopup(thisSlot);
			
			if( TutorialManager.Instance != null )
			{
				TutorialManager.Instance.Next();
			}
		}
		else if(data != null)
		{
			GameManager.Instance.UnSetCrew(thisSlot);
		}
	}
}
