/*
 * Runs the pause window that this component sits on. Awake wires four buttons, and the close
 * button shares the resume handler. Resume hides the window, continues the transforms, puts game
 * and UI state back to Playing and recovers the music. Restart logs an unfinished-level event and
 * reloads the current scene through the ball controller. Main menu loads the Loading scene and
 * turns the music off. Escape resumes only while escape is enabled and the UI state is Pause.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {
	
	public GameObject mainMenuOnPauseButton;
	public GameObject restartOnPauseButton;
	public GameObject resumeOnPauseButton;
	public GameObject closeOnPauseButton;
	public GameObject extraMenu;

	private GameObject pauseWindow;

	public UISprite challenge;

	float minAlpha = 0.35f;
	
	// Use this for initialization
	void Awake () {
		// The window that the handlers hide is this component's own object, so deactivating it
		// also stops this Update until the window is shown again.
		pauseWindow = gameObject;

		UIEventListener.Get(mainMenuOnPauseButton).onClick += OnClickMainMenuOnPauseButton;
		UIEventListener.Get(restartOnPauseButton).onClick += OnClickRestartOnPauseButton;
		UIEventListener.Get(resumeOnPauseButton).onClick += OnClickResumeOnPauseButton;
		UIEventListener.Get(closeOnPauseButton).onClick += OnClickResumeOnPauseButton;
	}

	void OnClickResumeOnPauseButton (GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		challenge.alpha = minAlpha;
		Platform.HideFeatureView();
		NGUITools.SetActive(pauseWindow, false);
		TransformController.ContinueAll();
		GameController.SetGameState(GameState.Playing);
		UIController.SetState(UIState.Playing);
		if(SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.Recover();
		}
	}
	void OnClickRestartOnPauseButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		challenge.alpha = minAlpha;
		Platform.HideFeatureView();
		NGUITools.SetActive(pauseWindow, false);
		// A negative map index falls back to the ball controller's index. Either value then
		// indexes UIMap.mapName, so it has to lie in 0..3.
		int cur = UIMap.Current;
		if(cur < 0){
			cur = Singleton<BallController>.Instance.Current;
		}
		Platform.FlurrySend("LevelEvent", "levelUnFinished", UIMap.mapName[cur]);
		Singleton<BallController>.Instance.LoadCurrentScene();
	}
	void OnClickMainMenuOnPauseButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		SceneController.RandomAnim();
		Application.LoadLevel("Loading");
		if(SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(false);
		}
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape) && GameController.IsEscapeEnable && UIController.CurState == UIState.Pause){
			OnClickResumeOnPauseButton(pauseWindow);
		}
	}
}
