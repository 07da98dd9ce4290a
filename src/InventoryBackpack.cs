/*
 * Backpack inventory, found by scene search and cached. When a held type drops to zero or below,
 * it also lowers the player's InventorySize by one before the base removes the slot.
 */
using UnityEngine;

public class InventoryBackpack : Inventory
{
	static InventoryBackpack _instance;

	public static InventoryBackpack Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryBackpack>();
			}
			return _instance;
		}
	}

	public override void UpdateItemCount(ItemType type, int count)
	{
		if (count <= 0 && itemsDictionary.ContainsKey(type))
		{
			GameController.Instance.playerData.InventorySize--;
		}
		base.UpdateItemCount(type, count);
	}
}
