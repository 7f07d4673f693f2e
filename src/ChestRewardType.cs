/*
 * Reward kinds a chest can grant: coin, gem or crew.
 */
using UnityEngine;

public enum ChestRewardType
{
    COIN,
    GEM,
    CREW,
}
