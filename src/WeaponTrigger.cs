/*
 * Sits on the melee hit volume and applies one hit per swing. Touching an Animal or a Tree wears
 * the current weapon through WeaponsStrenght and deals damage. It then disables the controller's
 * melee trigger and marks the swing done, so further contacts in the same swing are ignored.
 */
using UnityEngine;
public class WeaponTrigger : MonoBehaviour {
	WeaponController weaponController;

	void Start()
	{
		weaponController = GameController.Instance.weaponController;
	}
	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Animal")
		{
            WeaponsStrenght.Instance.Breaking( 1);

			weaponController.meleeTrigger.enabled = false;
            BotController bot = other.GetComponent<BotController>();
            if (bot != null)
            {
                // Damage rolls between half and full of the current weapon's `damage`; for example
                // 12 gives 6 to 12.
                float dmg = Random.Range(weaponController.weapons[weaponController.currentWeaponId].damage / 2, weaponController.weapons[weaponController.currentWeaponId].damage);
                bot.GetHit(dmg);
            }
			weaponController.meleeTrigger.enabled = false;
			weaponController.weapons[weaponController.currentWeaponId].swingDone = true;
		}
		else if(other.tag=="Tree")
		{
			TreeController tree = other.GetComponentInParent<TreeController>();
            WeaponsStrenght.Instance.Breaking( 1);
            // Water trees take no damage but still wear the weapon.
            if (!tree.isWater) {
				float woodDamage = weaponController.weapons[weaponController.currentWeaponId].baseDamage * weaponController.weapons[weaponController.currentWeaponId].ResourcesCoafW;
				float stoneDamage = weaponController.weapons[weaponController.currentWeaponId].baseDamage * weaponController.weapons[weaponController.currentWeaponId].ResourcesCoafS;
				// Example: `baseDamage` 10, `ResourcesCoafW` 1.5 and `ResourcesCoafS` 0.5 against
				// `ArmorClassW` 1 and `ArmorClassS` 0 gives 15 damage.
				float damage = tree.ArmorClassW * woodDamage + tree.ArmorClassS * stoneDamage;
				tree.ChangeHealth(-damage);
			}
			weaponController.meleeTrigger.enabled = false;
			weaponController.weapons[weaponController.currentWeaponId].swingDone = true;
		}
	}
}
