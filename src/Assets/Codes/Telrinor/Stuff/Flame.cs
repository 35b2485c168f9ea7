/*
 * After a trigger entry, shows the flame object for one second, spinning it around its up axis at
 * 360 degrees per second. Reset hides it early on a loss or during the ready phase.
 */
using UnityEngine;

public class Flame : MonoBehaviour
{
	public Transform flameTransform;
	
	private GameObject flame;
	private bool isActive;
	
	private float speed = 360;
	
	private float delayTime=1f;
	
	void Start(){
		flame=flameTransform.gameObject;
	}
	
	void OnTriggerEnter ()
	{
		isActive=true;
		flame.SetActiveRecursively(true);
		// A second entry within that second starts another delay, and whichever delay finishes
		// first hides the flame.
		StartCoroutine(DelayAction.Do(delayTime,()=>{
			Reset();
		}));
	}

	void Update ()
	{
		if(isActive){
				flameTransform.Rotate(Vector3.up,speed*Time.deltaTime);
		}
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
	}
	
	private void Reset(){
		if(isActive){
			isActive=false;
    		flame.SetActiveRecursively(false);
		}
	}
}
