/*
 * After launch, checks every frame until all road pieces report IsReached, then flags ready and
 * shows a message once.
 */
using UnityEngine;

public class RoadGroup : MonoBehaviour {
	
	public MovingGradually[] road;
	private const string msg="MYSTERY FOREST OPEN";

	private bool isReady;
	
	public bool IsReady{
		get{
			return isReady;
		}
	}
	
	void Update () {
		if(!isReady && Singleton<ReadyGo>.Instance.IsShooted){
			isReady=true;
			foreach(MovingGradually mg in road){
				// One unreached piece keeps isReady false, so the check repeats next frame; an
				// empty array counts as ready.
				isReady&=mg.IsReached;
			}
			if(isReady){
				Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
			}
		}

		
		if( GameController.CurState==GameState.Lost ||  Singleton<ReadyGo>.Instance.IsReady){
			Reset();
		}

	}
	
	public void Reset(){
		if(isReady)
			isReady=false;
	}
}
