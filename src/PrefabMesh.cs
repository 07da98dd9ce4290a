/*
 * Holds a MeshFilter reference as plain data; it has no behaviour.
 */
using UnityEngine;

public class PrefabMesh : MonoBehaviour
{
    public MeshFilter mesh;
}
