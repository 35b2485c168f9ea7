using UnityEngine;

/// <summary>
/// Turns its arrow's flicker on when a matching mission is broadcast and off when it is completed.
/// MissionReward broadcasts before clearing the mission number, so the match still holds then.
/// </summary>
public class MissionGuide : MonoBehaviour {
	public int missionNo;
	
	private LightColor arrow;
	
	private string onMissionChange = "onMissionChange";
	
	void Start () {
		arrow = GetComponent<LightColor>();
		
		Messenger.AddListener<bool>(onMissionChange, OnMissionChange);
	}
	
	private void OnMissionChange(bool state) {
		if (missionNo == Singleton<MissionController>.Instance.MissionNo) {
			if (state) {
				arrow.FlickerOn();
			} else {
				arrow.FlickerOff();
			}
		}
	}
}
