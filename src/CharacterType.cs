/*
 * Character kinds, with NONE as the zero default before melee, range, magic.
 */
using UnityEngine;

public enum CharacterType
{
    NONE,
    MELEE,
    RANGE,
    MAGIC
}
