/*
 * Test helper whose reset, run each frame while isReset is set, closes the linked door.
 */
using UnityEngine;

public class TestDoor : TestFunc {

	public DoorController door;

	protected override void Test(){
		base.Test();
	}
	
	protected override void Reset(){
		door.Close();
	}
}
