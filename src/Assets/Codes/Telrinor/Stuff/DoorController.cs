/*
 * Moves a hinged door by retargeting its joint spring. Awake sets the spring strength and sets
 * limits from the rest angle (never assigned, so 0) to pressedPosition. Open and Close swap the
 * spring target between those two angles, and isOpened makes each call act only on a real change.
 * Update closes the door while the game is lost or the ready phase runs.
 */
using UnityEngine;

public class DoorController: MonoBehaviour
{
	private float restPosition;
	public float pressedPosition=45;
	public float strength=50;
	
	private JointSpring tempSpring = new JointSpring();
	private JointLimits tempLimits;	

	private HingeJoint doorHingeJoint;
	
	private bool isOpened;
	public bool IsOpened{
		set{
			isOpened=value;
		}
		get{
			return isOpened;
		}
	}
	void Awake(){

		doorHingeJoint=hingeJoint;
		doorHingeJoint.useSpring=true;
		// JointSpring is a struct, so it is edited in tempSpring and then assigned back to the
		// joint.
		tempSpring=doorHingeJoint.spring;
		tempSpring.spring=strength;
		doorHingeJoint.spring=tempSpring;
		
		doorHingeJoint.useLimits=true;
		tempLimits.min=restPosition;
		tempLimits.max=pressedPosition;
		doorHingeJoint.limits=tempLimits;
	}
	
	public void Open(){
		if(!isOpened){
			tempSpring.targetPosition=pressedPosition;
			doorHingeJoint.spring=tempSpring;
			isOpened=true;
		}
	}
	
	public void Close(){
		if(isOpened){
			tempSpring.targetPosition=restPosition;
			doorHingeJoint.spring=tempSpring;
			isOpened=false;
		}
	}
	
	public void RestoreState(){
		Open ();
	}
	
	void Update(){
		
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			Close ();
		}
	}
	
}
