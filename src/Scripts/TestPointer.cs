/*
 * While isTest is set, lights the whole group, then runs the base test, which moves the ball and
 * clears isTest.
 */
using UnityEngine;

public class TestPointer : TestFunc {

	public LightGroup lg;
	
	private void Update(){
		if(isTest){
			foreach(LightColor lc in lg.lightColor){
				lc.LightOn();
			}
			base.Test();
		}
	}

}
