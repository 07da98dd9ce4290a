/*
 * Inventory found by scene search and cached. GatherAllitem writes every backpack type and count
 * into its own slots; types missing from the backpack are left as they are.
 */
using UnityEngine;

public class InventoryBackpackBox : Inventory
{
	static InventoryBackpackBox _instance;

	public static InventoryBackpackBox Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryBackpackBox>();
			}
			return _instance;
		}
	}

	public void GatherAllitem()
	{
		foreach (InventoryItem item in InventoryBackpack.Instance.itemsDictionary.Values)
		{
			UpdateItemCount(item.type, item.count);
		}
	}
}
