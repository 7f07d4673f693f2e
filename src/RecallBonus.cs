/*
 * Serializable record of an id, a stage number and a badge amount.
 */
using UnityEngine;

[System.Serializable]
public class RecallBonus {
	public int id;
	public int stage;
	public int badge;
}
