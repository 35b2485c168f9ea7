using UnityEngine;

public class StartOnEnable : MonoBehaviour {

	// Use this for initialization
	private void Start () {
		Debug.Log ("option started.");
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	/// <summary>
	/// OnEnable runs before Start and again on every re-enable; Start runs once.
	/// </summary>
	private void OnEnable(){
		Debug.Log( "option enabel");
	
	}
}
