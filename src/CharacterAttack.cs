/*
 * Serializable inspector settings for one character attack and, in CharacterSkill, its extra skill
 * stage.
 */
using UnityEngine;
using System;

[Serializable]
public class CharacterAttack
{
    public string name;
    public AfterEffectAnimation ani;
    public AfterEffectAnimation[] specialAni;
    public int[] specialAniCount;
    public int attackFrame;
    /// <summary>
    /// CrewCharacter uses attackTime as the point in ani where the hit, throw or skillAni starts.
    /// </summary>
    public float attackTime;  //어택 이펙트 시간
    public AttackEffect effect; //어택 이펙트

    public bool isShaking;  //쉐이크 체크
    public AudioClip sound;
    public AudioClip hitSound; //hit 사운드

    public Vector3 swingEffectScale;
    public Vector3 swingEffectRot;
    public Vector3 swingEffectPosition;
}

[Serializable]
public class CharacterSkill : CharacterAttack
{
    public AttackEffect skillEffect;
    public AfterEffectAnimation skillAni;  //스킬 에니메이션
    public float skillDelay;
    public int skillFrame;
    /// <summary>
    /// CrewCharacter passes skillTime as the point in skillAni where the throw or hit fires.
    /// </summary>
    public float skillTime;  //스킬 이펙트 시간
    public AttackType type;
    public float coolTime;

    public AttackThrowObject throwObj;
    public Vector3 throwTargetPos;
    public SkillLevelStatData stat;
}
