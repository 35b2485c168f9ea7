/*
 * All-ball test helper whose reset closes the linked door.
 */
using UnityEngine;

public class TestDoorAllBall : TestFuncAllBall {

	public DoorController door;
	
	protected override void Test(){
		base.Test();
	}
	
	protected override void Reset(){
		door.Close();
	}
}
