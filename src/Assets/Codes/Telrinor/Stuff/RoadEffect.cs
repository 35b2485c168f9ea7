/*
 * Switches lighting by the road group's state. While the group is ready, the window effects go off
 * and the bank chase runs; otherwise the windows are lit and the chase stops. isDefault makes each
 * switch happen only once.
 */
using UnityEngine;

public class RoadEffect : MonoBehaviour
{
	public RoadGroup roadGroup;
	
	public Effect[] windowEffect;
	public EffectInOrder bankEffect;
	
	private bool isDefault;
	
	void Start ()
	{
		SetDefaultEffect();
	}
	
	void Update(){
		if(roadGroup.IsReady){
			SetNewEffect();
		}else{
			SetDefaultEffect();
		}
	}
	
	private void SetDefaultEffect(){
		if(!isDefault){
			bankEffect.FlickerOff();
			foreach(Effect e in windowEffect){
				e.LightOn();
			}
			isDefault=true;
		}
	}
	
	private void SetNewEffect(){
		if(isDefault){
			foreach(Effect e in windowEffect){
				e.LightOff();
			}
			bankEffect.FlickerOn();
			isDefault=false;
		}
	}
}
