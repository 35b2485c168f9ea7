/*
 * On a collision, except on low-end phones, turns its own light on or off, or flashes it for 0.15
 * s; isOn, then isOff, decides which. With isUp set, only upward-moving bodies count.
 */
using UnityEngine;

public class EffectOnCollision : Effect
{
	private float delayTime=0.15f;
	
	public bool isOn;
	
	public bool isOff;
	
	public bool isUp;
	void OnCollisionEnter (Collision other)
	{
		if (!Performance.IsLowPhone ()) {
						if (!isUp) {
								ControllEffect ();
						} else {
								if (other.rigidbody.velocity.y > 0) {
										ControllEffect ();
								}
						}
				}
	}
	
	private void ControllEffect(){
		if (isOn) {
						this.LightOn ();
				} else if (isOff) {
						this.LightOff ();
				} else {
						this.LightOn ();
						StartCoroutine (DelayAction.Do (delayTime, () => {
								this.LightOff ();
						}));
				}
	}
}
