/*
 * Quit confirmation dialog. Init places the button container and title using anchor offsets that
 * depend on whether an ad is showing. Hide animates those offsets from the ad layout to the full
 * layout over frames driven by Update. Yes quits the application; No or the Escape key returns to
 * the main screen and restores the feature view.
 */
using UnityEngine;

public class UIQuit : Singleton<UIQuit>
{
	public GameObject quitGameYesButton;

	public GameObject quitGameNoButton;
	
	public GameObject quitGameMoreGamesButton;

	public UIAnchor quitContainer;

	public UIAnchor quitTitle;

	private float minimumButton = 0.14f;

	private float minimumTitle = 0.12f;

	private float maximum = 0.4f;
	
    private float countTime = 0f;

    private bool isAnim = false;

    private float speed = 4f;

	public override void Awake()
	{
		base.Awake();
		
		// Dividing by the aspect scale keeps the ad-layout offsets proportional; at scale 1.25,
		// 0.14 becomes 0.112.
		minimumButton /= UIScreen.Scale;

		minimumTitle /= UIScreen.Scale;

		UIEventListener.Get(quitGameYesButton).onClick += OnClickQuitGameYesButton;

		UIEventListener.Get(quitGameNoButton).onClick += OnClickQuitGameNoButton;

		UIEventListener.Get(quitGameMoreGamesButton).onClick += Singleton<UIMain>.Instance.OnClickMoreGamesButton;
	}

	public void Init(bool isAdShow)
	{
		if (isAdShow)
		{
			quitContainer.relativeOffset = new Vector2(0f, minimumButton);
			
			// The title moves the opposite way from the container, so its offsets are negated.
			quitTitle.relativeOffset = -new Vector2(0f, minimumTitle);
		}
		else
		{
			quitContainer.relativeOffset = new Vector2(0f, maximum);
			
			quitTitle.relativeOffset = -new Vector2(0f, maximum);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && UIController.CurState == UIState.Quit)
	        OnClickQuitGameNoButton(this.gameObject);

		if (isAnim) 
        {
            // At speed 4, countTime passes 1 after about a quarter second; Lerp clamps any
            // overshoot to the end value.
            if (countTime <= 1f) 
            {
                countTime += Time.deltaTime * speed;
                quitContainer.relativeOffset = new Vector2(0f, Mathf.Lerp(minimumButton, maximum, countTime));

				quitTitle.relativeOffset = new Vector2(0f, Mathf.Lerp(-minimumTitle, -maximum, countTime));
            }
            else 
            {
                isAnim = false;
                countTime = 0f;
            }
        }
	}
	
	public void Hide()
	{
		// Only starts the slide from the ad layout to the full layout; the dialog stays active.
		isAnim = true;
		countTime = 0f;
	}

	private void OnClickQuitGameYesButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Application.Quit();
	}
	
	private void OnClickQuitGameNoButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		// Dismissing closes any small full-screen ad before returning to the main state and
		// deactivating the dialog.
		if (Platform.IsFullScreenSmallShowing()) {
			Platform.HideFullScreenSmall();
		}
		Platform.ShowFeatureView();
		UIController.SetState(UIState.Main);
		NGUITools.SetActive(gameObject, false);
	}
}
