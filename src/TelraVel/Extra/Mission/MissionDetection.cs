using UnityEngine;

/// <summary>
/// When missionNo matches the active mission, MissionDetect adds 100000 points and reports the
/// completion to MissionController.
/// </summary>
public class MissionDetection : MonoBehaviour {
	private static int point = 100000;		// 检测是否达到挑战目标
	public int missionNo;
	
	public void MissionDetect() {
		if (Singleton<MissionController>.Instance.MissionNo == missionNo) {
			GameController.AddScore(point);
			Singleton<MissionController>.Instance.MissionReward();
		}
	}
}
