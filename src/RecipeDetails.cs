/*
 * Shows the selected recipe in the details panel and performs crafting. Set stores the recipe,
 * shows the result's icon and name, and fills the child IngredientItem slots: ingredients first,
 * then the recipe's needItems (tools). It then refreshes counts and colours the craft button.
 * CheckCanCraft decides whether crafting may happen and sets the button text. Craft repeats
 * GameController.CraftItem recipe.count times, then wears down one owned tool.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeDetails : MonoBehaviour
{

    private static RecipeDetails _instance;
    public Image icon;
    public Text Recname;

    public Image CraftButton;
    public Text CraftButtonText;
    public Text AttText;

    public static RecipeDetails Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RecipeDetails>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Cached on first read. The default GetComponentsInChildren skips inactive objects, so every
    /// slot must be active at that moment to be included.
    /// </summary>
    IngredientItem[] _ingredients;
    public IngredientItem[] ingredients
    {
        get
        {
            if (_ingredients == null)
            {
                _ingredients = GetComponentsInChildren<IngredientItem>();
            }
            return _ingredients;
        }
    }

    public CraftingRecipe recipe;
    public void Set(CraftingRecipe rcp)
    {
        recipe = rcp;
        icon.sprite = ItemsSetup.Instance.GetItemSprite(rcp.result);
        Recname.text = ItemsSetup.Instance.GetName(rcp.result);
        // Slots 0 to ingredients.Length - 1 show the ingredients, and any extra slots are hidden
        // first.
        for (int i = 0; i < ingredients.Length; i++)
        {
            if (i < rcp.ingredients.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.ingredients[i]);
            }
            else
            {
                ingredients[i].gameObject.SetActive(false);
            }
        }

        // Tools fill the slots after the ingredients, but only the first tool stays visible. For
        // example, with 2 ingredients, 3 tools and 6 slots: slot 2 shows tool 0, slots 3–4 get
        // tools 1–2 but are hidden, and slot 5 is hidden.
        int tool = 0;
        for (int i = rcp.ingredients.Length; i < ingredients.Length; i++)
        {
            if (tool < rcp.needItems.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.needItems[tool]);
            }
            else
            {
                ingredients[i].gameObject.SetActive(false);
            }
            if(tool > 0)
            {
                ingredients[i].gameObject.SetActive(false);
            }
            tool++;
        }
        // UpdateCount must run first: CheckCanCraft reads the isEnough flags it refreshes.
        UpdateCount();
        if (!CheckCanCraft())
        {
            CraftButton.color = Color.red;
        }
        else
        {
            AttText.enabled=false;

            CraftButton.color = Color.white;
        }

    }

    /// <summary>
    /// Refreshes ingredient counts and tool ownership. This needs Set to have stored a recipe.
    /// </summary>
    public void UpdateCount()
    {
        for (int i = 0; i < recipe.ingredients.Length; i++)
        {
            ingredients[i].UpdateCount();
        }
        int firstTool = recipe.ingredients.Length;
        for (int i = 0; i < recipe.needItems.Length; i++)
        {
            ingredients[i + firstTool].UpdateContains();
            // The first tool the player has is the only tool slot shown. If none is owned,
            // visibility stays as Set left it.
            if (ingredients[i + firstTool].isEnough)
            {
                for (int x = 0; x < recipe.needItems.Length; x++)
                {
                    ingredients[x+firstTool].gameObject.SetActive(false);
                }
                ingredients[i + firstTool].gameObject.SetActive(true);
                break;
            }
        }
    }

    public void Craft()
    {
        if (CheckCanCraft())
        {
            // One craft action produces recipe.count results, each through CraftItem.
            for (int i = 0; i < recipe.count; i++)
            {
                GameController.Instance.CraftItem(recipe);
            }
            if (GameController.Instance.canloot == true)
            {
                GameController.Instance.weaponController.UpdateBullet();
                // Only the first needed tool found in the backpack loses 5 durability per craft.
                // At 0 or below its durability is restored, one copy is consumed, and if that type
                // was equipped and none is left, the player switches to fists.
                for (int i = 0; i < recipe.needItems.Length; i++)
                {
                    if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.needItems[i]))
                    {
                        int itnum = GameController.Instance.weaponController.GetNumber(recipe.needItems[i]);
                        Weapon tool = GameController.Instance.weaponController.weapons[itnum];
                        tool.Durability -= 5;
                        if (tool.Durability <= 0)
                        {
                            tool.Durability = tool.DurabilityMax;
                            GameController.Instance.ConsumeItem(tool.itemType);
                            if (GameController.Instance.weaponController.currentWeaponType == tool.itemType
                                && !InventoryBackpack.Instance.itemsDictionary.ContainsKey(tool.itemType))
                            {
                                GameController.Instance.Equip(ItemType.Fists);
                            }
                        }
                        break;
                    }
                }
                GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventKeyVal("Craft Item", recipe.result.ToString());
            }
        }
    }

    /// <summary>
    /// All rules must pass: level, then a free inventory slot or the result already being owned,
    /// then at least one tool (none needed counts as passing), then every ingredient. The campfire
    /// rule for Cook recipes overrides everything else. AttText is switched on when the inventory
    /// is full.
    /// </summary>
    public bool CheckCanCraft()
    {
        bool ret = true;
        if (GameController.Instance.playerLVL >= recipe.LvlNeed)
        {
            CraftButtonText.text = "Craft";
            if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
            {
                ret = true;
            }
            else
            {
                ret = false;
                AttText.enabled = true;
                if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.result))
                {
                    ret = true;
                }
            }
            if (ret == true)
            {
                for (int i = recipe.ingredients.Length; i < recipe.needItems.Length+recipe.ingredients.Length; i++)
                {
                    ret = false;
                    if (ingredients[i].isEnough)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            if (ret == true)
            {
                for (int i = 0; i < recipe.ingredients.Length; i++)
                {
                    if (!ingredients[i].isEnough)
                    {
                        ret = false;
                        break;
                    }
                }
            }

            // Applies even if everything else passed, and replaces the button text.
            if (recipe.recList == RecipeList.Cook && GameController.Instance.canCook == false)
            {
                ret = false;
                CraftButtonText.text = "Need Campfire";
            }
        }
        else
        {
            ret = false;
            CraftButtonText.text = "Need lvl " + recipe.LvlNeed;
        }

        return ret;
    }

}
