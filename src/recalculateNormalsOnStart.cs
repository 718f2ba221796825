using UnityEngine;

public class recalculateNormalsOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Normals are rebuilt from the mesh geometry at start, replacing whatever normals the
		// asset came with.
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.RecalculateNormals();
	}
}
