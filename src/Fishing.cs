/*
 * A rod-tip trigger that is switched off at Start and after its first contact. Touching water
 * starts the weapon's fish timer. Touching anything other than water or the Player layer hides the
 * loot button.
 */
using UnityEngine;

public class Fishing : MonoBehaviour {

	public Weapon fishingRodWeapon;

	public Collider tipCollider;

	public string waterLayerName = "Water";

	void Start () {

		if (tipCollider == null) {
			tipCollider = GetComponent<Collider> ();
		}

		tipCollider.enabled = false;
	}

	void OnTriggerEnter (Collider other)
	{
		Debug.Log("Fishing tip triggers with " + other.name);
		if (other.gameObject.layer == LayerMask.NameToLayer (waterLayerName)) {
			tipCollider.enabled = false;

			fishingRodWeapon.fishTimer = fishingRodWeapon.fishTime;
		}
		else if (other.gameObject.layer != LayerMask.NameToLayer ("Player")) {
			tipCollider.enabled = false;

			// Очищаем кнопку лута
			GameController.Instance.btnLoot.SetActive (false);
		}
	}
}
