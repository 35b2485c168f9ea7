using UnityEngine;

/// <summary>
/// Switches the camera's Following viewport. An isEnter trigger turns it on and readies the
/// MovingGradually; otherwise entry turns it off. In the Lost state it is turned off every frame.
/// </summary>
public class CrossFireTrigger : MonoBehaviour {
	public MovingBumper bumper;
	public MovingGradually mg;
	public bool isEnter;
	
	private void OnTriggerEnter() {
		if (isEnter) {
			SetActive(true);
			mg.Ready();
		} else {
			SetActive(false);
		}
	}
	
	void Update() {
		if (GameController.CurState == GameState.Lost) {
			SetActive(false);
		}
	}
	
	private void SetActive(bool state) {
		if (state) {
			Singleton<CameraController>.Instance.EnterViewport(Viewport.Following);
		} else {
			Singleton<CameraController>.Instance.ExitViewport(Viewport.Following);
		}
	}
}
