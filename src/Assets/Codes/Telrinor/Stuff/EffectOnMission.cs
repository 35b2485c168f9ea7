/*
 * Subscribes to the onMissionChange message at start. When the message carries true on a phone
 * that is not small, it flashes the light for 0.15 s.
 */
using UnityEngine;

public class EffectOnMission : Effect
{
	private float delayTime=0.15f;
	private string onMissionChange="onMissionChange";
	void Start ()
	{
		Messenger.AddListener<bool>(onMissionChange,OnMissionChange);
	}
	
	private void OnMissionChange(bool state){
		if (!Performance.IsSmallPhone ()&&state) {
				this.LightOn ();
				StartCoroutine (DelayAction.Do (delayTime, () => {
						this.LightOff ();
				}));
		}
	}
}
