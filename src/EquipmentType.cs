/*
 * Equipment slots, with NONE as the zero default before the six slots.
 */
using UnityEngine;

public enum EquipmentType
{
    NONE,
    WEAPON,
    SHIELD,
    HEAD,
    BODY,
    ARMS,
    BOOTS
}
