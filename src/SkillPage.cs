/*
 * Skill upgrade page with four tabs, one per player skill; currentTab 0 to 3 maps to skill id 1 to
 * 4 throughout. Selecting a tab moves the highlight and arrow, then SetInfo rebuilds every label
 * and upgrade button from GameManager's current and next level stat data and the skill's
 * SkillInfo. Each upgrade click returns early when its button shows the disabled sprite. Otherwise
 * it asks GameManager to upgrade and, on success, plays effects and refreshes the page. Skill 1
 * has only level upgrades, while the others also show gem-priced attack and cooldown star rows.
 */
using UnityEngine;
using DG.Tweening;

public class SkillPage : MainPage
{
    /// <summary>
    /// Prefixes for localized text keys and sprite names, with the skill id appended: skill 3 uses
    /// player_skill_name_1-3 and sprite player_skill_icon_3.
    /// </summary>
    string playerSkillNameString = "player_skill_name_1-";
    string playerSkillDescString = "player_skill_desc_1-";
    string iconString = "player_skill_icon_";

    /// <summary>
    /// Index into focusItems; the skill id is always currentTab + 1.
    /// </summary>
    int currentTab = 0;

    public GameObject arrowObj;
    Tweener arrowTweener;

    public SkillListItem[] focusItems;
    public UISprite skillIconSprite;
    public UILabel skillNameLabel;
    public UILabel skillDescLabel;

    public UILabel levelNameLabel;
    public UILabel levelStatLabel;
    public UILabel levelNeedLabel;

    public GameObject atkObj;
    public UILabel atkNameLabel;
    public UILabel atkStatLabel;
    public UILabel atkNeedLabel;

    public GameObject coolObj;
    public UILabel coolNameLabel;
    public UILabel coolStatLabel;
    public UILabel coolNeedLabel;

    public SkillUpgradeButton levelUpgradeBtn;
    public SkillUpgradeButton atkUpgradeBtn;
    public SkillUpgradeButton coolUpgradeBtn;

    public override void SetText()
    {
        base.SetText();
        // These labels are set only here; SetInfo never writes atkNeedLabel or coolNeedLabel.
        atkNeedLabel.text = GameManager.Instance.GetText("forever_upgrade");
        coolNeedLabel.text = GameManager.Instance.GetText("forever_upgrade");
    }

    public override void Init()
    {
        base.Init();
        // Opening the page always starts on the first skill tab.
        ClickSkill1();
    }

    void FocusTab()
    {
        for (int i = 0; i < focusItems.Length; i++)
        {
            focusItems[i].Focus(i == currentTab);
        }

        if (arrowTweener != null)
        {
            // Kills the running tween without completing it, so quick tab clicks do not leave two
            // tweens moving the arrow.
            arrowTweener.Kill(false);
        }
        // The arrow slides linearly over 0.2 seconds to the focused item's local x.
        arrowTweener = arrowObj.transform.DOLocalMoveX(focusItems[currentTab].transform.localPosition.x, 0.2f);
        arrowTweener.SetEase(Ease.Linear);

        SetInfo();
    }

    public void ClickSkill1()
    {
        currentTab = 0;
        FocusTab();
    }
    public void ClickSkill2()
    {
        currentTab = 1;
        FocusTab();
    }
    public void ClickSkill3()
    {
        currentTab = 2;
        FocusTab();
    }
    public void ClickSkill4()
    {
        currentTab = 3;
        FocusTab();
    }

    public void ClickLevelUp()
    {
        // A button showing the disabled sprite ignores the click.
        if (levelUpgradeBtn.btnSprite.spriteName == SkillUpgradeButton.disableSpriteName)
            return;
        if (GameManager.Instance.LevelUpSkill(currentTab + 1))
        {
            focusItems[currentTab].LevelupEffect();
            UpdatePage();
            // Level-up is the only upgrade that advances the tutorial, when one is running.
            if (TutorialManager.Instance != null)
                TutorialManager.Instance.Next();
        }
    }

    public void ClickAtkUp()
    {
        if (atkUpgradeBtn.btnSprite.spriteName == SkillUpgradeButton.disableSpriteName)
            return;
        if (GameManager.Instance.AtkUpSkill(currentTab + 1))
        {
            focusItems[currentTab].LevelupEffect();
            // Attack and cooldown upgrades also play the shared reinforce effect, unlike level-up.
            MainManager.Instance.ReinforceEffect();
            UpdatePage();
        }
    }

    public void ClickCoolUp()
    {
        if (coolUpgradeBtn.btnSprite.spriteName == SkillUpgradeButton.disableSpriteName)
            return;
        if (GameManager.Instance.CoolUpSkill(currentTab + 1))
        {
            focusItems[currentTab].LevelupEffect();
            MainManager.Instance.ReinforceEffect();
            UpdatePage();
        }
    }

    public override void UpdatePage()
    {
        base.UpdatePage();

        SetInfo();
    }

    void SetInfo()
    {
        int skillId = currentTab + 1;
        SkillLevelStatData data = GameManager.Instance.GetPlayerSkillStatData(skillId);
        SkillLevelStatData nextData = GameManager.Instance.GetPlayerNextSkillStatData(skillId);
        SkillInfo info = GameManager.Instance.GetPlayerSkillInfo(skillId);

        skillIconSprite.spriteName = iconString + skillId.ToString();
        // With no SkillInfo the name shows level 0.
        if (info != null)
        {
            skillNameLabel.text = GameManager.Instance.GetText(this.playerSkillNameString + skillId.ToString()) + " " +
                                  "[ff0000]Lv " + info.level.ToString() + "[-]";
            skillDescLabel.text = GameManager.Instance.GetText(this.playerSkillDescString + skillId.ToString());
        }
        else
        {
            skillNameLabel.text = GameManager.Instance.GetText(this.playerSkillNameString + skillId.ToString()) + " " +
                                  "[ff0000]Lv 0[-]";
            skillDescLabel.text = GameManager.Instance.GetText(this.playerSkillDescString + skillId.ToString());
        }

        string arrowChar = GameManager.Instance.GetText("arrow_char");

        // Current and next data give a "Lv n to Lv n+1" step. Current data alone shows only the
        // current level with an argument-less SetData. Next data alone shows the Lv 0 to Lv 1
        // step. cri is a fraction shown as a percent, so 0.12 becomes 12%. If both are null, the
        // level labels keep the text from the previous tab.
        if (data != null)
        {
            if (nextData != null)
            {
                levelNameLabel.text = "Lv " + info.level.ToString() + " " + "(" + Mathf.RoundToInt(data.cri * 100f) + "%) " + arrowChar + " " +
                    "Lv " + (info.level + 1).ToString() + " " + "(" + Mathf.RoundToInt(nextData.cri * 100f) + "%)";
                levelStatLabel.text = GameManager.Instance.GetText("stat_name_atk") + " " + GameManager.Instance.GetNumText(data.atk) + " " +
                    GameManager.Instance.GetText("arrow_char") + " " + GameManager.Instance.GetText("stat_name_atk") + " " + GameManager.Instance.GetNumText(nextData.atk);
                // The final flag here is info.level above 0; the Lv 0 branch below always passes
                // true.
                levelUpgradeBtn.SetData(SaleType.COIN, (int)nextData.cost, nextData.require_level, (info.level > 0));
                levelNeedLabel.text = GameManager.Instance.GetText("need_level") + " " + nextData.require_level.ToString();
            }
            else
            {
                levelNameLabel.text = "Lv " + info.level.ToString() + " " + "(" + Mathf.RoundToInt(data.cri * 100f) + "%)";
                levelStatLabel.text = GameManager.Instance.GetText("stat_name_atk") + " " + GameManager.Instance.GetNumText(data.atk);
                levelUpgradeBtn.SetData();
                levelNeedLabel.text = GameManager.Instance.GetText("need_level");
            }
        }
        else if (nextData != null)
        {
            levelNameLabel.text = "Lv 0" + " " + "(" + 0 + "%) " + arrowChar + " " +
                    "Lv 1" + " " + "(" + Mathf.RoundToInt(nextData.cri * 100f) + "%)";
            levelStatLabel.text = GameManager.Instance.GetText("stat_name_atk") + " " + GameManager.Instance.GetNumText(nextData.atk);
            levelUpgradeBtn.SetData(SaleType.COIN, (int)nextData.cost, nextData.require_level, true);
            levelNeedLabel.text = GameManager.Instance.GetText("need_level") + " " + nextData.require_level.ToString();
        }

        // Skill 1 hides both star upgrade rows.
        if (skillId == 1)
        {
            atkObj.SetActive(false);
            coolObj.SetActive(false);
        }
        else
        {
            atkObj.SetActive(true);
            coolObj.SetActive(true);
            string starChar = GameManager.Instance.GetText("star_char");
            if (info == null)
            {
                atkNameLabel.text = starChar + " 0 " + arrowChar + " " + starChar + " 1";
                atkUpgradeBtn.SetData(SaleType.GEM, GameManager.Instance.skillUpgradeRequireGem[0], 0, false);
                atkStatLabel.text = string.Format(GameManager.Instance.GetText("skill_atk_up"), 10);
            }
            else
            {
                // Star level n picks entry n of skillUpgradeRequireGem as the next cost and shows
                // MAX once n reaches the array length. With five entries, star 2 costs entry 2 and
                // star 5 shows MAX.
                if (info.atk > 0)
                {
                    if (info.atk < GameManager.Instance.skillUpgradeRequireGem.Length)
                    {
                        atkNameLabel.text = starChar + " " + info.atk + " " + arrowChar + " " + starChar + " " + (info.atk + 1).ToString();
                        // Star rows pass info.level above 0 as the final flag; without SkillInfo
                        // they pass false.
                        atkUpgradeBtn.SetData(SaleType.GEM, GameManager.Instance.skillUpgradeRequireGem[info.atk], 0, (info.level > 0));
                        // Attack text grows by 10 per star: at star 2 it shows 30, the bonus after
                        // the next upgrade.
                        atkStatLabel.text = string.Format(GameManager.Instance.GetText("skill_atk_up"), (info.atk + 1) * 10);
                    }
                    else
                    {
                        atkNameLabel.text = starChar + " " + info.atk;
                        atkUpgradeBtn.SetData();
                        atkStatLabel.text = "MAX";
                    }
                }
                else
                {
                    atkNameLabel.text = starChar + " 0 " + arrowChar + " " + starChar + " 1";
                    atkUpgradeBtn.SetData(SaleType.GEM, GameManager.Instance.skillUpgradeRequireGem[0], 0, (info.level > 0));
                    atkStatLabel.text = string.Format(GameManager.Instance.GetText("skill_atk_up"), 10);
                }
            }

            if (info == null)
            {
                coolNameLabel.text = starChar + " 0 " + arrowChar + " " + starChar + " 1";
                coolUpgradeBtn.SetData(SaleType.GEM, GameManager.Instance.skillUpgradeRequireGem[0], 0, false);
                coolStatLabel.text = string.Format(GameManager.Instance.GetText("skill_cool_up"), 10);
            }
            else
            {
                if (info.cool > 0)
                {
                    if (info.cool < GameManager.Instance.skillUpgradeRequireGem.Length)
                    {
                        coolNameLabel.text = starChar + " " + info.cool + " " + arrowChar + " " + starChar + " " + (info.cool + 1).ToString();
                        coolUpgradeBtn.SetData(SaleType.GEM, GameManager.Instance.skillUpgradeRequireGem[info.cool], 0, (info.level > 0));
                        // Cooldown text always passes 10, unlike the attack row, which scales with
                        // stars.
                        coolStatLabel.text = string.Format(GameManager.Instance.GetText("skill_cool_up"), 10);
                    }
                    else
                    {
                        coolNameLabel.text = starChar + " " + info.cool;
                        coolUpgradeBtn.SetData();
                        coolStatLabel.text = "MAX";
                    }
                }
                else
                {
                    coolNameLabel.text = starChar + " 0 " + arrowChar + " " + starChar + " 1";
                    coolUpgradeBtn.SetData(SaleType.GEM, GameManager.Instance.skillUpgradeRequireGem[0], 0, (info.level > 0));
                    coolStatLabel.text = string.Format(GameManager.Instance.GetText("skill_cool_up"), 10);
                }
            }
        }
    }
}
