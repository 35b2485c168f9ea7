/*
 * Runs the in-game interface around play: the pause button, a slide-out drawer of extras (ball
 * saver, multi-ball, double score), the extra-ball offer when lives run out, the buy-extra prompt,
 * the game-over flow and the tutorial guides. An extra button closes the drawer and checks that
 * the extra can be used now. It then spends stock, opens the buy prompt, or shows a wait message.
 * A successful use goes through SetExtrasContinue(true), which starts a timing window; its
 * onFinished callback, ContinueWithExtrasDecrease, applies the extra and resumes play.
 * UIExtrasGuide and UIFirstGuide pause play to show tutorial hints, UIExtrasGuide reports back
 * through ExtrasGuideClose, and UIGetChallenge shows the current challenge text.
 */
using UnityEngine;

public class UIExtra : Singleton<UIExtra>
{
	#region Field
	private const string overMsg = "GAME OVER";
	private const float delayTime = 1.6f;
	/// <summary>
	/// Not const because it concatenates BallController.maxNum; it is shown when the multi-ball
	/// button is pressed with the ball cap already reached.
	/// </summary>
	private static string waitForSingleBallLabel = "At most "+BallController.maxNum+" balls at the same time!";
	private const string waitForGameStartedLabel = "You must wait for game started!";
	private const string waitForSaverDownLabel = "BallSaver already exists, please wait for a while!";
	private const string waitForDoubleEndedLabel = "DoubleScore already exists, please wait for a while!";
	/// <summary>
	/// Prefix of the buy prompt; OpenBuyExtraWindow appends the price, the count and the extra's
	/// name.
	/// </summary>
	private static string buyExtrasTag = "Would you like to spend ";

	//rate windows
	public GameObject pauseWindow;
	public GameObject pauseButton;
	public GameObject rateWindow;

	//chest window & controller
	public GameObject chestTipWindow;
	public UIChestTip chestTipController;
	
	//extra ball windows
	public GameObject extraBallWindow;
	public GameObject newPlayerWindow;
	public GameObject shakeWindow;
	
	public GameObject extraBallYesButton;
	public GameObject extraBallNoButton;
	public GameObject extraBallCloseButton;	

	public GameObject newPlayerYesButton;
	public GameObject newPlayerNoButton;
	public GameObject newPlayerCloseButton;

	public UIInput userName;

	public GameObject waitConfirmButton;
	public GameObject waitCloseButton;
	public GameObject waitWindow;
	public UILabel waitLabel;
	
	//extra buttons
	public GameObject recoverButton;
	public GameObject extrasButton;
	public GameObject ballSaverButton;
	public GameObject multiBallButton;
	public GameObject doubleScoreButton;
	
	/// <summary>
	/// True while the extras drawer is out and play is paused by SetExtrasPause; each extra button
	/// and SetExtrasContinue clear it.
	/// </summary>
	private bool isExtraOpen = false;
	private bool isDoubled = false;
	/// <summary>
	/// Seconds of double score used so far; Update advances it only while isDoubled is set and the
	/// game is not paused, and Reset runs once it reaches maxTime.
	/// </summary>
	private float countTime = 0f;
	private float maxTime = 20f;
	

	public UILabel ballSaverLabel;
	public UILabel multiBallLabel;
	public UILabel doubleScoreLabel;
	
	/// <summary>
	/// Map index used with UIMap.mapName in analytics and as the chest and quest offset at game
	/// over.
	/// </summary>
	private int current;
	
	/// <summary>
	/// The extra the player last chose. It casts to an index into the UIMarket arrays, and
	/// ContinueWithExtrasDecrease sets it back to CheatsPack after applying an extra.
	/// </summary>
	ExtraType extraType = ExtraType.CheatsPack;
	
	//coin windows
	public GameObject coinWindow;

	//first guide
	private GameObject uiFirstGuidePrefab;
	public GameObject firstGuideParent;
	public GameObject firstGuideWindow;
	
	public TweenPosition tweenPos;
	
	//buy extra windows
	public GameObject buyExtraWindow;
	public UILabel buyExtraLabel;
	public GameObject buyExtraYesButton;
	public GameObject buyExtraNoButton;
	public GameObject buyExtraCloseButton;

	public UISprite challenge;
	/// <summary>
	/// Alpha of the challenge sprite during play; pausing raises it to 1.
	/// </summary>
	private float minAlpha = 0.35f;

	/// <summary>
	/// Lets the full-screen ad show on the first out-of-balls prompt of a run; cleared when the ad
	/// shows and set again at game over.
	/// </summary>
	private bool isFirstTimeGoToExtraBallConfirm = true;
		
	/// <summary>
	/// Seconds of play counted toward ad eligibility; at 60 it sets isFullScreenSmallCouldShow and
	/// starts again from zero.
	/// </summary>
	private float playingTime = 0f;
	
	public GameObject extrasGuideWindow;
	public UIButton extrasUIButton;

	public GameObject doubleScoreState;
	private UISprite doubleScoreSprite;
	private TweenAlpha doubleScoreTween;
	/// <summary>
	/// With maxTime at 20, the blink tween starts at 15 seconds, which leaves 5 seconds of warning
	/// before double score ends.
	/// </summary>
	private float warningTime = 15f;
	private bool isWarning = false;

	public GameObject timingWindow;
	public UITiming uiTiming;
	
	/// <summary>
	/// Start sets this false when either guide is unfinished. While it is false, resuming play
	/// leaves the extras button and pause disabled until ExtrasGuideClose runs.
	/// </summary>
	private bool isExtrasGuideFinished = true;

	/// <summary>
	/// Static so other code can read it; Start resets it for each scene, and ExtraBallConfirm
	/// clears it after showing the ad.
	/// </summary>
	public static bool isFullScreenSmallCouldShow = false;
	#endregion
	
	#region Properties
	public bool IsExtraOpen {
		get {
			return isExtraOpen;
		}
	}

	public bool IsDoubled {
		get {
			return isDoubled;
		}
	}

	public float CountTime {
		get {
			return countTime;
		}
	}

	public int Current {
		get {
			return current;
		}
	}

	public bool IsExtrasGuideFinished {
		get {
			return isExtrasGuideFinished;
		}
	}
	#endregion
	
	#region Overrided Methods
	public override void Awake ()
	{
		base.Awake ();
		// Each close button shares the handler of its window's No button, so closing a window has
		// the same effect as declining.
		UIEventListener.Get (pauseButton).onClick += OnClickPauseButton;
		UIEventListener.Get(extraBallYesButton).onClick += OnClickExtraBallYesButton;
		UIEventListener.Get(extraBallNoButton).onClick += OnClickExtraBallNoButton;
		UIEventListener.Get(extraBallCloseButton).onClick += OnClickExtraBallNoButton;
		UIEventListener.Get(newPlayerYesButton).onClick += OnClickNewPlayerYesButton;
		UIEventListener.Get(newPlayerNoButton).onClick += OnClickNewPlayerNoButton;
		UIEventListener.Get(newPlayerCloseButton).onClick += OnClickNewPlayerNoButton;

		UIEventListener.Get(waitConfirmButton).onClick += OnClickWaitConfirmButton;
		UIEventListener.Get (waitCloseButton).onClick += OnClickWaitConfirmButton;

		UIEventListener.Get (extrasButton).onClick += OnClickExtrasButton;
		UIEventListener.Get (recoverButton).onClick += OnClickExtrasButton;
		// The recover button opens or closes the drawer on click and also on press-down (see
		// OnPressExtrasButton).
		UIEventListener.Get (recoverButton).onPress += OnPressExtrasButton;
		UIEventListener.Get (ballSaverButton).onClick += OnClickBallSaverButton;
		UIEventListener.Get (multiBallButton).onClick += OnClickMultiBallButton;
		UIEventListener.Get (doubleScoreButton).onClick += OnClickDoubleScoreButton;
	
		UIEventListener.Get (buyExtraYesButton).onClick += OnClickBuyExtraYesButton;
		UIEventListener.Get (buyExtraNoButton).onClick += OnClickBuyExtraNoButton;
		UIEventListener.Get (buyExtraCloseButton).onClick += OnClickBuyExtraNoButton;
	}
	
	void Start ()
	{
		current = Singleton<BallController>.Instance.Current;
		// Step 2 of using an extra: when the timing window finishes, the chosen extra is applied
		// and play resumes.
		uiTiming.onFinished = ContinueWithExtrasDecrease;
		isExtraOpen = false;
		NGUITools.SetActive (recoverButton, false);
		// This is the value current keeps for the scene, since it overwrites the assignment above.
		current = UIMap.Current;
		challenge.alpha = minAlpha;
		playingTime = 0f;

		isFullScreenSmallCouldShow = false;

		doubleScoreSprite = doubleScoreState.GetComponent<UISprite>();
		doubleScoreTween = doubleScoreState.GetComponent<TweenAlpha>();
		NGUITools.SetActive(doubleScoreState,false);

		// If either the first guide or the extras guide is unfinished, the extras button and pause
		// stay off until ExtrasGuideClose turns them back on.
		if(!SceneData.GetGuideFinished(GuideType.FirstGuide) || !SceneData.GetExtrasGuideFinished()){
			SetExtrasUIButton(false);
			GameController.EnablePause(false);
			isExtrasGuideFinished = false;
		} else {
			GameController.EnablePause(true);
		}
	}

	public void SetExtrasUIButton(bool state) {
		// Only writes when the state differs, so calling this every time costs nothing when
		// nothing changes.
		if(extrasUIButton.isEnabled != state) {
			extrasUIButton.isEnabled = state;
		}
	}
	
	void Update ()
	{
		// Paused time does not count toward double score. For example, at countTime 15 the warning
		// tween plays once (isWarning guards it), and at 20 Reset ends the bonus.
		if(isDoubled && !GameController.IsPause) {
			if (countTime < maxTime) {
				countTime += Time.deltaTime;
				if(!isWarning && countTime >= warningTime) {
					isWarning = true;
					doubleScoreTween.PlayForward();
				}
			} else {
				Reset();
			}
		}
		//out of balls
		if (GameController.Life <= 0 && UIController.CurState == UIState.Playing && !NGUITools.GetActive(extraBallWindow)) {
			ExtraBallConfirm();
		}		
		
		//pressed escape, show pause windows
		if(Input.GetKeyDown(KeyCode.Escape) && GameController.IsEscapeEnable) {
			if(UIController.CurState == UIState.Playing) {
				OnClickPauseButton(pauseButton);
			} else if(UIController.CurState == UIState.Over){
				// On the game-over screen, Escape only hides the full-screen ad.
				Platform.HideFullScreenSmall();
			}
		}

		// Ends any double score when the ball is lost or a new launch is ready; Reset does nothing
		// unless isDoubled is set.
		if(GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}

		// Counts only playing time; once 60 seconds pass, the next out-of-balls prompt may show
		// the ad again.
		if(!isFullScreenSmallCouldShow && UIController.CurState == UIState.Playing) {
			playingTime += Time.deltaTime;
			if(playingTime >= 60f) {
				isFullScreenSmallCouldShow = true;
				playingTime = 0f;
			}
		}
	}

	/// <summary>
	/// Ends double score and halves the score multiplier with integer division. For example,
	/// Multiply 4 becomes 2, while Multiply 1 is left alone because half would be 0.
	/// </summary>
	public void Reset() {
		if(isDoubled) {
			isDoubled = false;
			countTime = 0f;
			doubleScoreSprite.alpha = 1f;
			int half = GameController.Multiply/2;
			if (GameController.Multiply > 1) {
				GameController.Multiply = half;
			}
			if(NGUITools.GetActive(doubleScoreState)) {
				NGUITools.SetActive(doubleScoreState,false);
			}
		}
	}

	private void InitDoubleScoreState () {
		InitDoubleScoreState(0f);
	}

	/// <summary>
	/// The countTime parameter lets a restored session resume partway through the 20 seconds. The
	/// tween is disabled and the alpha set back to 1 so the warning blink can start fresh.
	/// </summary>
	private void InitDoubleScoreState (float countTime) {
		isDoubled = true;
		isWarning = false;
		this.countTime = countTime;
		NGUITools.SetActive(doubleScoreState,true);
		doubleScoreTween.enabled = false;
		doubleScoreSprite.alpha = 1f;
	}
	
	/// <summary>
	/// When isDoubled is false, only the flag is written; countTime and the indicator keep their
	/// current values.
	/// </summary>
	public void RestoreData(bool isDoubled, float countTime) {
		this.isDoubled = isDoubled;
		if(isDoubled) {
			InitDoubleScoreState(countTime);
		}
	}

	void UpdateLabel ()
	{
		// Refreshes the stock counts shown on the drawer buttons just before it slides out.
		ballSaverLabel.text = GameController.SaverNum.ToString ();
		multiBallLabel.text = GameController.MultiNum.ToString ();
		doubleScoreLabel.text = GameController.DoubleScoreNum.ToString ();
	}
	
	#endregion
	
	#region Click Methods
	/// <summary>
	/// Toggles the drawer. Opening pauses play and is allowed only while the UI state is Playing;
	/// closing resumes play without spending anything.
	/// </summary>
	void OnClickExtrasButton (GameObject button)
	{		
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		if (!isExtraOpen) {
			if (UIController.CurState == UIState.Playing) {
				UpdateLabel ();
				SetExtrasPause ();
				tweenPos.PlayForward ();
			}
		} else {
			SetExtrasContinue (false);
			tweenPos.PlayReverse ();
			if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.Recover ();
			}
		}
	}

	void OnPressExtrasButton (GameObject button, bool isPressed)
	{
		// Only press-down acts; the release is ignored here.
		if (isPressed) 
			OnClickExtrasButton(extrasButton);
	}

	void OpenBuyExtraWindow ()
	{
		// The guard keeps the label unchanged while the prompt is already open. Example: "Would
		// you like to spend " + price + " to buy " + count + " " + name + "?", with all three
		// values taken at the same index.
		if (!NGUITools.GetActive (buyExtraWindow)) {
			
			int current = (int)extraType;
			
			NGUITools.SetActive (buyExtraWindow, true);
			buyExtraLabel.text = buyExtrasTag+UIMarket.extraPrice[current]+" to buy "+UIMarket.extraNum[current]+" "+UIMarket.extraName[current]+"?";
		}
	}

	void OnClickBuyExtraYesButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		
		NGUITools.SetActive (buyExtraWindow, false);
		// The window closes before the purchase; when BuyExtra returns false, nothing further runs
		// here.
		bool isBought = UIMarket.BuyExtra ((int)extraType);
		
		if (isBought) {
			// A bought extra ball resumes play directly, with no timing window; the other extras
			// go through the timer and then apply the chosen extra.
			if (extraType == ExtraType.ExtraBall) {
				SetExtrasContinue();
			} else {
				SetExtrasContinue(true);
			}
		}
	}

	void OnClickBuyExtraNoButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		
		NGUITools.SetActive (buyExtraWindow, false);
		SetExtrasContinue(false);
	}
		
	void OnClickBallSaverButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		// Clicks count only while the drawer is open; the drawer slides back before any checks.
		if (isExtraOpen) {
			tweenPos.PlayReverse ();
			isExtraOpen = false;

			// Two conditions must hold in turn: the saver box has dropped, then the ball has been
			// shot. Failing either shows a wait message instead, unless a wait window is already
			// up.
			if (Singleton<SaverBox>.Instance.IsDrop) {
				if(Singleton<ReadyGo>.Instance.IsShooted) {
					extraType = ExtraType.BallSaver;
					if (GameController.SaverNum > 0) {
						UseBallSaver ();
					} else {
						OpenBuyExtraWindow ();
					}
				} else if(!NGUITools.GetActive(waitWindow)){
					NGUITools.SetActive(waitWindow,true);
					waitLabel.text = waitForGameStartedLabel;
				}
			} else if(!NGUITools.GetActive(waitWindow)){
					NGUITools.SetActive(waitWindow,true);
					waitLabel.text = waitForSaverDownLabel;
			}
		}
	}

	void UseBallSaver() {
		SetExtrasContinue (true);
		// Analytics uses fixed UIMarket.extraName indices: 0 here, 1 for the extra ball, 2 for
		// multi-ball and 3 for double score.
		Platform.FlurrySend ("ItemUseGame", UIMap.mapName [current], UIMarket.extraName [0]);
	}
	
	void OnClickMultiBallButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		if (isExtraOpen) {
			tweenPos.PlayReverse ();
			isExtraOpen = false;
			// A clone is offered only while the ball count is below BallController.maxNum.
			if (Singleton<BallController>.Instance.Num < BallController.maxNum) {
				if(Singleton<ReadyGo>.Instance.IsShooted) {
					extraType = ExtraType.MultiBall;
					
					if (GameController.MultiNum > 0) {
						UseMultiBall ();
					} else {
						OpenBuyExtraWindow ();
					}
				} else if(!NGUITools.GetActive(waitWindow)) {
					NGUITools.SetActive(waitWindow,true);
					waitLabel.text = waitForGameStartedLabel;
				}
			} else if(!NGUITools.GetActive(waitWindow)) {
				NGUITools.SetActive(waitWindow,true);
				waitLabel.text = waitForSingleBallLabel;
			}
		}
	}

	void UseMultiBall() {
		SetExtrasContinue (true);
		Platform.FlurrySend ("ItemUseGame", UIMap.mapName [current], UIMarket.extraName [2]);
	}
	
	void OnClickDoubleScoreButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		if (isExtraOpen) {
			tweenPos.PlayReverse ();
			isExtraOpen = false;
			// Refused while a double score is already running, so the multiplier is never stacked
			// from here.
			if(!isDoubled) {
				if(Singleton<ReadyGo>.Instance.IsShooted) {
					extraType = ExtraType.DoubleScore;
					if (GameController.DoubleScoreNum > 0) {
						UseDoubleScore ();
					} else {
						OpenBuyExtraWindow ();
					}
				}else if(!NGUITools.GetActive(waitWindow)){
					NGUITools.SetActive(waitWindow,true);
					waitLabel.text = waitForGameStartedLabel;
				}
			} else if(!NGUITools.GetActive(waitWindow)){
				NGUITools.SetActive(waitWindow,true);
				waitLabel.text = waitForDoubleEndedLabel;
			}
		}
	}
	
	void UseDoubleScore() {
		SetExtrasContinue(true);
		Platform.FlurrySend ("ItemUseGame", UIMap.mapName [current], UIMarket.extraName [3]);
	}
	
	/// <summary>
	/// Dismissing a wait message resumes play without spending anything.
	/// </summary>
	void OnClickWaitConfirmButton(GameObject button) {
		NGUITools.SetActive (waitWindow, false);
		SetExtrasContinue (false);
	}

	public void SetExtrasContinue ()
	{
		SetExtrasContinue (false);
	}

	//step 1
	void SetExtrasContinue (bool isSuccess)
	{
		isExtraOpen = false;
		NGUITools.SetActive (recoverButton, false);
		if (isSuccess) {
			SetExtrasUIButton(false);
			NGUITools.SetActive(timingWindow, true);
			uiTiming.TimingStart();
		} else {
			ContinueWithoutExtrasDecrease();
		}
	}

	//step 2
	void ContinueWithExtrasDecrease() {
		if (extraType == ExtraType.MultiBall) {
			Singleton<BallController>.Instance.GenerateClone ();
			extraType = ExtraType.CheatsPack;
		} else if (extraType == ExtraType.DoubleScore) {
			GameController.DecreaseDoubleScore ();				
			InitDoubleScoreState ();
			extraType = ExtraType.CheatsPack;
		} else if (extraType == ExtraType.BallSaver) {
			// The ball saver's stock is reduced through SaverBox, not GameController.
			Singleton<SaverBox>.Instance.DecreaseNum();
			extraType = ExtraType.CheatsPack;
		}
		NGUITools.SetActive(timingWindow, false);
		ContinueWithoutExtrasDecrease();
	}

	//step 3
	void ContinueWithoutExtrasDecrease() {
		if(isExtrasGuideFinished) {
			SetExtrasUIButton(true);
			GameController.EnablePause(true);
		}
		
		TransformController.ContinueAll ();
		GameController.SetGameState (GameState.Playing);
		UIController.SetState (UIState.Playing);
		
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.Recover ();
		}
	}
	
	/// <summary>
	/// Unlike OnClickPauseButton, this leaves the UI state at Playing and shows no pause window;
	/// the recover button is the way back.
	/// </summary>
	private void SetExtrasPause ()
	{
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.Pause ();
		}
		GameController.SetGameState (GameState.Pause);
		TransformController.PauseAll ();
		NGUITools.SetActive (recoverButton, true);
		isExtraOpen = true;
	}
	
	//press pause button
	void OnClickPauseButton (GameObject button)
	{		
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		// Pausing is allowed only while playing and when GameController allows it (the guides turn
		// it off).
		if (UIController.CurState == UIState.Playing && GameController.IsPauseEnable) {
			if(isExtraOpen) {
				tweenPos.PlayReverse();
			}
			if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.Pause ();
			}
			challenge.alpha = 1f;
			UIController.SetState (UIState.Pause);
			GameController.SetGameState (GameState.Pause);
			TransformController.PauseAll ();				
			NGUITools.SetActive (pauseWindow, true);
			Platform.ShowFeatureView();
			Platform.FlurrySend("LevelEvent", "levelPause", UIMap.mapName[current]);
			// Progress is saved on every pause, and unused assets are released while the game is
			// frozen.
			SceneData.SaveData();
			Resources.UnloadUnusedAssets();
		}
	}

	private void UseExtraBall ()
	{
		NGUITools.SetActive (extraBallWindow, false);
		// Spends one owned extra ball and saves at once, so the count survives leaving the scene.
		GameController.ExtraNum--;
		SceneData.SaveCommonData ();
		
		// Quest 1 is notified for using an extra ball.
		QuestNotify (1);
		
		Platform.FlurrySend ("ItemUseGame", UIMap.mapName[UIMap.Current], UIMarket.extraName[1]);
		
		Singleton<TurnController>.Instance.ExtraTurn ();
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.Recover ();
		}
		UIController.SetState (UIState.Playing);
		GameController.SetGameState (GameState.Playing);
	}
	
	/// <summary>
	/// Moves the UI to Over, which stops Update from calling this again, then shows the extra-ball
	/// offer.
	/// </summary>
	private void ExtraBallConfirm ()
	{
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.Pause ();
		}
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		UIController.SetState (UIState.Over);
		//if game escape is enable & it is the first time to game over during a run or enough playing time has passed
		if (GameController.IsEscapeEnable) {
			// The ad shows on the first prompt of a run or after 60 seconds of play; both flags
			// are cleared so it does not show again on the next prompt.
			if((isFirstTimeGoToExtraBallConfirm || isFullScreenSmallCouldShow)) {
				Platform.ShowFullScreenSmall ();
				Platform.FlurrySend("adShow");
				isFirstTimeGoToExtraBallConfirm = false;
				isFullScreenSmallCouldShow = false;
			}
		}
		NGUITools.SetActive (extraBallWindow, true);
	}
	
	private void OnClickExtraBallYesButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		Platform.HideFullScreenSmall ();
		NGUITools.SetActive (extraBallWindow, false);
		// Owned stock is used directly; otherwise the buy prompt opens for ExtraBall.
		if (GameController.ExtraNum > 0) {
			UseExtraBall ();
		} else {
			extraType = ExtraType.ExtraBall;
			OpenBuyExtraWindow ();
		}
	}
	
	//not to use extra ball
	void OnClickExtraBallNoButton (GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		
		SceneData.SaveData ();
		Platform.HideFullScreenSmall ();
		
		NGUITools.SetActive (extraBallWindow, false);
		
		// The run ends here: the state goes to Over, the message and sound play, and
		// isFirstTimeGoToExtraBallConfirm is set again for the next run.
		GameController.SetGameState (GameState.Over);
		Singleton<UIDisplayBoard>.Instance.SetAlphaText (overMsg);
		
		Singleton<SoundManager>.Instance.Play (Sound.GAME_OVER);
		isFirstTimeGoToExtraBallConfirm = true;
		
		SceneData.SetRound ();
		// Quest ids follow the map index: map 0 reports quest 4, map 1 quest 5, and so on.
		QuestNotify (current + 4);
		FlurrySendFinished ();
		
		// The final score text appears 1.6 seconds later, after the GAME OVER message.
		StartCoroutine(DelayAction.Do(delayTime, ()=>{
			Singleton<UIDisplayBoard>.Instance.SetCenterScoreText(GameController.GetScoreText());
		}));
		
		// The chest roll and name entry run only once per game over, because the new-player window
		// stays open until the scene changes.
		if (!NGUITools.GetActive (newPlayerWindow)) {
			// A negative result means no chest was generated, so the tip window stays hidden.
			int i = UIChestController.GenerateChest (current);
			if (i >= 0) {
				NGUITools.SetActive (chestTipWindow, true);
				chestTipController.Init (i);
			}
			
			NGUITools.SetActive (newPlayerWindow, true);
			userName.defaultText = UIRank.GetUserName ();
			
			// Quest 8 completes when the score is above 500000.
			if (GameController.Score > 500000L) {
				QuestNotify (8);
			}
		}
	}

	void FlurrySendFinished ()
	{
		// levelFirstFinished is sent only when SceneData.IsFirstFinished is true, and
		// SetFirstFinished is then called; otherwise levelFinished is sent.
		if (!SceneData.IsFirstFinished) {
			Platform.FlurrySend ("LevelEvent", "levelFinished", UIMap.mapName [current]);
		} else {
			Platform.FlurrySend ("LevelEvent", "levelFirstFinished", UIMap.mapName [current]);
			SceneData.SetFirstFinished ();
		}
	}

	void OnClickNewPlayerYesButton(GameObject button) {
		// Records the typed name in the rank list, then leaves through the same path as declining.
		UIRank.AddNewItem (userName.value);
		OnClickNewPlayerNoButton (newPlayerNoButton);
	}

	void OnClickNewPlayerNoButton (GameObject button)
	{		
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic (false);
		}
		
		// Music is turned off and the Loading scene is loaded, which ends this scene.
		SceneController.RandomAnim ();
		Application.LoadLevel ("Loading");
	}
	
	public void ActivateShakeWindow(bool state) {
		// Toggles only on change, so it can be called every frame.
		if(NGUITools.GetActive(shakeWindow) != state) {
			NGUITools.SetActive(shakeWindow,state);
		}
	}
	#endregion
	
	public void Rating ()
	{
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic (false);
		}
		// Switches the UI to the Rating state and records the rating prompt through SceneData.
		UIController.SetState (UIState.Rating);
		NGUITools.SetActive (rateWindow, true);
		Platform.FlurrySend ("rateShow");
		SceneData.SetRating ();
	}
	
	public void FirstGuideOpen ()
	{
		// Init runs only when the window opens, so a repeated call does not reset the hands.
		if (!NGUITools.GetActive (firstGuideWindow)) {
			NGUITools.SetActive (firstGuideWindow, true);
			Singleton<UIFirstGuide>.Instance.Init ();
		}
	}

	public void FirstGuideClose() {
		NGUITools.SetActive (firstGuideWindow, false);
		Singleton<BallController>.Instance.UnloadFirstGuide ();
	}
	
	/// <summary>
	/// Called with the tip index for UIExtrasGuide; InitGuide runs even when the window was already
	/// showing.
	/// </summary>
	public void ExtrasGuideOpen (int i)
	{

		if (!extrasGuideWindow.active) {
			extrasGuideWindow.active = true;
		}
		Singleton<UIExtrasGuide>.Instance.InitGuide (i);
	}

	public void ExtrasGuideClose ()
	{
		// Called by UIExtrasGuide at the end of the guide; it undoes the locks that Start or
		// GuideStart applied.
		isExtrasGuideFinished = true;
		SetExtrasUIButton(true);
		GameController.EnablePause(true);
		NGUITools.SetActive (extrasGuideWindow, false);
	}

	public void QuestNotify (int i)
	{
		// UIQuest.Quest returning true means the objective was just completed, and only then is
		// the notice shown.
		if (UIQuest.Quest (i)) {
			Singleton<UINotifyController>.Instance.Notify ("Objective Completed!");
		}
	}

	public void CoinOpenWindow ()
	{
		// The feature view is hidden before the coin window opens, and the UI state switches to
		// Coin.
		if (!NGUITools.GetActive (coinWindow)) {
			Platform.HideFeatureView();

			NGUITools.SetActive (coinWindow, true);
			Singleton<UICoin>.Instance.Init ();
			UIController.SetState (UIState.Coin);
		}
	}


}

/// <summary>
/// Walks the player through the extras tutorial in up to two steps: node 0 points at the extras
/// button, and node 1 at the multi-ball button. Each step pauses play and listens for a click on
/// its hand.
/// </summary>
public class UIExtrasGuide : Singleton<UIExtrasGuide>
{

	//node0:extras button guide, node1: multiball guide
	//button0: extras button, button1: multiball button
	public GameObject[] extrasGuideNode;
	public GameObject[] extrasButton;
	public GameObject  guideBackground;

	public UILabel extraLabel;

	/// <summary>
	/// Indexed by the value given to InitGuide, so valid indices are 0 to 2.
	/// </summary>
	private static string[] extraTip= new string[]{
		"Click this button to use props helping you to win a high score easily!",
		"You have lost the protection from ballsaver. Using a new one!",
		"Don't you feel the score growing slowly? Try to use a Doublescore."
	};

	private int current;

	public UIHand[] extraHand;

	/// <summary>
	/// Always starts at step 0, whatever the tip index; the call is skipped while the extras drawer
	/// is open.
	/// </summary>
	public void InitGuide(int i)
	{
		if(!Singleton<UIExtra>.Instance.IsExtraOpen){
			GuideStart (0);
			current = i;
			extraLabel.text = extraTip[current];
		}
	}

	void RegisterListener(int i)
	{
		// Only steps 0 and 1 have handlers; any other index registers nothing.
		switch (i) {
		case 0:
			extraHand[i].EventListener.onClick += OnClickExtrasButton;
			break;
		case 1:
			extraHand[i].EventListener.onClick += OnClickMultiBallButton;
			break;
		}

	}

	void UnRegisterListener(int i)
	{
		switch (i) {
		case 0:
			extraHand[i].EventListener.onClick -= OnClickExtrasButton;
			break;
		case 1:
			extraHand[i].EventListener.onClick -= OnClickMultiBallButton;
			break;
		}
	}
	
	void OnClickExtrasButton (GameObject button)
	{
		GuideEnd (0);
		// After step 0, the guide moves to the multi-ball step only for tip 0, when that guide is
		// unfinished and the player owns a multi-ball; otherwise it ends here.
		if (current == 0 && !SceneData.GetGuideFinished (GuideType.MultiBall) && GameController.MultiNum > 0) {
			GuideStart (current+1);
		} else {
			SetExtraState (0);
		}
	}

	void OnClickMultiBallButton(GameObject button) {
		SetExtraState (1);
	}

	void SetExtraState (int index)
	{
		// GuideEnd locks the extras button, then ExtrasGuideClose unlocks it and marks the guide
		// done. The order matters: reversed, the button would stay locked.
		GuideEnd (index);
		SceneData.SetExtrasGuideFinished ();
		Singleton<UIExtra>.Instance.ExtrasGuideClose ();
	}

	public void GuideEnd (int i)
	{
		UnRegisterListener (i);
		// Each step locks the extras button on exit; GuideStart for the next step or
		// ExtrasGuideClose unlocks it again.
		Singleton<UIExtra>.Instance.SetExtrasUIButton(false);
		NGUITools.SetActive (guideBackground, false);
	}
	
	public void GuideStart (int i)
	{
		
		// The active check keeps a step from registering its click handler twice.
		if (!NGUITools.GetActive (extrasGuideNode [i])) {
			NGUITools.SetActive (extrasGuideNode [i], true);
			extraHand[i].GuideStart();
			RegisterListener(i);
			GameController.SetGameState (GameState.Pause);
			TransformController.PauseAll ();
			// During a step, the extras button is the only control left enabled; pause is turned
			// off.
			Singleton<UIExtra>.Instance.SetExtrasUIButton(true);
			GameController.EnablePause(false);
			NGUITools.SetActive (guideBackground, true);
			Singleton<Shooter>.Instance.ResetExrasGuide();
		}
	}
}

/// <summary>
/// Shows three looping hand hints for the first-play tutorial. Hint 0 moves by position and hints 1
/// and 2 by scale. Hints 1 and 2 end when the left or right flipper starts to press. Once all three
/// are done, the guide is saved and the display-board tip shows after one second with play paused.
/// </summary>
public class UIFirstGuide : Singleton<UIFirstGuide> {
	private const int num = 3;
	private GameObject[] hand = new GameObject[num];
	public Transform[] handTrans = new Transform[num];
	public GameObject displayBoardGuide;
	
	private FlipperController flipperLeft;
	private FlipperController flipperRight;

	private UITweener[] positionTween = new UITweener[num];
	private UITweener[] alphaTween = new UITweener[num];
	/// <summary>
	/// Holds a local position for hint 0 and a local scale for the others, matching the kind of
	/// tween each uses.
	/// </summary>
	private Vector3[] originPosition = new Vector3[num];

	private bool[] isAnim = new bool[num];
	private bool[] isStarted = new bool[num];
	private bool[] isFinished = new bool[num];

	/// <summary>
	/// Makes the completion block in Update run once.
	/// </summary>
	private bool isFirst;
	
	public GameObject tapButton;

	public override void Awake ()
	{
		base.Awake ();
		for (int i=0; i< num; i++) {
			isAnim[i] = false;
			isStarted[i] = false;
			isFinished[i] = false;
			hand[i] = handTrans[i].parent.gameObject;
			alphaTween[i] = handTrans[i].GetComponent<TweenAlpha>();
			if(i == 0) {
				positionTween[i] = handTrans[i].GetComponent<TweenPosition>();
				originPosition[i] = handTrans[i].localPosition;
			} else {
				positionTween[i] = handTrans[i].GetComponent<TweenScale>();
				originPosition[i] = handTrans[i].localScale;
			}
		}

		UIEventListener.Get (tapButton).onClick += OnClickTapButton;
	}

	void OnClickTapButton(GameObject button) {
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);

		// The tap resumes play and closes the first guide window.
		TransformController.ContinueAll ();
		GameController.SetGameState (GameState.Playing);
		UIController.SetState (UIState.Playing);
		
		Singleton<UIExtra>.Instance.FirstGuideClose ();
	}

	public void Init() {
		for (int i=0; i< num; i++) {
			NGUITools.SetActive (hand [i], false);
		}
		NGUITools.SetActive (displayBoardGuide, false);
		//find leftflipper & rightflipper
		FlipperController[] flippers = FindObjectsOfType (typeof(FlipperController)) as FlipperController[];
		
		
		// Flippers are assigned only when exactly two are found; the one reporting IsRight becomes
		// the right flipper.
		if (flippers.Length == 2) {
			if(flippers[0].IsRight) {
				flipperRight = flippers[0];
				flipperLeft = flippers[1];
			} else {
				flipperLeft = flippers[0];
				flipperRight = flippers[1];
			}
		}
	}


	public void GuideStart (int index)
	{
	
		Debuger.Log ("guide "+index+" start..");
		
		// Step 0 runs while the game keeps moving; later steps freeze it until GuideEnd.
		if (index != 0) {
			TransformController.PauseAll ();
		}

		isAnim[index] = true;
		NGUITools.SetActive (hand [index], true);

		// isStarted lets Update begin the first animation cycle on the next frame.
		isStarted [index] = true;
	}
	
	public void GuideEnd (int index)
	{
	
		Debuger.Log ("guide "+index+" end..");
		// Only steps other than 0 resume play, mirroring GuideStart.
		if (index != 0) {
			TransformController.ContinueAll ();
		}
		isAnim[index] = false;
		isFinished [index] = true;

		NGUITools.SetActive(hand[index],false);
	}

	public bool GetGuideState(int index) {
		return isAnim [index];
	}

	public bool GetFinishedState (int index) 
	{
		return isFinished [index];
	}

	public bool IsGuideFinished() 
	{
		// True only when all three steps are finished; one unfinished step makes it false.
		bool isFinished = true;
		for (int i = 0; i < num; i++) {
			isFinished &= this.isFinished[i];
		}
		return isFinished;
	}

	void Update() {
		for (int i=0; i< num; i++) {
			// Update calls Move only when a cycle is not already running, because Move clears
			// isStarted.
			if(isAnim[i] && isStarted[i]) {
				Move(i);
			}
		}

		// The flipper steps end as soon as the matching flipper starts moving to its pressed
		// position.
		if(isAnim[1] && flipperLeft.IsGoingToPressedPosition) {
			GuideEnd(1);
		}
		
		if(isAnim[2] && flipperRight.IsGoingToPressedPosition) {
			GuideEnd(2);
		}

		if(IsGuideFinished() && !isFirst) {
			isFirst = true;
			SceneData.SetGuideFinished(GuideType.FirstGuide);


			// The display-board tip appears one second later and pauses play; the tap button
			// resumes it.
			StartCoroutine(DelayAction.Do(1f,()=>{
				NGUITools.SetActive(displayBoardGuide, true);
				TransformController.PauseAll();
			}));
		}
	}

	/// <summary>
	/// One hint cycle: the hand moves or scales, fades, snaps back to its origin, fades in again,
	/// and resets its tween. Setting isStarted again lets Update start the next cycle while the
	/// step is active.
	/// </summary>
	private void Move(int i) {
		isStarted [i] = false;
		positionTween [i].PlayForward ();
		positionTween [i].SetOnFinished (() => {
			alphaTween [i].PlayForward ();
			alphaTween [i].SetOnFinished (() => {
				if (i == 0) {
					handTrans [i].localPosition = originPosition [i];
				} else {
					handTrans [i].localScale = originPosition [i];
				}
				alphaTween [i].PlayReverse ();
				alphaTween [i].SetOnFinished (() => {
					positionTween [i].ResetToBeginning ();
					isStarted [i] = true;
				});
			});
		});
	}
}

/// <summary>
/// Shows the challenge text for the current ball setup and hides the challenge object when that
/// text is null or empty.
/// </summary>
public class UIGetChallenge : MonoBehaviour {
	public UILabel label;
	public GameObject challenge;
	// Use this for initialization
	void Start () {
		label.text = UIChestController.GetChallenge (Singleton<BallController>.Instance.Current);
		if(string.IsNullOrEmpty(label.text)) {
			NGUITools.SetActive(challenge,false);
		}
	}
}
