using UnityEngine;

/// <summary>
/// On entry, an isClose and isUp trigger makes the door collider solid. A trigger with neither flag
/// makes it a pass-through trigger again.
/// </summary>
public class WarehouseClose : MonoBehaviour {
	public Collider doorCollider;
	public bool isClose;
	public bool isUp;
	
	private void OnTriggerEnter(Collider other) {
		if (isClose) {
			if (isUp) {
				doorCollider.isTrigger = false;
			}
		} else {
			if (! isUp) {
				doorCollider.isTrigger = true;
			}
		}
	}
}
