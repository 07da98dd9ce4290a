/*
 * Scene-wide table of item data, found by scene search and cached. On first use the items, foods
 * and clothes arrays are merged into one dictionary keyed by type. GetName and GetItemSprite read
 * that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ItemsSetup : MonoBehaviour
{
	private static ItemsSetup _instance;
	public ItemStats[] items = new ItemStats[0];
	public FoodStats[] foods = new FoodStats[0];
	public ClothesStats[] clothes = new ClothesStats[0];
	public CraftingRecipe[] recipes = new CraftingRecipe[0];

	public static ItemsSetup Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<ItemsSetup>();
			}
			return _instance;
		}
	}

	Dictionary<ItemType, ItemStats> _itemsDictionary;
	public Dictionary<ItemType, ItemStats> itemsDictionary
	{
		get
		{
			if (_itemsDictionary == null)
			{
				// Built once, so array changes after the first read are not seen. Two entries with
				// the same type make ToDictionary throw, and a later lookup of a type no array
				// holds throws too.
				_itemsDictionary = items.Concat(foods).Concat(clothes).ToDictionary(it => it.type);
			}
			return _itemsDictionary;
		}
	}

	public string GetName(ItemType type)
	{
		return itemsDictionary[type].itemName;
	}

	public Sprite GetItemSprite(ItemType type)
	{
		return itemsDictionary[type].inventoryItemSprite;
	}

	public ItemType GetType(string name)
	{
		// Parses the exact, case-sensitive enum member name; an unknown name throws.
		return (ItemType)System.Enum.Parse(typeof(ItemType), name);
	}
}
