/*
 * On Start, assigns a random entry of mats to target's SkinnedMeshRenderer.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour {

    public Material[] mats;
    public GameObject target;

	// Use this for initialization
	void Start ()
    {
        target.GetComponent<SkinnedMeshRenderer>().material = mats[Random.Range(0, mats.Length)];
	}
}
