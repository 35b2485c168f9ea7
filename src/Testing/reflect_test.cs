/*
 * Logs Vector3.Reflect of (-1,-1,0) against the normal (0,2,0), which is not unit length. The
 * result is therefore (-1,7,0) rather than a mirror image, and the normalized input gives
 * magnitude about 5.
 */
using UnityEngine;

public class reflect_test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Vector3 normal = Vector3.up * 2;
		Vector3 oldDir = new Vector3(-1, -1, 0);
		Vector3 newDir = Vector3.Reflect(oldDir, normal);
		
		Vector3 nowVector 	= Vector3.Normalize(oldDir);
		Vector3 newVector 	= Vector3.Reflect(nowVector, normal);
		
		Debug.Log ("directionOut: " + newDir + ", rayOut: " + newVector + ",rayOut magnitude: " + newVector.magnitude);

	}
	

}
