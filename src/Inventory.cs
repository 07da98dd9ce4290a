/*
 * Keeps one UI slot per item type, keyed by type in itemsDictionary, with each slot's count and
 * label matching the number last given. UpdateItemCount creates, rewrites or destroys the slot for
 * a type. RemoveItem routes through it to take one away or to clear the type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
	public Dictionary<ItemType, InventoryItem> itemsDictionary = new Dictionary<ItemType, InventoryItem>();
	public GridLayoutGroup gridLayoutGroup;
	public InventoryItem slotTemplate;

	public virtual void UpdateItemCount(ItemType type, int count)
	{
		InventoryItem item;
		// A zero or negative count drops the entry before destroying its object; for a type not
		// held it does nothing.
		if (count <= 0)
		{
			if (itemsDictionary.TryGetValue(type, out item))
			{
				itemsDictionary.Remove(type);
				Destroy(item.gameObject);
			}
			return;
		}
		if (!itemsDictionary.TryGetValue(type, out item))
		{
			// The first positive count builds a slot from slotTemplate, keeps its local layout
			// under the grid and registers it, so later calls only rewrite the count.
			item = Instantiate(slotTemplate);
			item.transform.SetParent(gridLayoutGroup.transform, false);
			item.type = type;
			item.name = type.ToString();
			item.parentInventory = this;
			item.icon.sprite = ItemsSetup.Instance.GetItemSprite(type);
			itemsDictionary.Add(type, item);
		}
		item.count = count;
		item.countText.text = count.ToString();
	}

	public void RemoveItem(ItemType type, bool all = false)
	{
		if (itemsDictionary.ContainsKey(type))
		{
			// With a held count of 3 this sets 2; with all true it passes 0, which destroys the
			// slot.
			UpdateItemCount(type, all ? 0 : itemsDictionary[type].count - 1);
		}
	}
}
