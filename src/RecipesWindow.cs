/*
 * Fills the recipe grid and tints each entry by whether it can be crafted. OnEnable and
 * changeReclist destroy the old RecipeItem children and create one item per ItemsSetup recipe
 * whose list matches: the player's recList, or an enum name passed as a string. Each then selects
 * the first entry in RecipeDetails and recolours the buttons. isInitialized stays false and
 * isStarted starts true, so the list is rebuilt on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class RecipesWindow : MonoBehaviour
{
    private static RecipesWindow _instance;
    public GameObject recipeItemPrefab;
    public Transform recipesGridTrf;
    public List<RecipeItem> recipeItems;
    private bool isInitialized = false;
    public Sprite ActiveSprite;
    public Sprite inActiveSprite;
    public PlayerData pdata;
    public static RecipesWindow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RecipesWindow>();
            }
            return _instance;
        }
    }

    public Color activeColor = Color.white;
    public Color inactiveColor = Color.gray;
    bool isStarted = true;

    void Start() {
        isStarted = true;
    }

    public void DeleteChildrens(Transform tr)
    {
        RecipeItem[] items=tr.GetComponentsInChildren<RecipeItem>();

        for (int i = 0; i < items.Length;i++ )
        {
            // Destroy finishes at the end of the frame, so old items stay under the grid until
            // then. recipeItems is replaced, so they are no longer tracked.
            Destroy(items[i].gameObject);
        }
    }
    public void OnEnable()
    {
        DeleteChildrens(recipesGridTrf);
        if (!isInitialized&& isStarted)
        {
            recipeItems = new List<RecipeItem>();

            foreach (CraftingRecipe rcp in ItemsSetup.Instance.recipes)
            {
                
                if (rcp.recList == GameController.Instance.playerData.recList)
                {
                    GameObject go = Instantiate(recipeItemPrefab);
                    RecipeItem item = go.GetComponent<RecipeItem>();
                    item.craftingRecipe = rcp;
                    item.transform.SetParent(recipesGridTrf, false);
                    // Every recipe result must be a key in ItemsSetup.itemsDictionary, or this
                    // lookup throws. The object name becomes the item name with the prefab clone
                    // name added after it.
                    item.text.text = ItemsSetup.Instance.itemsDictionary[rcp.result].itemName;
                    go.name = item.text.text + go.name;

                    recipeItems.Add(item);
                }
            }
        }
        if (recipeItems != null && recipeItems.Count > 0)
        {
            recipeItems.First().ItemClick();
        }
        UpdateAvailability();
    }
    /// <summary>
    /// Same rebuild as OnEnable, but it matches the recipe list's enum name against recipetype,
    /// e.g. "Cook".
    /// </summary>
    public void changeReclist(string recipetype)
    {
        DeleteChildrens(recipesGridTrf);
        if ((!isInitialized) && isStarted)
        {
            recipeItems = new List<RecipeItem>();

            foreach (CraftingRecipe rcp in ItemsSetup.Instance.recipes)
            {
                if (rcp.recList.ToString() == recipetype)
                {
                    GameObject go = Instantiate(recipeItemPrefab);
                    RecipeItem item = go.GetComponent<RecipeItem>();
                    item.craftingRecipe = rcp;
                    item.transform.SetParent(recipesGridTrf, false);
                    item.text.text = ItemsSetup.Instance.itemsDictionary[rcp.result].itemName;
                    go.name = item.text.text + go.name;

                    recipeItems.Add(item);
                }
            }
        }
        if (recipeItems != null && recipeItems.Count > 0)
        {
            recipeItems.First().ItemClick();
        }
        UpdateAvailability();
    }

    /// <summary>
    /// An entry is active only if every ingredient is in the backpack in at least the needed amount
    /// (3 Wood needed with 2 held gives grey) and every needed tool is held. Unlike CheckCanCraft,
    /// this needs all tools, not just one.
    /// </summary>
    public void UpdateAvailability()
    {
        foreach (RecipeItem item in recipeItems)
        {
            bool active = true;
            foreach (CraftingIngredient ing in item.craftingRecipe.ingredients)
            {
                if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(ing.type) ||
                    ing.count > InventoryBackpack.Instance.itemsDictionary[ing.type].count)
                {
                    active = false;
                    break;
                }
            }
            if (active)
            {
                foreach (ItemType it in item.craftingRecipe.needItems)
                {
                    if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(it))
                    {
                        active = false;
                        break;
                    }
                }
            }
            // Button.colors is a struct, so it is copied, edited and assigned back. The highlight
            // colour matches the normal colour so hover doesn't hide the state.
            var colors = item.button.colors;
            colors.normalColor = active ? activeColor : inactiveColor;
            colors.highlightedColor = colors.normalColor;
            item.button.colors = colors;
        }
    }
}
