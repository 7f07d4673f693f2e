/*
 * Fills a chest reward tile from a RewardData and animates it into place. Coin, gem and badge
 * rewards share one frame and show a sprite icon with the amount in rewardLabel. A crew reward
 * shows the crew's icon texture, a frame chosen by crew type, the translated name and the amount
 * in a second label. Show only handles scale, alpha and motion, so the content comes from SetData.
 * When the move finishes, LevelupEffect flashes the two cover sprites over the tile.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ChestRewardItem : MonoBehaviour {

	public UISprite coverSprite1;
	public UISprite coverSprite2;
	public UISprite rewardIconSprite;
	public UITexture rewardCrewTexture;
	public UISprite bgSprite;
	public UILabel rewardLabel;
	public UILabel rewardAmountLabel;

	public UISprite thisSprite;

	public void SetData (RewardData data) {
		coverSprite1.gameObject.SetActive(false);
		coverSprite2.gameObject.SetActive(false);

		switch (data.type) {
		case RewardType.COIN:
			rewardIconSprite.gameObject.SetActive(true);
			rewardCrewTexture.gameObject.SetActive(false);
			bgSprite.spriteName = "common frame_03";
			rewardIconSprite.spriteName = "reward_coin";
			rewardLabel.text = GameManager.Instance.GetNumText(data.amount);
			rewardAmountLabel.gameObject.SetActive(false);
			break;
		case RewardType.GEM:
			rewardIconSprite.gameObject.SetActive(true);
			rewardCrewTexture.gameObject.SetActive(false);
			bgSprite.spriteName = "common frame_03";
			rewardIconSprite.spriteName = "reward_gem";
			rewardLabel.text = GameManager.Instance.GetNumText(data.amount);
			rewardAmountLabel.gameObject.SetActive(false);
			break;
		case RewardType.BADGE:
			rewardIconSprite.gameObject.SetActive(true);
			rewardCrewTexture.gameObject.SetActive(false);
			bgSprite.spriteName = "common frame_03";
			rewardIconSprite.spriteName = "reward_badge";
			rewardLabel.text = GameManager.Instance.GetNumText(data.amount);
			rewardAmountLabel.gameObject.SetActive(false);
			break;
		case RewardType.CREW:
			// For a crew reward, rewardValue is the crew id, and the amount moves to
			// rewardAmountLabel so rewardLabel can hold the crew name.
			CrewData crew = GameManager.Instance.GetCrewData(data.rewardValue);
			rewardIconSprite.gameObject.SetActive(false);
			rewardCrewTexture.gameObject.SetActive(true);
			rewardCrewTexture.mainTexture = Resources.Load(crew.iconPath) as Texture2D;

			// A crew type outside these three leaves bgSprite with whatever frame it had before.
			switch (crew.type) {
			case CrewType.MELEE:bgSprite.spriteName = "monster frame_01";break;
			case CrewType.RANGE:bgSprite.spriteName = "monster frame_02";break;
			case CrewType.MAGIC:bgSprite.spriteName = "monster frame_03";break;
			}
			rewardLabel.text = GameManager.Instance.GetText(crew.name);
			rewardAmountLabel.gameObject.SetActive(true);
			rewardAmountLabel.text = data.amount.ToString();
			break;
		}
		rewardIconSprite.MakePixelPerfect();
	}

	public void Show ( Vector3 start, Vector3 target, float delay ) {
		gameObject.SetActive(true);

		// Zero scale and zero alpha keep the tile invisible while the coroutine waits out the
		// delay.
		transform.localScale = Vector3.zero;
		thisSprite.alpha = 0f;

		StartCoroutine(DelayShow(start, target, delay));
	}

	private IEnumerator DelayShow ( Vector3 start, Vector3 target, float delay) {
		yield return new WaitForSeconds(delay);

		// Alpha fades in over 0.5 s while scale, move and rotation run for 0.6 s, so the tile is
		// opaque before it lands.
		DOTween.To(()=> thisSprite.alpha , x=> thisSprite.alpha = x, 1f, 0.5f);
		transform.localPosition = start;
		transform.DOScale( 1f, 0.6f).SetEase(Ease.InQuad);
		transform.DOLocalMove(target, 0.6f).SetEase(Ease.InQuad).OnComplete (LevelupEffect);
		// 1800 degrees on z is five full turns in 0.6 s, and FastBeyond360 lets the tween pass 360
		// instead of taking the shortest path.
		transform.DOLocalRotate(new Vector3(0f, 0f, 1800f), 0.6f, RotateMode.FastBeyond360);

	}

	public void LevelupEffect () {
		coverSprite1.gameObject.SetActive(true);
		coverSprite1.alpha = 1f;

		coverSprite2.gameObject.SetActive(true);
		coverSprite2.alpha = 1f;
		coverSprite2.transform.localScale = Vector3.zero;

		// Cover 1 fades out over 0.3 s and is then hidden, in parallel with cover 2 scaling up.
		DOTween.To(()=> coverSprite1.alpha , x=> coverSprite1.alpha = x, 0f, 0.3f).OnComplete(()=>{
			coverSprite1.gameObject.SetActive(false);
		});

		// Cover 2 grows from zero in 0.3 s, blinks off, on, off and on at 0.05 s each, then fades
		// over 0.1 s and is hidden, for 0.6 s in all.
		coverSprite2.transform.DOScale(1f, 0.3f).OnComplete(()=>{
			DOTween.To(()=> coverSprite2.alpha , x=> coverSprite2.alpha = x, 0f, 0.05f).OnComplete(()=>{

				DOTween.To(()=> coverSprite2.alpha , x=> coverSprite2.alpha = x, 1f, 0.05f).OnComplete(()=>{


					DOTween.To(()=> coverSprite2.alpha , x=> coverSprite2.alpha = x, 0f, 0.05f).OnComplete(()=>{

						DOTween.To(()=> coverSprite2.alpha , x=> coverSprite2.alpha = x, 1f, 0.05f).OnComplete(()=>{

							DOTween.To(()=> coverSprite2.alpha , x=> coverSprite2.alpha = x, 0f, 0.1f).OnComplete(()=>{
								coverSprite2.gameObject.SetActive(false);
							});
						});
					});
				});
			});
		});
	}

}
