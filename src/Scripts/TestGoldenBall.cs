/*
 * Debug button that flags the linked TestFunc and TestLight, when assigned, to act on their next
 * Update.
 */
using UnityEngine;

public class TestGoldenBall : MonoBehaviour {

	public TestFunc test;
	public TestLight tst;

	void OnGUI () {
		if(GUILayout.Button("golden test")){
			if(test){
				test.isTest=true;
			}
			if(tst){
				tst.isFlicker=true;
			}
		}
	}
}
