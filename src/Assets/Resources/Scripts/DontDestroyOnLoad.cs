/*
 * Keeps its game object alive across scene loads from Start onward, then destroys that object when
 * the application quits.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
	public DontDestroyOnLoad() {
	}
	void Start () {
		DontDestroyOnLoad( gameObject );
	}

	//==============================================================================
	// Function:Application Quit
	//==============================================================================
	void OnApplicationQuit() {
		Destroy( gameObject );
	}

}
