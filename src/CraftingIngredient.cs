/*
 * An item type with a count, used by recipes and loot.
 */
using UnityEngine;

[System.Serializable]
public class CraftingIngredient
{
	public ItemType type;
	public int count;
}
