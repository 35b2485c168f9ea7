/*
 * On collision, turns the effect on or off per isOn and readies the linked MovingGradually; with
 * isUp set, only upward-moving bodies count.
 */
using UnityEngine;

public class RoadGroupTrigger : MonoBehaviour {

	public Effect effect;
	public MovingGradually mg;
	public bool isOn;
	public bool isUp;
	
	void OnCollisionEnter(Collision other){

		if(isUp){
			if(other.rigidbody.velocity.y>0){
				ControllEffect();
			}
		}else{
		
			ControllEffect();
		}
		
	}
	
	private void ControllEffect(){
		if(isOn){
			effect.LightOn();
		}else{
			effect.LightOff();
		}

		mg.Ready();
	}
}
