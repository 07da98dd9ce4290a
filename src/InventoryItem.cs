/*
 * A slot that, when clicked, moves one unit of its type between BoxPack and InventoryBackpackBox,
 * keeping the box's CurrentSize in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
	public ItemType type;
	public int count;
	public Inventory parentInventory;
	public Text countText;
	public Image icon;

	public void ItemClick()
	{
		BoxPack box = BoxPack.Instance;
		// Box slots leave only if canloot is true after LootTheItem. The other branch's checks run
		// left to right, so ConsumeItem is not called when the box is full.
		if (parentInventory == box)
		{
			GameController.Instance.LootTheItem(type);
			if (GameController.Instance.canloot)
			{
				box.CurrentSize--;
				box.RemoveItem(type);
				InventoryBackpackBox.Instance.GatherAllitem();
			}
		}
		else if (parentInventory == InventoryBackpackBox.Instance && box.CurrentSize < box.MaxSize && GameController.Instance.ConsumeItem(type))
		{
			box.CurrentSize++;
			// Adds one to the box's stored count, or starts the type at 1.
			box.UpdateItemCount(type, box.itemsDictionary.TryGetValue(type, out InventoryItem stored) ? stored.count + 1 : 1);
			parentInventory.RemoveItem(type);
		}
	}
}
