/*
 * Holds a character's weapons and routes input to the current one. SetFire sets a flag that makes
 * Update call the current weapon's Fire every frame; clearing it releases a drawn bow or rod.
 * ChangeWeaponTo(ItemType) finds the slot by item type, loads spare magazine counts from the
 * backpack or from bullets-as-money mode, records the choice in player data, then swaps the active
 * weapon and resizes the shared melee trigger. For the player it also closes open inventory or box
 * panels after a switch and reports loot entering or leaving its trigger to GameController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;


public class WeaponController : MonoBehaviour
{
    public GameController gameController;
    public GameObject inventoryPanel;
	public GameObject playingPanel;
    public GameObject BoxPanel;

    /// <summary>
    /// Raised by Weapon.Update while a melee swing is running.
    /// </summary>
    public bool isAttacking = false;
    public bool isBot = false;
    /// <summary>
    /// Slot order matters: Start marks slot 4 as the flare weapon, and slot 0's sound is muted when
    /// a tree is touched.
    /// </summary>
    public Weapon[] weapons;
    public int defaultWeaponId;
    public Transform arm;
    public Transform armRotator;
    public int currentWeaponId;
    public ItemType currentWeaponType;
    public bool isFire = false;

    public GameObject fireFlare;
	public Collider meleeTrigger;

	/// <summary>
	/// Runs before the weapons' Start, so each already knows its controller and starts with its
	/// model hidden.
	/// </summary>
	void Awake()
    {
        if (!isBot)
        {
			foreach (Weapon item in weapons)
			{
				item.wp = this;
				if (item.weaponObject != null)
				{
					item.weaponObject.SetActive(false);
				}
			}
		}
    }

    void Start()
    {
        if (!isBot)
        {
            // Found by name, so a player needs an object named "GlobalFire" in the scene; it stays
            // hidden until a flare shot shows it.
            fireFlare = GameObject.Find("GlobalFire");
            fireFlare.SetActive(false);
            // Requires at least five weapons.
            weapons[4].isFlare = true;

        }
    }

    void Update()
    {
        if (isFire)
        {
            Fire();
        }
    }

    public void SetFire(bool on)
    {
        isFire = on;
        if (!on)
        {
            // Letting go of fire is what shoots a drawn bow or reels in a cast rod.
            weapons[currentWeaponId].ReleaseBow();
        }
    }

    public void Fire()
    {
        //shoot
        weapons[currentWeaponId].Fire();
    }

    /// <summary>
    /// After LookAt, rebuilding the rotation from only the x and y Euler angles removes any roll.
    /// </summary>
    public void ArtTo(Vector3 target)
    {
        arm.LookAt(target);
        float x = arm.rotation.eulerAngles.x;
        float y = arm.rotation.eulerAngles.y;
        arm.rotation = Quaternion.Euler(new Vector3(x, y, 0f));
    }

	public void SwitchMeleeTrigger(bool on)
	{
		meleeTrigger.enabled = on;
	}

    public void ChangeWeaponTo(ItemType type)
    {
        int i = 0;
        // When no slot matches, the loop ends with i equal to the count, so the check below
        // ignores unknown types.
        for (i = 0; i < weapons.Count(); i++)
        {
            if (weapons[i].itemType == type)
            {
                break;
            }
        }
        if (i < weapons.Count())
        {
            ItemStats it = ItemsSetup.Instance.itemsDictionary[type];
            if (weapons[i].weaponType == WeaponType.Gun || weapons[i].weaponType == WeaponType.Bow)
            {
                //all ViewStats Enable
                SetBullet(it.bullettype, i);
                // The magazine readout is shown only for guns and bows.
                GameController.Instance.playerData.WeaponStats.enabled = true;
            }
            else
            {
                //disable Magazine
                GameController.Instance.playerData.WeaponStats.enabled = false;
            }
            //update values
            Settype(type);
            SetNumber(i);
            // Calls the int overload, which does the actual swap.
            ChangeWeaponTo(i);
            currentWeaponType = type;            
        }
    }
    public void UpdateBullet()
    {
        for (int i = 0; i < weapons.Count(); i++)
        {
            if (weapons[i].weaponType == WeaponType.Gun || weapons[i].weaponType == WeaponType.Bow)
            {
                ItemStats it = ItemsSetup.Instance.itemsDictionary[weapons[i].itemType];
                SetBullet(it.bullettype, i);
            }
        }
    }
    /// <summary>
    /// Returns the weapon count when the type is absent, so indexing `weapons` with that result
    /// throws.
    /// </summary>
    public int GetNumber(ItemType type)
    {
        int i;
        for (i = 0; i < weapons.Count(); i++)
        {
            if (weapons[i].itemType == type)
            {
                break;
            }
        }
        return i;
    }
    /// <summary>
    /// Normally spare magazines equal the backpack count of the bullet item, or 0 if it has none.
    /// In bullets-as-money mode, GameController sets them instead.
    /// </summary>
    public void SetBullet(ItemType type, int i)
    {
        // if bullets-money is off
        if (!gameController.bulletsAsMoney)
        {
            if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
                weapons[i].bulletsMag = InventoryBackpack.Instance.itemsDictionary[type].count;
            else
                weapons[i].bulletsMag = 0;
        }
        //if bullets-money is on
        else if (GameController.Instance.bulletsAsMoney)
        {
            GameController.Instance.UpdateBulletsAsMoney(weapons[i]);
        }

        // An empty loaded magazine is refilled at once from a spare, without the reload animation.
        if (weapons[i].bulletsInMag == 0)
        {
            weapons[i].WeaponRechargeNow();
        }        
    }
    public void SetNumber(int i)
    {
        GameController.Instance.playerData.numberofweapon = i;
    }
    public void Settype(ItemType type)
    {
        GameController.Instance.playerData.typeofitem = type;
    }

    /// <summary>
    /// Deactivates the old weapon before activating the new one, so re-selecting the current slot
    /// leaves it active.
    /// </summary>
    public void ChangeWeaponTo(int id)
    {
        weapons[currentWeaponId].SetActive(false);
        weapons[id].SetActive(true);
        if (weapons[id].weaponType == WeaponType.Melee)
        {
            BoxCollider bc = meleeTrigger as BoxCollider;
            // Stretches the trigger's depth to the weapon's reach and offsets its centre. Example:
            // `attackDistance` 3 gives depth 3 centred at z = 1, spanning -0.5 to 2.5 locally.
            Vector3 size = new Vector3(bc.size.x, bc.size.y, weapons[id].attackDistance);
            bc.size = size;
            size.Set(0, 0, (weapons[id].attackDistance - 1) / 2);
            bc.center = size;
        }


        currentWeaponId = id;
        // Bots have no UI panels.
        if(!isBot)
            CloseInventory();
    }

	/// <summary>
	/// Each panel is checked on its own, and closing either one unpauses the game.
	/// </summary>
	public void CloseInventory()
	{
		if (inventoryPanel.activeSelf)
		{
			playingPanel.SetActive(true);
			inventoryPanel.SetActive(false);
			gameController.SetPause(false);
		}
        if (BoxPanel.activeSelf)
        {
            playingPanel.SetActive(true);
            BoxPanel.SetActive(false);
            gameController.SetPause(false);
        }
	}
	/// <summary>
	/// Hides every weapon but leaves `currentWeaponId` unchanged.
	/// </summary>
	public void ChangeWeaponToZERO()
	{
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].SetActive(false);
		}
	}
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Animal")
        {
            BotController bc = other.GetComponent<BotController>();
        }
        else if (other.tag == "Loot")
        {
			// `true` on enter and `false` on exit lets GameController track loot in reach.
			gameController.ProcessLoot(other, true);
        }
		// Mutes slot 0's sound for 0.8 s after touching a tree.
		if (other.tag == "Tree")
		{
			weapons[0].GetComponent<AudioSource>().volume = 0;
			StartCoroutine(returnFistSound());
		}
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Loot")
        {
			gameController.ProcessLoot(other,false);
        }
    }

    private IEnumerator returnFistSound()
    {
        yield return new WaitForSeconds(0.8f);
        weapons[0].GetComponent<AudioSource>().volume = 1;
    }
}
