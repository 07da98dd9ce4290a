/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LANRIDORMenu : MonoBehaviour
{ 
}
