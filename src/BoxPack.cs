/*
 * The box inventory view, found on first use and then cached. The array overload applies each
 * count to the type at the same index.
 */
using UnityEngine;

public class BoxPack : Inventory
{
	static BoxPack _instance;

	public static BoxPack Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<BoxPack>();
			}
			return _instance;
		}
	}

	public LootItem loot;
	public int MaxSize;
	public int CurrentSize;

	public void UpdateItemCount(ItemType[] types, int[] counts)
	{
		for (int i = 0; i < types.Length; i++)
		{
			UpdateItemCount(types[i], counts[i]);
		}
	}
}
