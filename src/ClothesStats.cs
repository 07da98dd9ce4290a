/*
 * Stats of wearable items: the slot they go in and their bonus values.
 */
using UnityEngine;

[System.Serializable]
public class ClothesStats : ItemStats
{
	public Slot slot;
	public float AddHealth;
	public float AddEnergy;
	public float AddWarm;
	public float WarmCoaf;
	public float DamageResistance;
	public int BagSlotAdd;
}
