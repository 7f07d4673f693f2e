/*
 * Serializable record linking an id and a level to a list of rewards.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OverLimitRewardData {
	public int id;
	public int level;
	public List<RewardData> reward;
}
