/*
 * Hands out missions and counts completions. Entering the trigger picks a mission when none is
 * active: testNo in test mode, otherwise a random number. It then broadcasts onMissionChange true.
 * MissionReward broadcasts false, clears the mission and counts the completion. Every second
 * completion grants an extra clone ball. A Lost or ready state clears both the mission and the
 * count.
 */
using UnityEngine;

public class MissionController : Singleton<MissionController> {
	private const string newMission = "NEW MISSION";
	private const string missionReward = "MISSION REAWARD";
	private const string extraBall = "EXTRA BALL";
	
	private const string onMissionChange = "onMissionChange";
	
	public int missionNum = 10;
	/// <summary>
	/// -1 means no active mission. Mission handlers compare their own number with this value.
	/// </summary>
	private int missionNo = -1;
	private int missionCount;
	
	public bool test;
	public int testNo;
	
	public int MissionNo {
		get {
			return missionNo;
		}
	}
	
	private void Start() {
		Reset();
	}
	
	public void Reset() {
		if (missionNo >= 0) {
			missionNo = -1;
			missionCount = 0;
		}
	}
	
	private void OnTriggerEnter() {
		GetMission();
	}
	
	private void GetMission() {
		if (missionNo < 0) {
			if (test) {
				missionNo = testNo;
			} else {
				// The integer Random.Range excludes its upper bound, so with missionNum 10 the
				// result is 0 to 9.
				missionNo = Random.Range(0, missionNum);
			}
			
			Singleton<SoundManager>.Instance.Play(Sound.NEW_MISSION);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(newMission);
			
			// message send
			Messenger.Broadcast<bool>(onMissionChange, true);
		}
	}
	
//	mission complete
	public void MissionReward() {
		Singleton<SoundManager>.Instance.Play(Sound.MISSION_REWARD);
		
		// message send
		Messenger.Broadcast<bool>(onMissionChange, false);
		
		missionCount++;
		missionNo = -1;
		Singleton<UIDisplayBoard>.Instance.SetAlphaText(missionReward);
	}
	
	private void Update() {
		if (missionCount >= 2) {
			missionCount = 0;
			Singleton<BallController>.Instance.GenerateClone(true);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(extraBall);
			Debuger.Log("NEW BALL GOT!");
		}
		if(GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}	
	}
}
