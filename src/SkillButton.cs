/*
 * Drives one skill button. SetData and UpdateData set its cooldown and level from
 * SkillLevelStatData, and null data locks the button and shows addObj. Update adds frame time to
 * the elapsed cooldown and hands it to SetTime, which fills the overlay and counts down.
 * ClickButton fires the skill through BattleManager once the cooldown has elapsed. Disable and
 * Reset grey out or restore the visuals, and LevelupEffect plays a flash that pauses cooldown
 * counting while it runs.
 */
using UnityEngine;
using DG.Tweening;

public class SkillButton : MonoBehaviour {
    public UISprite icon;
    public UISprite iconActive;
    public UISprite active;
    public UISprite cool;
    public UILabel label;
    public UISprite levelBg;
    public UILabel levelLabel;

    /// <summary>
    /// isEnable comes from SetEnable and is true when skill data exists. isSetDisable comes from
    /// Disable and is cleared by Reset; it only freezes SetTime, while time still accumulates and
    /// clicks still work.
    /// </summary>
    private bool isEnable;
    private bool isSetDisable;

    private float coolTime;
    /// <summary>
    /// Seconds since the last use. SetData zeroes it, so a newly set skill starts on cooldown.
    /// </summary>
    private float currentCoolTime;

    private int id;

	public GameObject availableUpgradeObj;

    public GameObject addObj;

    public UISprite levelupSprite1, levelupSprite2;

	private Tweener flashTweener, blinkTweener;

    public void Reset()
    {
        isSetDisable = false;
        icon.color = Color.white;
        if (iconActive != null) iconActive.gameObject.SetActive(false);
        cool.color = Color.white;
        if (label != null) label.color = Color.white;
        levelBg.color = Color.white;
        levelLabel.color = Color.white;
    }

    public void Disable()
    {
        isSetDisable = true;
        icon.color = Color.gray;
        if (iconActive != null) iconActive.gameObject.SetActive(false);
        cool.color = Color.gray;
        if (label != null) label.color = Color.gray;
        levelBg.color = Color.gray;
        levelLabel.color = Color.gray;
    }

    public void SetTime(float time, float total)
    {
        if (!isEnable || isSetDisable)
            return;

        // With total 0 the ready branch runs at once, so the division below never sees zero.
        if (time < total)
        {
			iconActive.gameObject.SetActive(false);

            cool.fillAmount = time / total;

            // For total 10 and time 3.2 this gives 10 - 4 = 6, shown as "06", with the fill at
            // 0.32.
            int secondsLeft = Mathf.CeilToInt(total) - Mathf.CeilToInt(time);
            if (label != null)
            {
                label.gameObject.SetActive(true);
                label.text = string.Format("{0:00}", secondsLeft);
            }
        }
        else
        {
            // Time keeps accumulating after the cooldown ends, so this branch repeats every frame
            // until a click resets it.
            iconActive.gameObject.SetActive(true);
            cool.fillAmount = 1;
            if (label != null)
            {
                label.gameObject.SetActive(false);
            }
        }
    }

    public void SetEnable(bool enable)
    {
        isEnable = enable;

        if (enable)
        {
            addObj.SetActive(false);
            if (levelBg != null) levelBg.gameObject.SetActive(true);
            if (levelLabel != null) levelLabel.gameObject.SetActive(true);
            cool.gameObject.SetActive(true);
        }
        else
        {
            if (iconActive != null) iconActive.gameObject.SetActive(false);
            addObj.SetActive(true);

            if (levelBg != null) levelBg.gameObject.SetActive(false);
            if (levelLabel != null) levelLabel.gameObject.SetActive(false);
            cool.gameObject.SetActive(false);
            if (label != null) label.gameObject.SetActive(false);
        }
    }

	public void SetLevel(int level) {
		
	}

    public void SetData(int skillId, SkillLevelStatData data)
    {
        id = skillId;

        // Null data means coolTime 0, the locked layout from SetEnable(false), and level "0".
        coolTime = data == null ? 0 : data.cool;
        currentCoolTime = 0;

        SetEnable(data != null);

        levelLabel.text = ((data != null) ? data.level : 0).ToString();
    }

    /// <summary>
    /// Same as SetData but keeps currentCoolTime, so a level change does not restart a running
    /// cooldown.
    /// </summary>
    public void UpdateData(int skillId, SkillLevelStatData data)
    {
        id = skillId;
        coolTime = data == null ? 0 : data.cool;
        SetEnable(data != null);
        levelLabel.text = ((data != null) ? data.level : 0).ToString();
    }

    void Update()
    {
		// The level-up completion handlers set these fields back to null, so cooldown counting
		// pauses for about 0.6s of flash and blink.
		if (flashTweener != null || blinkTweener != null)
			return;

        if (!isEnable)
            return;

        currentCoolTime += Time.deltaTime;

        SetTime(currentCoolTime, coolTime);
    }

    void FixedUpdate()
    {

    }

    public void ClickButton()
    {
        if (!isEnable)
            return;

        // A click before the cooldown ends, or one blocked below, leaves currentCoolTime
        // untouched.
        if (currentCoolTime < coolTime)
        {
            return;
        }

		// No skill is fired with no current monster or while the player is already in the SKILL
		// state.
		if (BattleManager.Instance.currentMonster == null || BattleManager.Instance.playerCharacter.state == CharacterState.SKILL)
            return;

        currentCoolTime = 0;
        // The index passed to OnSkill is one less than the stored id.
        BattleManager.Instance.playerCharacter.OnSkill(id-1);
    }

    public void LevelupEffect() {
		// The DOScale tween below is not kept in a field, so it is stopped through its transform.
		GameManager.Instance.KillTween (levelupSprite2.transform);
		
		if (flashTweener != null)
			flashTweener.Kill ();
		if (blinkTweener != null)
			blinkTweener.Kill ();
		
		levelupSprite1.gameObject.SetActive (true); 
		levelupSprite1.alpha = 1f;
		levelupSprite2.gameObject.SetActive (true); 
		levelupSprite2.alpha = 1f;
		// levelupSprite2 grows from zero to full scale in 0.3s, blinks off and on twice at 0.05s
		// each, then fades out in 0.1s and hides. levelupSprite1 fades out over the first 0.3s.
		levelupSprite2.transform.localScale = Vector3.zero;
		
		flashTweener = DOTween.To (()=>levelupSprite1.alpha, x=>levelupSprite1.alpha = x, 0f, 0.3f).OnComplete (() => {
			levelupSprite1.gameObject.SetActive(false);
			flashTweener = null;
		});
		levelupSprite2.transform.DOScale (1f, 0.3f).OnComplete (()=>{
			blinkTweener = DOTween.To(()=> levelupSprite2.alpha, x=>levelupSprite2.alpha = x, 0f, 0.05f).OnComplete(()=>{
				blinkTweener = DOTween.To(()=> levelupSprite2.alpha, x=>levelupSprite2.alpha = x, 1f, 0.05f).OnComplete(()=>{
					blinkTweener = DOTween.To(()=> levelupSprite2.alpha, x=>levelupSprite2.alpha = x, 0f, 0.05f).OnComplete(()=>{
						blinkTweener = DOTween.To(()=> levelupSprite2.alpha, x=>levelupSprite2.alpha = x, 1f, 0.05f).OnComplete(()=>{
							blinkTweener = DOTween.To(()=> levelupSprite2.alpha, x=>levelupSprite2.alpha = x, 0f, 0.1f).OnComplete(()=>{
								levelupSprite2.gameObject.SetActive(false);
								blinkTweener = null;
							});
						});
					});
				});
			});
		});
        
    }
}
