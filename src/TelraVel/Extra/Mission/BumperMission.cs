using UnityEngine;

/// <summary>
/// Counts consecutive collisions with the object tagged for the active mission: slot i pairs
/// missionNo[i] with bumperTag[i]. Touching anything else resets that count. On the second hit in a
/// row, 30000 points are added, the mission is rewarded and the count starts over.
/// </summary>
public class BumperMission : MonoBehaviour {
	public const string pointStr = "30000";
	private const int point = 30000;
	public const string nicePointStr = "20000";
	public const int nicePoint = 20000;
	public const string niceReward = "NICE SKATE";
	public int missionNum = 2;
	private string[] bumperTag = {"Bumper", "Bank"};		// 各关卡不同挑战碰撞对象
	private int[] missionNo = {0, 1};
	private int[] num = new int[2];
	private int cur;
	
	private void OnCollisionEnter(Collision other) {
		for (int i = 0; i < missionNum; i++) {
			if (Singleton<MissionController>.Instance.MissionNo == missionNo[i]) {
				if (other.gameObject.tag == bumperTag[i]) {
					num[i]++;
				} else {
					num[i] = 0;
				}
				if (num[i] >= 2) {
					GameController.AddScore(point);
					Singleton<MissionController>.Instance.MissionReward();
					num[i] = 0;
				}
				if (SceneData.Current == 1 && num[1] >= 10) {
					GameController.AddScore(nicePoint);
					Singleton<UIDisplayBoard>.Instance.SetAlphaText(niceReward);
				}
			}
		}
	}
}
