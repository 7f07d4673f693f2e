/*
 * Animates one reusable sprite as a coin, gem or medal reward and, when the motion ends, hides it
 * and hands it back to a manager. Each public Start method first sets the sprite name and pixel
 * size, then runs one of three motions: a drop pops up with random sideways drift and falls, a get
 * flies to a fixed goal and charges the amount to GameManager, and a rainy fall comes down from
 * the top. Drop and rainy paths end in a coroutine that returns the object to BattleManager and
 * forwards amount and position to MainManager; get paths return it to MainManager.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CoinObject : MonoBehaviour {

    /// <summary>
    /// Curves for the rising and falling halves of a drop; rainy paths use only downEase.
    /// </summary>
    public Ease upEase;
    public Ease downEase;
    public UISprite sprite;

    public float upDuration = 0.2f;
    public float downDuration = 0.5f;

    /// <summary>
    /// Range of the random sideways offset over a whole drop, relative to the start: defaults move
    /// up to 5 units either way.
    /// </summary>
    public float minPosX = -5;
    public float maxPosX = 5;
    /// <summary>
    /// Range of the random relative rise during the first upDuration seconds of a drop.
    /// </summary>
    public float upSizeMin = 1;
    public float upSizeMax = 3;

    /// <summary>
    /// Absolute local Y a drop falls to, jittered by plus or minus downRange, so defaults land
    /// between -30 and -10; rainy paths use downTarget exactly.
    /// </summary>
    public float downTarget = -20;
    public float downRange = 10;

    //코인 날라가는 골 위치
    Vector3 goalPos = new Vector3(-296, 27, 0);
    /// <summary>
    /// Fixed local flight targets for gems and medals; coins use goalPos above, and the get paths
    /// read only X and Y.
    /// </summary>
    Vector3 goalPosGem = new Vector3(150, 27, 0);
    Vector3 goalPosBadge = new Vector3(10, 27, 0);

    void Start() {

    }

    public void SetAlpha(float alpha) {
        sprite.alpha = alpha;
    }

	public void StartDrop(Vector3 pos, ulong coin) {
		// Random start delay of up to 0.1 s so coins spawned together do not move in lockstep.
		float del = Random.Range (0.0f, 0.1f);
		sprite.spriteName = "coin00";
		sprite.MakePixelPerfect ();
		Drop (del, pos, coin);
	}

	void Drop(float delay, Vector3 pos, ulong coin) {
        transform.localPosition = pos;
        sprite.alpha = 0;
		gameObject.SetActive(true);

		// The fade-in ignores the random delay, so it starts at once while movement may wait up to
		// 0.1 s.
		DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 1, upDuration);
        // SetRelative turns the random X into an offset, and the duration spans rise plus fall, so
        // the drift runs through the whole drop.
        transform.DOLocalMoveX(Random.Range(minPosX, maxPosX), upDuration + downDuration).SetDelay(delay).SetRelative(true).SetEase(Ease.Linear);
		// The fall tween is built in the rise's completion callback, so it starts from the peak
		// with no delay of its own.
		transform.DOLocalMoveY(Random.Range(upSizeMin, upSizeMax), upDuration).SetDelay(delay).SetRelative(true).SetEase (upEase).OnComplete (()=> {
			float downTar = Random.Range (downTarget - downRange, downTarget + downRange);
			transform.DOLocalMoveY (downTar, downDuration).SetEase (downEase).OnComplete (()=> {

				StartCoroutine(GetCoinEffect(coin));
			});
		}
		);
	}

	/// <summary>
	/// Fades to half alpha over the same second it waits; the lines after SetActive(false) still
	/// run because no yield follows them.
	/// </summary>
	IEnumerator GetCoinEffect(ulong coin){
		DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 0.5f, 1).SetEase(Ease.InCubic);
		yield return new WaitForSeconds (1.0f);
        gameObject.SetActive(false);
        BattleManager.Instance.AddDisableCoin(this);
		MainManager.Instance.GetCoinEffect (coin, transform.localPosition);
	}

	/// <summary>
    /// 코인 이펙트 호출
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="coin"></param>
    public void StartGet(Vector3 pos, ulong coin) {

        sprite.spriteName = "coin00";
        sprite.MakePixelPerfect();
        gameObject.SetActive(true); 
        transform.localPosition = pos;

        // Y moves linearly while X eases in circularly over the same 0.8 s, so the path bends and
        // both axes arrive together.
        transform.DOLocalMoveY(goalPos.y, 0.8f).SetEase(Ease.Linear);
        transform.DOLocalMoveX(goalPos.x, 0.8f).SetEase(Ease.InCirc).OnComplete(()=>{
            // The amount is credited only on arrival, before the object goes back to MainManager
            // and is hidden.
            GameManager.Instance.ChargeCoin(coin);
            MainManager.Instance.AddDisableCoin(this);
            gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// 코인 쏟을때 호출
    /// </summary>
    /// <param name="coin"></param>
    public void StartRainy(ulong coin) {
        sprite.spriteName = "coin00";
        sprite.MakePixelPerfect();
        Rainy(coin);
    }

    void Rainy(ulong coin) {

        // Starts at a random X in -300..300 at local Y 306, at full alpha, then falls after a
        // random 0 to 1 s delay.
        transform.localPosition = new Vector3(Random.Range(-300.0f, 300.0f), 306, 0);
        sprite.alpha = 1;
		gameObject.SetActive(true);
		DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 1, downDuration);
		transform.DOLocalMoveY(downTarget, downDuration).SetDelay(Random.Range(0, 1.0f)).SetEase (downEase).OnComplete (()=> {
			StartCoroutine(GetCoinEffect(coin));
		}
		);
    }

    public void StartDropGem(Vector3 pos, int gem) {
        float del = Random.Range(0.0f, 0.1f);
        sprite.spriteName = "diamond00";
        sprite.MakePixelPerfect();
        DropGem(del, pos, gem);
    }

    /// <summary>
    /// Same motion as Drop, but ends in GetGemEffect, which waits without fading.
    /// </summary>
    void DropGem(float delay, Vector3 pos, int gem) {
        transform.localPosition = pos;
        sprite.alpha = 0;
        gameObject.SetActive(true);

        DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 1, upDuration);
        transform.DOLocalMoveX(Random.Range(minPosX, maxPosX), upDuration + downDuration).SetDelay(delay).SetRelative(true).SetEase(Ease.Linear);
        transform.DOLocalMoveY(Random.Range(upSizeMin, upSizeMax), upDuration).SetDelay(delay).SetRelative(true).SetEase(upEase).OnComplete(() => {
            float downTar = Random.Range(downTarget - downRange, downTarget + downRange);
            transform.DOLocalMoveY(downTar, downDuration).SetEase(downEase).OnComplete(() => {

                StartCoroutine(GetGemEffect(gem));
            });
        }
        );
    }

    /// <summary>
    /// No fade here: the sprite keeps its alpha during the 1 s wait, then returns to BattleManager
    /// and reports to MainManager.
    /// </summary>
    IEnumerator GetGemEffect(int gem) {
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
        BattleManager.Instance.AddDisableCoin(this);
        MainManager.Instance.GetGemEffect(gem, transform.localPosition);
    }

    /// <summary>
    /// 젬 이펙트
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="gem"></param>
    public void StartGetGem(Vector3 pos, int gem) {

        sprite.spriteName = "diamond00";
        sprite.MakePixelPerfect();
        gameObject.SetActive(true);
        transform.localPosition = pos;

        transform.DOLocalMoveY(goalPosGem.y, 0.8f).SetEase(Ease.Linear);
        // Gem credit follows the same arrival-only rule as StartGet, flying to goalPosGem.
        transform.DOLocalMoveX(goalPosGem.x, 0.8f).SetEase(Ease.InCirc).OnComplete(() => {
            GameManager.Instance.ChargeGem(gem);
            MainManager.Instance.AddDisableCoin(this);
            gameObject.SetActive(false);
        });

    }

    public void StartDropBadge(Vector3 pos, int badge) {
        float del = Random.Range(0.0f, 0.1f);
        sprite.spriteName = "medal00";
        sprite.MakePixelPerfect();
        DropBadge(del, pos, badge);
    }

    /// <summary>
    /// Same motion as Drop, ending in GetBadgeEffect with its unfaded 1 s wait.
    /// </summary>
    void DropBadge(float delay, Vector3 pos, int badge) {
        transform.localPosition = pos;
        sprite.alpha = 0;
        gameObject.SetActive(true);

        DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 1, upDuration);
        transform.DOLocalMoveX(Random.Range(minPosX, maxPosX), upDuration + downDuration).SetDelay(delay).SetRelative(true).SetEase(Ease.Linear);
        transform.DOLocalMoveY(Random.Range(upSizeMin, upSizeMax), upDuration).SetDelay(delay).SetRelative(true).SetEase(upEase).OnComplete(() => {
            float downTar = Random.Range(downTarget - downRange, downTarget + downRange);
            transform.DOLocalMoveY(downTar, downDuration).SetEase(downEase).OnComplete(() => {

                StartCoroutine(GetBadgeEffect(badge));
            });
        }
        );
    }

    IEnumerator GetBadgeEffect(int badge) {
        yield return new WaitForSeconds(1.0f);
        gameObject.SetActive(false);
        BattleManager.Instance.AddDisableCoin(this);
        MainManager.Instance.GetBadgeEffect(badge, transform.localPosition);
    }

    /// <summary>
    /// 명예 이펙트
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="badge"></param>
    public void StartGetBadge(Vector3 pos, int badge) {

        sprite.spriteName = "medal00";
        sprite.MakePixelPerfect();
        gameObject.SetActive(true);
        transform.localPosition = pos;

        transform.DOLocalMoveY(goalPosBadge.y, 0.8f).SetEase(Ease.Linear);
        transform.DOLocalMoveX(goalPosBadge.x, 0.8f).SetEase(Ease.InCirc).OnComplete(() => {
            GameManager.Instance.ChargeBadge(badge);
            MainManager.Instance.AddDisableCoin(this);
            gameObject.SetActive(false);
        });

    }

    /// <summary>
    /// 명예 쏟을때 호출
    /// </summary>
    /// <param name="badge"></param>
    public void StartRainyBadge(int badge) {
        sprite.spriteName = "medal00";
        sprite.MakePixelPerfect();
        RainyBadge(badge);
    }

    /// <summary>
    /// Same fall as Rainy, but the medal ends in GetBadgeEffect without the half-alpha fade.
    /// </summary>
    void RainyBadge(int badge) {

        transform.localPosition = new Vector3(Random.Range(-300.0f, 300.0f), 306, 0);
        sprite.alpha = 1;
        gameObject.SetActive(true);
        DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 1, downDuration);
        transform.DOLocalMoveY(downTarget, downDuration).SetDelay(Random.Range(0, 1.0f)).SetEase(downEase).OnComplete(() => {
            StartCoroutine(GetBadgeEffect(badge));
        }
        );
    }

    /// <summary>
    /// 젬 쏟을떈 호출
    /// </summary>
    /// <param name="gem"></param>
    public void StartRainyGem(int gem) {
        sprite.spriteName = "diamond00";
        sprite.MakePixelPerfect();
        RainyGem(gem);
    }

    /// <summary>
    /// Same spawn and fall as Rainy, ending in GetGemEffect.
    /// </summary>
    void RainyGem(int gem) {

        transform.localPosition = new Vector3(Random.Range(-300.0f, 300.0f), 306, 0);
        sprite.alpha = 1;
        gameObject.SetActive(true);
        DOTween.To(() => sprite.alpha, x => sprite.alpha = x, 1, downDuration);
        transform.DOLocalMoveY(downTarget, downDuration).SetDelay(Random.Range(0, 1.0f)).SetEase(downEase).OnComplete(() => {
            StartCoroutine(GetGemEffect(gem));
        }
        );
    }
}
