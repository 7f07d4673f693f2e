/*
 * Serializable record of id, level and stage, with a list of rewards.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StageClearBonus {
	public int id;
	public int level;
	public int stage;
	public List<RewardData> rewards;
}
