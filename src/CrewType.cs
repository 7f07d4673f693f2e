/*
 * Crew kinds, with NONE as the zero default before melee, range, magic.
 */
using UnityEngine;

public enum CrewType
{
    NONE,
    MELEE,
    RANGE,
    MAGIC
}
