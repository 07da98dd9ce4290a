using UnityEngine;

public class SetOff : MonoBehaviour
{
	public GameObject setObject;
}
