/*
 * Any collider entering this trigger resets the linked dynamic teleport to its default target.
 */
using UnityEngine;

public class TeleportDynamicReset : MonoBehaviour {
	
	public TeleportDynamic td;

	void OnTriggerEnter () {
		td.Reset ();
	}
}
