/*
 * Toggles a LightColor on each trigger entry, always playing the bumper sound and awarding 500
 * points.
 */
using UnityEngine;

public class LightSwitch : MonoBehaviour {
	
	public LightColor lightColor;
	private int point = 500;

	void OnTriggerEnter() {
		if( lightColor.IsBright ) {
			lightColor.LightOff();
		}
		else{
			lightColor.LightOn();
		}
		Singleton<SoundManager>.Instance.Play( Sound.BUMPER_LIGHT );
		GameController.AddScore( point );
	}
}
