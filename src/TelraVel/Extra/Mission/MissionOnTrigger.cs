using UnityEngine;

/// <summary>
/// Completes the matching active mission when a body enters, adding point and calling
/// MissionReward. isUp requires upward velocity; otherwise isDown requires downward velocity. With
/// both set, only isUp is checked, and with neither set, any entry counts.
/// </summary>
public class MissionOnTrigger : MonoBehaviour {
	public int missionNo;
	public bool isUp;
	public bool isDown;
	public int point = 30000;
	
	private void OnTriggerEnter(Collider other) {
		if (Singleton<MissionController>.Instance.MissionNo == missionNo) {
			if (isUp) {		// ensure the ball is going up
				if (other.rigidbody.velocity.y > 0) {
					MissionDone();
				}
			} else if (isDown) {		// ensure the ball is going down
				if (other.rigidbody.velocity.y < 0) {
					MissionDone();
				}
			} else {
				MissionDone();
			}
		}
	}
	
	private void MissionDone() {
		GameController.AddScore(point);
		Singleton<MissionController>.Instance.MissionReward();
	}
}
