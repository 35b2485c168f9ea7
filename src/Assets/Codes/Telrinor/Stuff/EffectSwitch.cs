/*
 * Each trigger entry toggles the linked effect's light, except on low-end phones.
 */
using UnityEngine;

public class EffectSwitch : MonoBehaviour
{
	public Effect effect;
	
	void OnTriggerEnter(){
		if (!Performance.IsLowPhone ()) {
				if (effect.IsBright) {
						effect.LightOff ();
				} else {
						effect.LightOn ();
				}
		}
	}
}
