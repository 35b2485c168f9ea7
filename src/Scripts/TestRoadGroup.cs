/*
 * Debug helper that readies all listed road pieces once when isTest is set.
 */
using UnityEngine;

public class TestRoadGroup : MonoBehaviour {

	public bool isTest;
	public MovingGradually[] mgs;
	
	void Update () {
		if(isTest){
			isTest=false;
			foreach(MovingGradually mg in mgs){
				mg.Ready();
			}
		}
	}
}
