/*
 * Runs a crew member's repeating attack loop. Skill starts the attack animation, and a callback at
 * a set time in it either deals damage through BattleManager, throws a projectile, or starts a
 * separate skill animation that does one of those. When the attack animation completes it calls
 * FinishAttack, which returns to waiting and schedules Skill again after
 * BattleManager.crewSkillDelay. SetStat must run before the first hit, since it creates the attack
 * data passed on.
 */
using UnityEngine;

public class CrewCharacter : Character
{
    public CharacterSkill skill;  //스킬
    private LevelStatData atkData;
    /// <summary>
    /// Copy of the stats given to SetStat, kept so SetDefault can restore atk after atkData is
    /// changed.
    /// </summary>
    private LevelStatData defaultAtkData;

    public int crewId;

    public Transform throwStart;
    public Transform throwTarget;
    public float throwDuration;

    public CrewType crewType;
    public int thisSlot;


    public override void Start()
    {
        base.Start();

        InitSkill();
    }

    public void SetBuff()
    {
        
    }

    public void SetDefault()
    {
        atkData.atk = defaultAtkData.atk;
    }
    /// <summary>
    /// Copies stat into two separate objects, so later changes to atkData leave both the defaults
    /// and the caller's object untouched.
    /// </summary>
    public void SetStat(LevelStatData stat)
    {
        defaultAtkData = new LevelStatData();
        defaultAtkData.atk = stat.atk;
        defaultAtkData.cri = stat.cri;
        defaultAtkData.coin = stat.coin;
        defaultAtkData.cost = stat.cost;

        atkData = new LevelStatData();
        atkData.atk = stat.atk;
        atkData.cri = stat.cri;
        atkData.coin = stat.coin;
        atkData.cost = stat.cost;
    }

    public void StartAttack()
    {
        Skill();
    }

    /// <summary>
    /// Called once from Start. Both callbacks read skill, atkData and thisSlot when they fire, not
    /// when they are registered.
    /// </summary>
    private void InitSkill()
    {
        if(skill.skillAni != null)
        {
            // Fires skillTime into skillAni, the second stage used when the skill has its own
            // animation.
            skill.skillAni.SetFlowTimeCallback(() =>
            {
                if (skill.throwObj != null)
                {
                    if (skill.sound != null)
                        GameManager.Instance.PlaySound(audioSource, skill.sound);

                    skill.throwObj.Throw(throwStart.position, throwTarget.position, throwDuration, atkData, skill, audioSource, thisSlot);
                }
                else
                {
                    if (skill.effect != null)
                        skill.effect.Play();

                    BattleManager.Instance.AttackMonsterCrew(atkData, thisSlot);

                    // The hit sound plays only with effects enabled, while the throw branch plays
                    // its sound regardless.
                    if(GameManager.Instance.isEffect)
                    {
                        if (skill.hitSound != null)
                            GameManager.Instance.PlaySound(audioSource, skill.hitSound);
                    }
                }
            }, skill.skillTime);
        }

        if(skill.ani != null)
        {
            // The attack animation ending is what drives the loop back into FinishAttack.
            skill.ani.OnAnimationComplete = FinishAttack;

            skill.ani.SetFlowTimeCallback(() =>
            {
                //can null
                if (skill.skillAni)
                {
                    skill.skillAni.gameObject.SetActive(true);
                    skill.skillAni.GoToAndPlay(0);
                }
                else if (skill.throwObj != null)
                {
                    if (skill.sound != null)
                        GameManager.Instance.PlaySound(audioSource, skill.sound);

                    skill.throwObj.Throw(throwStart.position, throwTarget.position, throwDuration, atkData, skill, audioSource, thisSlot);
                }
                else
                {
                    if (skill.effect != null)
                        skill.effect.Play();

                    BattleManager.Instance.AttackMonsterCrew(atkData, thisSlot);

                    if (GameManager.Instance.isEffect)
                    {
                        if (skill.hitSound != null)
                            GameManager.Instance.PlaySound(audioSource, skill.hitSound);
                    }
                }
            }, skill.attackTime);
        }
    }

    public override void FinishAttack()
    {
        base.FinishAttack();

        state = CharacterState.WAIT;

        waitAni.gameObject.SetActive(true);

        if (skill.ani != null)
        {
            skill.ani.gameObject.SetActive(false);
        }

        if(skill.skillAni != null)
        {
            skill.skillAni.gameObject.SetActive(false);
        }

        // Schedules the next attack; Skill reschedules itself again if it cannot start yet.
        Invoke("Skill", BattleManager.crewSkillDelay);
    }

    /// <summary>
    /// While already attacking or while no monster is targeted, defers by crewSkillDelay. It
    /// cancels before re-invoking so only one Skill call stays pending.
    /// </summary>
    private void Skill()
    {
        if(state == CharacterState.SKILL || BattleManager.Instance.currentMonster == null)
        {
            CancelInvoke("Skill");
            Invoke("Skill", BattleManager.crewSkillDelay);
            return;
        }

        state = CharacterState.SKILL;

        if(skill.ani != null)
        {
            skill.ani.gameObject.SetActive(true);
            skill.ani.GoToAndPlay(0);
        }

        // Drops any other pending Skill call, such as one queued before StartAttack ran, so
        // attacks do not overlap.
        CancelInvoke("Skill");

        waitAni.gameObject.SetActive(false);
    }

    public override void Wait()
    {
        base.Wait();

        if (skill.ani != null)
        {
            skill.ani.gameObject.SetActive(false);
        }
    }
}
