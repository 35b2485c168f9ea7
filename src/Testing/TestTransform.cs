/*
 * At Start, spawns a copy of someObject two local units along this object's forward axis, keeping
 * someObject's rotation.
 */
using UnityEngine;

public class TestTransform : MonoBehaviour {

	public GameObject someObject;
	private Vector3 thePosition;
	// Use this for initialization
	void Start () {
		thePosition = transform.TransformPoint(Vector3.forward*2);
		Instantiate(someObject, thePosition, someObject.transform.rotation);

	}

	

}
