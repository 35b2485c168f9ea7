using UnityEngine;

/// <summary>
/// Any trigger entry resets the wall and the CrossFireBufferOpen, which closes its door again.
/// </summary>
public class CrossFireBufferClose : MonoBehaviour {
	public MovingGradually wall;
	public CrossFireBufferOpen crossFire;
	
	private void OnTriggerEnter() {
		wall.Reset();
		crossFire.Reset();
	}
}
