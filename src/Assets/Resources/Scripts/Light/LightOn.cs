/*
 * Lights a dim LightColor on trigger entry, scoring 500 points and playing this object's sound
 * when sound is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LightOn : MonoBehaviour {
	
	public LightColor lightColor;
	private int point = 500;

	void OnTriggerEnter() {
		if( !lightColor.IsBright ) {
			if( SceneData.GetSound() ) {
				audio.Play();
			}
			lightColor.LightOn();
			GameController.AddScore( point );
		}
	}
}
