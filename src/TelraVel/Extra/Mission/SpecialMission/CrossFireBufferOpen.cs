using UnityEngine;

/// <summary>
/// Opens the door on the first entry and disables its own collider so it fires once. Reset, also
/// run on a Lost or ready state, acts only if it fired: it re-enables the collider and closes the
/// door.
/// </summary>
public class CrossFireBufferOpen : MonoBehaviour {
	public DoorController door;
	private Collider mCollider;
	
	void Start () {
		mCollider = collider;	
	}
	
	private void OnTriggerEnter() {
		door.Open();
		mCollider.enabled = false;
	}
	
	void Update() {
		if (GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
	}
	
	public void Reset() {
		if (! mCollider.enabled) {
			mCollider.enabled = true;
			door.Close();
		}
	}
}
