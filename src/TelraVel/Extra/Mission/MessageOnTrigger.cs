using UnityEngine;

/// <summary>
/// On each trigger entry, adds point when it is positive, shows msg on the display board, and plays
/// sound only when isPlay is set.
/// </summary>
public class MessageOnTrigger : MonoBehaviour {
	public string msg;
	public int point;
	public bool isPlay;
	public Sound sound;
	
	private void OnTriggerEnter() {
		if (point > 0) {
			GameController.AddScore(point);
		}
		Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
		if (isPlay) {
			Singleton<SoundManager>.Instance.Play(sound);
		}
	}
}
