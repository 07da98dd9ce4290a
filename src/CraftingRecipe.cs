/*
 * A recipe's result, ingredients, needed items, output count, level and list; the arrays default
 * to empty.
 */
using UnityEngine;

[System.Serializable]
public class CraftingRecipe
{
	public ItemType result;
	public CraftingIngredient[] ingredients = new CraftingIngredient[0];
	public ItemType[] needItems = new ItemType[0];
	public int count = 1;
	public int LvlNeed;
	public RecipeList recList;
}
