/*
 * Moves the player along a rope between two anchor points. Travel picks the direction, adjusts
 * warmth for the level crossed, saves the new travel level and starts TravelOnRope. That coroutine
 * snaps the player to the start with gravity off and advances progress, while Update interpolates
 * the position between the anchors. At the end it places the player at the target and clears
 * isClimb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TravelRope : MonoBehaviour {
	
	public bool upper;
	public int upperLevel;
	public GameObject upperPosition;
	public GameObject lowerPosition;
	
	private GameObject from;
	private GameObject target;
	private float progress;
	
	private float startedTime;

	void Start () {
		gameObject.tag = "TravelRope";
		progress = 0;
	}

	public void Travel(bool toDown){
		
		startedTime = Time.time;
		
		if (toDown){
			from = upperPosition;
			target = lowerPosition;
			// Going down from level 4 turns off warmth use and its bar; from lower levels, warmth
			// resistance grows by 20%, and climbing back divides it out again.
			if (upperLevel == 4){
                GameController.Instance.playerData.useWarm = false;
                GameController.Instance.playerData.barWarm.gameObject.SetActive(false);
			} else if (upperLevel < 4){
				GameController.Instance.playerData.WarmResistance *= 1.2f;
			}
            PlayerPrefs.SetInt("TravelLevel", GameController.Instance.playerData.travelLevel + 1);
            GameController.Instance.playerData.travelLevel++;
        } else {
			from = lowerPosition;
			target = upperPosition;
			if (upperLevel == 4){
				GameController.Instance.playerData.useWarm = true;
                GameController.Instance.playerData.barWarm.gameObject.SetActive(true);
                }else if (upperLevel < 4){
				GameController.Instance.playerData.WarmResistance *= 1f / 1.2f;
			}
            PlayerPrefs.SetInt("TravelLevel", GameController.Instance.playerData.travelLevel - 1);
            GameController.Instance.playerData.travelLevel--;
        }
		
		StartCoroutine(TravelOnRope());
	}
	
	private IEnumerator TravelOnRope(){
		GameObject.Find("FPSController").GetComponent<Rigidbody>().useGravity = false;
		GameObject.Find("FPSController").transform.position = from.transform.position;
		while (progress < 1){
			// The sine term ranges from 1 to 3, so each step adds 0.0025 to 0.0075 about every
			// 0.01 seconds, meaning a trip takes roughly 133 to 400 steps.
			progress += (Mathf.Sin(Time.time - startedTime) + 2)* 0.0025f;
			yield return new WaitForSeconds(0.01f);
		}
		
		GameObject.Find("FPSController").GetComponent<Rigidbody>().useGravity = true;
		GameObject.Find("FPSController").transform.position = target.transform.position;
		
		GameController.Instance.isClimb = false;
		// Resetting progress stops Update's interpolation and lets the rope be used again.
		progress = 0;
	}
	
	private void Update(){
		if (progress > 0 && progress < 1){
			Vector3 subpos = target.transform.position - from.transform.position;
			GameObject.Find("FPSController").transform.position = from.transform.position + subpos* progress;
		}
	}
	
}
