/*
 * On any trigger entry, stops flickering on the LightColor attached to this same object.
 */
using UnityEngine;

public class LightOff : MonoBehaviour {
	
	private LightColor lightColor;

	// Use this for initialization
	void Start () {
		lightColor = GetComponent<LightColor>();
	}

	void OnTriggerEnter() {
		lightColor.FlickerOff();
	}
}
