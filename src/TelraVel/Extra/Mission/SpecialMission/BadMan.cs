using UnityEngine;

/// <summary>
/// Awards 100000 points when something enters the trigger while its play-once animation runs. Out
/// opens the door and starts the animation if it is idle. isShooted blocks repeat rewards until the
/// animation ends, Reset is called, or a Lost or ready state occurs.
/// </summary>
public class BadMan : Singleton<BadMan> {
	private string deadMsg = "GREAT SHOOT";
	public DoorController door;		// 如果需要有一个garage door，那就加上这个
	public Animation mAnimation;
	private bool isShooted;
	private int point = 100000;
	
	void Start () {
		mAnimation.wrapMode = WrapMode.Once;
	}
	
	private void OnTriggerEnter(Collider other) {
		if (mAnimation.isPlaying && !isShooted) {
			isShooted = true;
			Singleton<SoundManager>.Instance.Play(Sound.PITATE_MAN);
			GameController.AddScore(point);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(deadMsg);
		}		
	}
	
	void Update() {
		if (!mAnimation.isPlaying && isShooted) {
			isShooted = false;
		}
		if(GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady) {
			if (isShooted) {
				isShooted = false;
			}
		}
	}
	
	public void Out() {
		door.Open();		// 如果需要有一个garage door，那就加上这个
		if (!mAnimation.isPlaying) {
			mAnimation.Play();
		}
	}
	
	public void Reset() {
		isShooted = false;	// reset pirate man
	}
}
