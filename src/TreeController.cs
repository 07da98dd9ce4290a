/*
 * ChangeHealth adds to health, so negative amounts damage it. At zero or below, every ingredient
 * in the loot recipe goes to GameController.LootTheItem and the object is destroyed.
 */
using UnityEngine;

public class TreeController : MonoBehaviour
{
	public bool isWater;
	public float ArmorClassW;
	public float ArmorClassS;
	public float health = 100;
	public CraftingRecipe loot;

	public void ChangeHealth(float amount)
	{
		health += amount;
		if (health <= 0)
		{
			foreach (CraftingIngredient ing in loot.ingredients)
			{
				GameController.Instance.LootTheItem(ing.type, ing.count);
			}
			Destroy(gameObject);
		}
	}
}
