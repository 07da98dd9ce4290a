/*
 * Serializable record for one item type: display name, inventory sprite, prefab, build mode and
 * bullet type.
 */
using UnityEngine;

[System.Serializable]
public class ItemStats
{
	public ItemType type;
	public string itemName;
	public Sprite inventoryItemSprite;
	public GameObject prefab;
	public buildMode buildMode;
	public ItemType bullettype;
}
