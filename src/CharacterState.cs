/*
 * Character states in battle: waiting, attacking, dead, hit or using skill.
 */
using UnityEngine;

public enum CharacterState {
    WAIT,
    ATTACK,
    DEAD,
    HIT,
    SKILL
}
