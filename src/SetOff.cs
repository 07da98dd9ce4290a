/*
 * Sets GameController's canCook to true when a collider tagged Player enters while setObject is
 * active, and to false whenever it leaves.
 */
using UnityEngine;

public class SetOff : MonoBehaviour
{
	public GameObject setObject;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && setObject.activeSelf)
		{
			GameController.Instance.canCook = true;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			GameController.Instance.canCook = false;
		}
	}
}
