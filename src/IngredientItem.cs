/*
 * Shows one crafting requirement as a text line, white when the backpack holds enough and red when
 * it does not. Set with an ingredient shows the name with held/needed counts. Set with an item
 * type shows only the name and asks only that the type is present. Each update sets isEnough
 * before Show reads it for the colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientItem : MonoBehaviour
{
	public Text text;
	public bool isEnough;
	CraftingIngredient ingredient;
	ItemType tool;

	public void Set(CraftingIngredient ing)
	{
		ingredient = ing;
		UpdateCount();
	}

	public void Set(ItemType type)
	{
		tool = type;
		UpdateContains();
	}

	public void UpdateCount()
	{
		InventoryItem held;
		// A type missing from the backpack counts as 0; e.g. 3 held of 5 needed shows the name
		// then "3/5" in red.
		int count = InventoryBackpack.Instance.itemsDictionary.TryGetValue(ingredient.type, out held) ? held.count : 0;
		isEnough = count >= ingredient.count;
		Show(ItemsSetup.Instance.GetName(ingredient.type) + " " + count + "/" + ingredient.count);
	}

	public void UpdateContains()
	{
		isEnough = InventoryBackpack.Instance.itemsDictionary.ContainsKey(tool);
		Show(ItemsSetup.Instance.GetName(tool));
	}

	void Show(string s)
	{
		text.text = s;
		text.color = isEnough ? Color.white : Color.red;
	}
}
