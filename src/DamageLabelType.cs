/*
 * Styles of damage label: player, critical or crew.
 */
using UnityEngine;

public enum DamageLabelType
{
    PLAYER,
    CRITICAL,
    CREW,
}
