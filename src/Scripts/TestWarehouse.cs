/*
 * Debug helper that sets the door's collision count to 3 once per flag.
 */
using UnityEngine;

public class TestWarehouse : MonoBehaviour {

	public DoorTriggerByCollisionNum door;
	public bool test;
	
	void Update () {
		if(test){
			door.Num=3;
			test=false;
		}
	}
}
