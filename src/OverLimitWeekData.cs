/*
 * Serializable record tying an id and level to a weekday and monster number.
 */
using UnityEngine;

[System.Serializable]
public class OverLimitWeekData {
	public int id;
	public int level;
	public System.DayOfWeek weekDay;
	public int monster;
}
