using UnityEngine;

/// <summary>
/// Any trigger entry resets the CrossFireEffect, restoring the multiplier and hiding its effects.
/// </summary>
public class CrossFireExit : MonoBehaviour {
	public CrossFireEffect crossFire;
	
	private void OnTriggerEnter() {
		crossFire.Reset(); 
	}
}
