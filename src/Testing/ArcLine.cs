/*
 * Each frame draws red debug lines joining consecutive entries of the vertex array that Start read
 * from the mesh.
 */
using UnityEngine;

public class ArcLine : MonoBehaviour {
		
	// mesh
	private Mesh mesh;
	
	private Vector3[] vertices;
	
	private void Start () {
		
		mesh = GetComponent<MeshFilter>().mesh;
		vertices = mesh.vertices;
		

		
	}

	private void Update () {
		for (int i=0; i<mesh.vertexCount-1; i++) {
			Debug.DrawLine(vertices[i], vertices[i+1], Color.red, 2f);
		}
	}
}
