/*
 * Teleport whose target becomes newTarget while the road group is ready, and defaultTarget
 * otherwise or after a loss or new ready state.
 */
using UnityEngine;

public class TeleportDynamic : Teleport {
	
	public Transform defaultTarget;
	public Transform newTarget;
	public RoadGroup roadGroup;
	private bool isDefault;

	public bool IsDefault{
		get{
			return isDefault;
		}
	}
	void Start () {
		SetDefaultTarget(true);
	}
	
	protected override void Update () {
		base.Update();
		if(roadGroup.IsReady){
			SetDefaultTarget(false);
		}else{
			SetDefaultTarget(true);
		}

		if( GameController.CurState==GameState.Lost ||  Singleton<ReadyGo>.Instance.IsReady){
			Reset();
		}

	}
	
	public void Reset(){
		roadGroup.Reset();
		SetDefaultTarget(true);
	}
	
	/// <summary>
	/// Assigns target only on a change; isDefault starts false, so the Start call sets
	/// defaultTarget.
	/// </summary>
	private void SetDefaultTarget(bool state){
		if(state){
			if(!isDefault){
				isDefault=true;
				target=defaultTarget;
			}
		}else{
			if(isDefault){
				target=newTarget;
				isDefault=false;
			}
		}
	}
}
