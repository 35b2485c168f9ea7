/*
 * Opens all listed doors once when the light group starts flickering. isFlicker blocks repeats
 * until a loss or the ready phase clears it.
 */
using UnityEngine;

public class DoorTriggerByLight : MonoBehaviour
{
	public LightGroup lg;
	private bool isFlicker;
	public DoorController[] door;
	
	void Update(){
		if(!isFlicker&&lg.IsFlicker){
			foreach(DoorController d in door){
		        d.Open();
			}
			isFlicker=true;
		}
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			if(isFlicker){
			    isFlicker=false;
			}	
		}
	}
}
