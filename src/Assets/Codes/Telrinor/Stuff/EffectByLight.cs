/*
 * Calls LightOn on the effect every frame while the light group flickers.
 */
using UnityEngine;

public class EffectByLight : MonoBehaviour
{
	public Effect effect;
	public LightGroup lg;
	
	void Update ()
	{
	  if(lg.IsFlicker){
		  effect.LightOn();
	  }	
	}
}
