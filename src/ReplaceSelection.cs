/*
 * Component with no fields or methods.
 */
using UnityEngine;

public class ReplaceSelection : MonoBehaviour
{
}
