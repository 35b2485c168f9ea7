/*
 * Debug helper that logs ball collision enter, stay and exit events with counters shared by all
 * instances; the counters reset when the game is lost.
 */
using UnityEngine;

public class TestCollisionStage : MonoBehaviour {
	
	
	private string ballTag="Ball";
	private static int enterCount=0;
	private static int stayCount=0;
	private static int exitCount=0;
	private static int updateCount=0;

	
	void OnCollisionEnter(Collision other){
		if(other.collider.tag==ballTag){
			// Post-increment, so the first logged count is 0.
			Debug.Log(other.gameObject.name+"on collision enter count: "+enterCount++);
		}
	}
	
	void OnCollisionStay(Collision other){
		if(other.collider.tag==ballTag){
			Debug.Log(other.gameObject.name+"on collision stay count: "+stayCount++);
		}
	}
	
	void OnCollisionExit(Collision other){
		if(other.collider.tag==ballTag){
			Debug.Log(other.gameObject.name+" on collision exit count: "+ exitCount++);
		}
	}

	private void Update(){

		if(GameController.CurState==GameState.Lost){
			// Skips the reset while no enter has been counted.
			if(enterCount!=0){
				enterCount=0;
				stayCount=0;
				exitCount=0;
				updateCount=0;
			}
		}
	}
}
