/*
 * Tags itself TravelRock and keeps a per-rock rope flag in PlayerPrefs under "travel" plus the
 * object name; Start shows the Rope child when it is set.
 */
using UnityEngine;

public class TravelRock : MonoBehaviour {

	void Start () {
		gameObject.tag = "TravelRock";
		if (PlayerPrefs.GetInt("travel"+gameObject.name, 0) == 1)
            transform.Find("Rope").gameObject.SetActive(true);
	}
	
	public bool HaveRope(){
		if (PlayerPrefs.GetInt("travel"+gameObject.name, 0) == 1)
			return true;
		return false;
	}
	
	public void SetupRope(){
		PlayerPrefs.SetInt("travel"+gameObject.name, 1);
	}
}
