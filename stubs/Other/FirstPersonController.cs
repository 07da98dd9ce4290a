// Stand-in of Unity's standard-assets first-person controller: nothing of it is called, so it is empty.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
	public class FirstPersonController : MonoBehaviour
	{
	}
}
