/*
 * Crew grades in declared order, NONE as 0 through MAX as 6.
 */
using UnityEngine;

public enum CrewGrade
{
    NONE,
    GREEN,
    BLUE,
    ORANGE,
    RED,
    PURPLE,
    MAX
}
