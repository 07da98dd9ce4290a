/*
 * The player entering may activate the meteor; after that, a saved PlayerPrefs flag blocks all
 * later triggers.
 */
using UnityEngine;

public class MeteorTrigger : MonoBehaviour {
	
	public GameObject meteor;
	
	private void OnTriggerEnter(Collider other){
		if (other.CompareTag("Player") && PlayerPrefs.GetInt("Meteor", 0) == 0 && Random.Range(0, 100) > 70){ // 30% шанс упасть метеору
            meteor.SetActive(true);
            PlayerPrefs.SetInt("Meteor", 1);
		}
	}
}
