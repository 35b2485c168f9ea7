/*
 * Teleport that sends balls to newTarget while the light group flickers and to defaultTarget
 * otherwise.
 */
using UnityEngine;

public class TeleportDynamicByLight : Teleport {
	 
	public Transform defaultTarget;
	public Transform newTarget;
	public LightGroup lightGroup;
	private bool isDefault;
	
	void Start () {
		SetDefaultTarget(true);
	}
	
	protected override void Update () {
		base.Update();
		if(lightGroup.IsFlicker){
			SetDefaultTarget(false);
		}else{
			SetDefaultTarget(true);
		}
		
		if(
			GameController.CurState==GameState.Lost || Singleton<ReadyGo>.Instance.IsReady
			){
			SetDefaultTarget(true);
		}
		
	}
	
	/// <summary>
	/// Assigns only on a change; the Start call sets defaultTarget because isDefault starts false.
	/// </summary>
	private void SetDefaultTarget(bool state){
		if(state){
			if(!isDefault){
				target=defaultTarget;
				isDefault=true;
			}
		}else{
			if(isDefault){
				target=newTarget;
				isDefault=false;
			}
		}
	}
}
