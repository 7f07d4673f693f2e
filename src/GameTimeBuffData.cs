/*
 * Serializable record of a buff type and amount between two hours, plus a message key.
 */
using UnityEngine;

[System.Serializable]
public class GameTimeBuffData {
	public int id;
	public GameTimeBuffType buffType;
	public int buffAmount;
	public int startHour;
	public int overHour;
	public string pushMessageKey;
}
