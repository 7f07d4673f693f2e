/*
 * Serializable record pairing an integer id with an integer buff value.
 */
using UnityEngine;

[System.Serializable]
public class EquipmentSetBonus {
	public int id;
	public int buff;
}
