/*
 * Plays the player's attacks and skills through animation callbacks. Start wires each animation so
 * that at a set flow time the hit goes to BattleManager.AttackMonster. When an animation
 * completes, FinishAttack returns the character to waiting and picks the next action. Attacks
 * cycle through attackList in order. Taps while busy are stacked, up to two. A skill requested
 * while busy is queued in waitSkill and runs before any further attack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class PlayerCharacter : Character {

    public CharacterPartsManager characterPartsManager;
    public DamageLabel buffLabel;
    public List<CharacterAttack> attackList;
    public List<CharacterSkill> skillList;

    /// <summary>
    /// Set through SetStat. Every normal attack hit sends this value, so it must be set before the
    /// first hit lands.
    /// </summary>
    private LevelStatData atkData;
    private List<int> debuffList = new List<int>();
    public Color swingColor;

    /// <summary>
    /// Index into attackList of the next attack. It wraps back to 0 after the last one.
    /// </summary>
    private int currentAttackCount = 0;

    /// <summary>
    /// -1 means no skill is queued. Otherwise it holds the skill index that FinishAttack runs next.
    /// </summary>
    private int waitSkill = -1;

    public SkillButton[] skillButtons;
    /// <summary>
    /// Counts taps made during an attack. PlayerAttack caps it at 2, and Attack uses one per call.
    /// </summary>
    private int attackStack = 0;

    private void InitAttack () {
        for(int i = 0; i < attackList.Count; i++) {
            InitCharacterAttack(attackList[i]);
        }
    }

    private void InitSkill () {
        for(int i = 0; i < skillList.Count; i++) {
            InitCharacterSkill(skillList[i]);
        }
    }

    private void InitCharacterAttack (CharacterAttack attack) {

        if(attack.ani != null) {
            // On completion, the special animations are hidden, one per element of
            // specialAniCount, and control passes to FinishAttack.
            attack.ani.OnAnimationComplete = () => {

                for(int j = 0; j < attack.specialAniCount.Length; j++) {
                    attack.specialAni[j].gameObject.SetActive(false);
                }

                FinishAttack();
            };
            // The hit lands attackTime into the animation: it plays the effect, deals damage with
            // atkData and plays the hit sound.
            attack.ani.SetFlowTimeCallback(() => {
                if(attack.effect != null) {
                    attack.effect.Play();
                }
                BattleManager.Instance.AttackMonster(atkData);
                GameManager.Instance.PlaySound(audioSource, attack.hitSound);
            }, attack.attackTime);
        }
    }

    public void SetStat(LevelStatData stat) {
        atkData = stat;
    }
    public void SetSkillStat(SkillLevelStatData[] stat) {
        for(int i =0; i < skillList.Count; i++) {
            // Stats are matched to skills by index, so stat needs at least skillList.Count
            // entries.
            skillList[i].stat = stat[i];
        }
    }

    private void InitCharacterSkill (CharacterSkill skill) {

        if(skill.specialAni != null) {
            if(skill.specialAni.Length > 0) {
                for(int j = 0; j < skill.specialAni.Length; j++) {
                    // A for-loop variable is shared by all iterations, so this copy gives each
                    // closure its own index.
                    int index = j;

                    skill.specialAni[index].OnAnimationComplete = () => {
                        skill.specialAni[index].gameObject.SetActive(false);
                    };

                    for(int l = 0; l < skill.specialAni[index].sprites.Count; l++) {
                        // Special animations are drawn below the character: index 0 gets depth - 1
                        // and index 1 gets depth - 2. Each sprite needs a child named "AESprite"
                        // that has a SpriteRenderer.
                        skill.specialAni[index].sprites[l].transform.FindChild("AESprite").GetComponent<SpriteRenderer>().sortingOrder = depth - (index + 1);
                    }
                }
            }
        }

        if(skill.skillAni != null) {
            // For skills with their own animation, skillEffect.Fly is launched at skillTime with
            // the skill's stat and this character.
            skill.skillAni.SetFlowTimeCallback(() => {
                skill.skillEffect.Fly(skill.stat, this);
            }, skill.skillTime);

            // When the skill animation ends, the idle animation comes back.
            skill.skillAni.OnAnimationComplete = () => {
                skill.skillAni.gameObject.SetActive(false);
                waitAni.gameObject.SetActive(true);
            };
        }

        if(skill.ani != null) {
            skill.ani.OnAnimationComplete = () => {

                for(int j = 0; j < skill.specialAniCount.Length; j++) {
                    skill.specialAni[j].gameObject.SetActive(false);
                }

                FinishAttack();
            };
            skill.ani.SetFlowTimeCallback(() => {
                if(skill.effect != null) {
                    skill.effect.Play();
                }
                // Skill hits use the skill's own stat instead of atkData, and they also shake the
                // stage.
                BattleManager.Instance.AttackMonster(skill.stat);
                BattleManager.Instance.ShakeStage();
                GameManager.Instance.PlaySound(audioSource, skill.hitSound);

            }, skill.attackTime);

        }

    }

    public void Attack() {
        state = CharacterState.ATTACK;
        // Each attack, whether it comes from a tap, from auto-attack or from a stacked tap, uses
        // up one stacked tap.
        if(attackStack > 0) {
            attackStack--;
        }
        waitAni.gameObject.SetActive(false);
        // Only the animation of the chosen attack is shown.
        for(int i = 0; i < attackList.Count; i++) {
            attackList[i].ani.gameObject.SetActive(i == currentAttackCount);
        }

        ActuallyAttack(attackList[currentAttackCount]);

        // With three attacks, the order runs 0, 1, 2, 0, and so on.
        currentAttackCount++;
        if(currentAttackCount >= attackList.Count) {
            currentAttackCount = 0;
        }
    }

    IEnumerator ActuallyStartSkill(CharacterSkill skill) {
        // The skill animation waits skillDelay seconds after skillEffect.Play before it appears.
        yield return new WaitForSeconds(skill.skillDelay);

        skill.skillAni.gameObject.SetActive(true);
        waitAni.gameObject.SetActive(false);
        skill.skillAni.GoToAndPlay(0);
    }

    public virtual void Skill(CharacterSkill skill) {

        for(int i = 0; i < skillList.Count; i++) {
            if(skillList[i].ani != null) {
                skillList[i].ani.gameObject.SetActive(skillList[i] == skill);
            }
        }

        state = CharacterState.SKILL;
        // With a skill effect, the idle animation stays visible through the delay. Without one,
        // skill.ani plays at once, and its completion callback calls FinishAttack.
        if(skill.skillEffect != null) {
            waitAni.gameObject.SetActive(true);
            skill.skillEffect.Play();
            StartCoroutine(ActuallyStartSkill(skill));
        } else {
            waitAni.gameObject.SetActive(false);
            skill.ani.GoToAndPlay(0);
        }
        GameManager.Instance.PlaySound(audioSource, skill.sound);
    }

    private void ActuallyAttack(CharacterAttack attack) {
        // A zero offset means no swing effect. The x offset is added to the character's local x,
        // while y and z are used as given.
        if(!attack.swingEffectPosition.Equals(Vector3.zero) && BattleManager.Instance != null) {
            BattleManager.Instance.SetSwingEffect(new Vector3(attack.swingEffectPosition.x + transform.localPosition.x, attack.swingEffectPosition.y, attack.swingEffectPosition.z), attack.swingEffectScale, attack.swingEffectRot, swingColor);
        }
        GameManager.Instance.PlaySound(audioSource, attack.sound);
        attack.ani.GoToAndPlay(0);
    }

    public void SetBuff(LaboratoryType type) {

        debuffList.Clear();

    }

    public void DeBuff(LaboratoryType type) {
    }

    public void SetAttackSpeed(float speed) {
        for(int i = 0; i < attackList.Count; i++) {
            // Only normal attack animations change speed. Skill animations keep their own
            // timeScale.
            attackList[i].ani.timeScale = speed;
        }
    }

    public override void Start() {
        base.Start();
        InitAttack();
        InitSkill();
    }

    public override void Wait() {
        base.Wait();
        for(int i = 0; i < attackList.Count; i++) {
            attackList[i].ani.gameObject.SetActive(false);
        }
        for(int i = 0; i < skillList.Count; i++) {
            if(skillList[i].ani != null) {
                skillList[i].ani.gameObject.SetActive(false);
            }
        }
    }

    public void SetTutorial(CharacterData data) {
    }

    public void SetCharacterData(CharacterData data) {
    }

    public void TestSkill(CharacterData data) {
    }

    public void PlayerAttack() {
        // Manual taps are ignored during auto-attack, because FinishAttack chains the attacks
        // itself.
        if(BattleManager.Instance.isAutoAttack) {
            return;
        }
        if(state == CharacterState.WAIT) {
            Attack();
        } else {
            // Three taps during one attack leave the stack at 2, so two more attacks follow.
            if(attackStack < 2) {
                attackStack++;
            }
        }
    }


    public override void FinishAttack() {
        base.FinishAttack();

        // A finished skill advances the tutorial while the player's tutorial flag is false.
        if(state == CharacterState.SKILL && TutorialManager.Instance != null) {
            if(!GameManager.Instance.PlayerData.tutorial) {
                TutorialManager.Instance.Next();
            }
        }

        Wait();

        // Restores the background that DoSkill faded out.
        BattleManager.Instance.FadeInBack();

        // A queued skill comes before auto or stacked attacks. Only one skill can wait, and a
        // newer request overwrites the older one.
        if(waitSkill >= 0) {
            DoSkill(waitSkill);
            waitSkill = -1;
        } else {
            if(BattleManager.Instance.isAutoAttack) {
                Attack();
            } else {
                if(attackStack > 0) {
                    Attack();
                }
            }
        }
    }

    public void OnSkillBtn1() {
        OnSkill(0);
    }
    public void OnSkillBtn2() {
        OnSkill(1);
    }
    public void OnSkillBtn3() {
        OnSkill(2);
    }
    public void OnSkillBtn4() {
        OnSkill(3);
    }

    void PlayerSkill(int skill) {
        // This only queues the skill while the character is busy. In any other state it does
        // nothing.
        if(state == CharacterState.ATTACK || state == CharacterState.SKILL) {
            waitSkill = skill;
            return;
        }
    }

    public void OnSkill(int skillIndex) {
        // While the character is busy the request is queued, overwriting any earlier one.
        // Otherwise the skill runs at once.
        if(state == CharacterState.ATTACK || state == CharacterState.SKILL) {
            waitSkill = skillIndex;
            return;
        } else {
            DoSkill(skillIndex);
        }
    }

    public void DoSkill(int skillIndex) {
        // The quest receives a 1-based skill number, so index 0 is reported as 1.
        GameManager.Instance.UpdateQuest(QuestType.SKILL_USE, 1, skillIndex + 1);
        BattleManager.Instance.FadeOutBack();
        // skillIndex must be a valid index into skillList.
        Skill(skillList[skillIndex]);
    }

    public void FixedUpdate() {
    }
}
