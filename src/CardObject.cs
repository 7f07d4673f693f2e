/*
 * Plays a card that hops up and falls away: StartDrop sets the character texture and a random
 * start delay of 0 to 0.1 s. Drop then shows the card at pos and chains tweens, with a sideways
 * drift, a rise and a fall, then a 2 s pause and a 1 s fade, and finally deactivates the card.
 */
using UnityEngine;
using DG.Tweening;

public class CardObject : MonoBehaviour {

	public Ease upEase;
	public Ease downEase;
	public UISprite sprite;
	public UITexture characterTexture;

	public float upDuration = 0.2f;
	public float downDuration = 0.5f;

	public float minPosX = -5f;
	public float maxPosX = 5f;
	public float upSizeMin = 1.0f;
	public float upSizeMax = 3.0f;
	public float downTarget = -20.0f;


	void Start () {
	
	}

	public void StartDrop (Texture texture, Vector3 pos) {

		characterTexture.mainTexture = texture;

		float delay = Random.Range(0f, 0.1f);

		Drop(delay, pos);
	}

	void Drop(float delay, Vector3 pos) {

		transform.localPosition = pos;

		sprite.alpha = 1.0f;
		gameObject.SetActive(true);

		// Moves are relative to pos; with the defaults the card drifts -5 to 5 units in X over 0.7
		// s, rises 1 to 3 units in 0.2 s and then drops 20 units in 0.5 s.
		transform.DOLocalMoveX(Random.Range (minPosX, maxPosX), upDuration + downDuration).SetDelay(delay).SetRelative(true).SetEase(Ease.Linear);
		transform.DOLocalMoveY(Random.Range (upSizeMin, upSizeMax), upDuration).SetDelay(delay).SetRelative(true).SetEase(upEase).OnComplete(
			()=>{
				transform.DOLocalMoveY(downTarget, downDuration).SetRelative(true).SetEase(downEase).OnComplete(
					()=>{
						DOTween.To(
						() =>
						{
							return sprite.alpha;
						},
						x =>
						{
			                sprite.alpha = x;
						},
						0f,
						1f
						).SetDelay(2f).OnComplete(
							()=>{
							gameObject.SetActive(false);
							}
						);
					}
			);
			}
		);


	}


	
	


}
