/*
 * Each frame sets isUnder when this object is below waterLevel, and shows underwaterobject, if
 * assigned, only then.
 */
using UnityEngine;

public class UnderwaterCamera : MonoBehaviour
{
	public float waterLevel;
	public GameObject underwaterobject;
	public bool isUnder;

	void Update()
	{
		isUnder = transform.position.y < waterLevel;
		if (underwaterobject != null)
		{
			underwaterobject.SetActive(isUnder);
		}
	}
}
