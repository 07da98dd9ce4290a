/*
 * Plain inspector data for a loot source: money, an item type, an ingredient list and size fields.
 * It has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootItem : MonoBehaviour
{
	public bool IsMoneyTresure;
	public int money;
	public bool doDestroyObject;
	public ItemType type;
	public List<CraftingIngredient> whatToLoot = new List<CraftingIngredient>();
	public int[] startCount;
	public int[] P;
	public bool IsWater;
	public bool isFinite;
	public int MaxSize;
	public int CurrenSize;
}
