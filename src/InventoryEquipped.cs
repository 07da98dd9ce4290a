/*
 * Equipped-item inventory found by scene search. AddItem destroys every slot it holds, clears the
 * dictionary, then puts the given slot under its grid, so afterwards it holds just that entry.
 */
using UnityEngine;

public class InventoryEquipped : Inventory
{
	static InventoryEquipped _instance;

	public static InventoryEquipped Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryEquipped>();
			}
			return _instance;
		}
	}

	public void AddItem(InventoryItem item)
	{
		foreach (InventoryItem old in itemsDictionary.Values)
		{
			Destroy(old.gameObject);
		}
		itemsDictionary.Clear();
		item.transform.SetParent(gridLayoutGroup.transform, false);
		itemsDictionary.Add(item.type, item);
	}
}
