/*
 * Attack kinds a character can use: melee or ranged.
 */
using UnityEngine;

public enum AttackType
{
    MELEE,
    RANGE
}
