using UnityEngine;

/// <summary>
/// While its mission is active, the guide flickers until the door opens and stops once it is open.
/// A Lost or ready state, or a body entering during the mission, switches it off. A missing Effect
/// component is logged as an error in Start.
/// </summary>
public class SpecialMissionGuide : MonoBehaviour {
	public int mission;
	public DoorController door;
	
	private Effect guide;
	
	void Start() {
		guide = GetComponent<Effect>();
		if (! guide) {
			Debug.LogError("effect needs to be initialized in SpecialMissionGuide.");
		}
	}
	
	void Update() {
		if (Singleton<MissionController>.Instance.MissionNo == mission) {
			if (! door.IsOpened) {
				guide.FlickerOn();
			} else {
				guide.FlickerOff();
			}
		}
		if(GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady) {
			guide.FlickerOff();
		}
	}
	
	void OnTriggerEnter() {
		if (Singleton<MissionController>.Instance.MissionNo == mission) {
			guide.FlickerOff();
		}
	}
}
