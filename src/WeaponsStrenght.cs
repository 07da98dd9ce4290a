/*
 * Tracks wear on the player's current weapon and breaks it. WeaponTrigger calls Breaking on each
 * melee hit to lower the current weapon's Durability. Every frame Update refreshes the durability
 * readout and, once a break is pending, counts down to BreakWeapon. BreakWeapon equips fists,
 * consumes the item and restores that weapon slot's Durability for the next copy.
 */
using UnityEngine;
public class WeaponsStrenght : MonoBehaviour {


    private static WeaponsStrenght _instance;

    /// <summary>
    /// Looked up in the scene on first use and cached.
    /// </summary>
    public static WeaponsStrenght Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType<WeaponsStrenght>();
            return _instance;
        }
    }

    public float strenght = 10;//moment
    public float strenghtMax = 10;
    public WeaponController WC;
    public ScreenItem screenItem;
    bool isBreaking =false;
    float breakTimer;
    /// <summary>
    /// Captured when durability hits zero, so switching weapons during the delay still breaks the
    /// item that wore out.
    /// </summary>
    ItemType brokenType;
    public void Start()
    {
        if (WC == null)
            WC = GetComponentInParent<WeaponController>();

    }

    /// <summary>
    /// Fists never wear. At zero durability, isBreaking stops further wear and starts a one-second delay
    /// before the break.
    /// </summary>
    public void Breaking(int damage)
    {
        if (!isBreaking && GameController.Instance.weaponController.currentWeaponType != ItemType.Fists)
        {
            GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability -= damage;
            if (GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability <= 0 )
            {
                isBreaking = true;
                breakTimer = 1f;
                brokenType = GameController.Instance.weaponController.currentWeaponType;
            }
        }
    }
    public void UpdateScreenImage()
    {
        if (GameController.Instance.weaponController.currentWeaponType != ItemType.Fists
            && GameController.Instance.weaponController.currentWeaponType != ItemType.Bow
            && GameController.Instance.weaponController.currentWeaponType != ItemType.FishingPole)
        {
            // Example: Durability 30 of 40 shows "75%" and a three-quarter bar. Fists, bow and
            // fishing pole instead show no text and a full bar.
            screenItem.PercentText.text = (100f* (GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability/GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax)).ToString() +"%";
            screenItem.FillArea.fillAmount = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].Durability / GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.currentWeaponId].DurabilityMax;
        }else
        {
            screenItem.PercentText.text = string.Empty;
            screenItem.FillArea.fillAmount = 1;
        }
      }

    void BreakWeapon(ItemType it)
    {
        // Resets durability on the slot of the broken type, so a newly equipped copy starts full.
        GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.GetNumber(it)].Durability = GameController.Instance.weaponController.weapons[GameController.Instance.weaponController.GetNumber(it)].DurabilityMax;
        // Fists are equipped before the item is consumed, and `isBreaking` is cleared last so wear
        // can start again.
        GameController.Instance.Equip(ItemType.Fists);
        GameController.Instance.ConsumeItem(it);
        isBreaking = false;
    }
    public void Update()
    {
        UpdateScreenImage();
        if (isBreaking)
        {
            // breakTimer counts down in seconds; the break happens on the first frame it drops below zero.
            breakTimer -= Time.deltaTime;
            if(breakTimer<0f)
            BreakWeapon(brokenType);
        }
    }
}
