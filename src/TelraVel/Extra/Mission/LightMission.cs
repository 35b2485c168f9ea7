using UnityEngine;

/// <summary>
/// Pays 50000 points once when its light group starts flickering during the matching mission.
/// isFlicker blocks repeat rewards until the flicker stops or the game enters the Lost state.
/// </summary>
public class LightMission : MonoBehaviour {
	public const string pointStr = "50000";
	private static int point = 50000;
	public int missionNo;
	public LightGroup lg;
	
	private bool isFlicker;
	
	void Update () {
		if (!isFlicker && lg.IsFlicker && Singleton<MissionController>.Instance.MissionNo == missionNo) {
			GameController.AddScore(point);
			Singleton<MissionController>.Instance.MissionReward();
			isFlicker = true;
		}
		if (GameController.CurState == GameState.Lost || !lg.IsFlicker) {
			isFlicker = false;
		}
	}
}
