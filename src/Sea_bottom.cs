/*
 * Hands its own GameObject to the scene's `UnderwaterCamera` during Awake.
 */
using UnityEngine;

public class Sea_bottom : MonoBehaviour {

	void Awake () {
        GameObject.FindObjectOfType<UnderwaterCamera>().underwaterobject = gameObject;
	}
	
}
