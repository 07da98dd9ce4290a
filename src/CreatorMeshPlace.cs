/*
 * Marks a floor slot whose meshes Creator.FindAllFloor compares against the preview mesh.
 */
using UnityEngine;

public class CreatorMeshPlace : MonoBehaviour
{
	public Mesh[] meshes;
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
}
