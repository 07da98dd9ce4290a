using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
	public ItemType type;
	public int count;
	public Inventory parentInventory;
	public Text countText;
	public Image icon;
}
