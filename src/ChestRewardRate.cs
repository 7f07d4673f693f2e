/*
 * Serializable pair of an integer rate and an amount, kept as public fields.
 */
using UnityEngine;

[System.Serializable]
public class ChestRewardRate {
	public int rate;
	public int amount;
}
