/*
 * Ways equipment can be obtained or paid for, with NONE last.
 */
using UnityEngine;

public enum EquipmentSaleType
{
    COIN,
    GEM,
    BADGE,
    BETA_USER,
    OTHER_GAME,
    NONE    
}
