/*
 * Controls the main menu scene. Every menu button is wired to a handler that plays the click
 * sound, hides or shows windows, toggles the platform feature view and records the new UIState in
 * UIController. Start picks the first screen, and ReturnByEscapeKey maps the back key to the
 * return handler for the current state. The quest guide and daily bonus window open automatically
 * when their conditions hold. Notifications are scheduled or cancelled at startup, on focus
 * changes and on quit.
 */
using UnityEngine;

public class UIMain : Singleton<UIMain>
{
	public GameObject mainWindow;
	public GameObject settingWindow;
	public GameObject marketWindow;
	public GameObject bonusWindow;
	public GameObject questWindow;
	public GameObject saleWindow;
	public GameObject mapWindow;
	public GameObject coinWindow;
	public GameObject rankWindow;
	public GameObject guideWindow;
	public GameObject customBallWindow;
	public GameObject quitGameWindow;

	public GameObject startGameButton;
	public GameObject moreGamesButton;
	public GameObject bonusButton;
	public GameObject saleButton;
	public GameObject settingButton;
	public GameObject mainQuestButton;
	public GameObject mapQuestButton;
	public GameObject mainMarketButton;
	public GameObject mapMarketButton;
	public GameObject rankButton;
	public GameObject guideButton;
	public GameObject mapCoinButton;
	public GameObject marketCoinButton;
	public GameObject customBallButton;

	public GameObject mapReturnButton;
	public GameObject rankReturnButton;
	public GameObject guideReturnButton;
	public GameObject saleReturnButton;
	public GameObject bonusReturnButton;
	public GameObject settingReturnButton;
	public GameObject questReturnButton;
	public GameObject marketReturnButton;

	public UIBonus bonusController;
	public UISale saleController;
	public UIQuest questController;
	public UISetting settingController;
	public UITableGuide tableGuideController;

	/// <summary>
	/// Static, so data loads at most once per run even if the scene reloads.
	/// </summary>
	private static bool isDataLoaded;
	/// <summary>
	/// Static, so it is true only the first time this scene starts in a run; later entries open the
	/// map instead of the main window.
	/// </summary>
	private static bool isFirstStart = true;

	public GameObject guideBackground;

	public override void Awake()
	{
		base.Awake ();

		// Handlers are attached once here. The main and map quest, market and coin buttons share
		// the same handlers, which branch on the UIController state.
		UIEventListener.Get (startGameButton).onClick += OnClickStartButton;
		UIEventListener.Get (moreGamesButton).onClick += OnClickMoreGamesButton;
		UIEventListener.Get (settingButton).onClick += OnClickSettingButton;
		UIEventListener.Get (bonusButton).onClick += OnClickBonusButton;
		UIEventListener.Get (saleButton).onClick += OnClickSaleButton;
		UIEventListener.Get (mainQuestButton).onClick += OnClickQuestButton;
		UIEventListener.Get (mainMarketButton).onClick += OnClickMarketButton;
		UIEventListener.Get (mapMarketButton).onClick += OnClickMarketButton;
		UIEventListener.Get (mapQuestButton).onClick += OnClickQuestButton;
		UIEventListener.Get (rankButton).onClick += OnClickRankButton;
		UIEventListener.Get (guideButton).onClick += OnClickGuideButton;
		UIEventListener.Get (mapCoinButton).onClick += OnClickCoinButton;
		UIEventListener.Get (marketCoinButton).onClick += OnClickCoinButton;
		UIEventListener.Get (customBallButton).onClick += OnClickCustomBallButton;

		UIEventListener.Get (saleReturnButton).onClick += OnClickSaleReturnButton;
		UIEventListener.Get (bonusReturnButton).onClick += OnClickBonusReturnButton;
		UIEventListener.Get (settingReturnButton).onClick += OnClickSettingReturnButton;
		UIEventListener.Get (questReturnButton).onClick += OnClickQuestReturnButton;
		UIEventListener.Get (mapReturnButton).onClick += OnClickMapReturnButton;
		UIEventListener.Get (guideReturnButton).onClick += OnClickGuideReturnButton;
		UIEventListener.Get (rankReturnButton).onClick += OnClickRankReturnButton;
		UIEventListener.Get (marketReturnButton).onClick += OnClickMarketReturnButton;
	}

	private void LoadData()
	{
		// Loads saved scene data and restores common data only on the first call; the static flag
		// makes later calls return at once.
		if (isDataLoaded)
			return;

		isDataLoaded = true;
		
		SceneData.LoadData();
		SceneData.RestoreCommonData();
	}

	void Start()
	{
		InitReceiver();

		// On small phones, music is switched off through SceneData.
		if (Performance.IsSmallPhone())
		{
			SceneData.SetMusic(false);
		}

		saleController.Init();
		questController.Init();

		// There are three entry paths: after a game over the rank screen opens, on the first start
		// of the run the main window shows, and otherwise the map opens directly.
		if (GameController.CurState == GameState.Over) {
			OnClickRankButton(rankButton);
			if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
			}
		} else if (isFirstStart) {
			isFirstStart = false;

			Platform.HideFakeLoading ();
			NGUITools.SetActive (mainWindow, true);
			NGUITools.SetActive (guideBackground, false);
			// The game state is set to Pause while the main menu shows.
			GameController.SetGameState (GameState.Pause);
			UIController.SetState (UIState.Main);

			// On Android for returning players, a ready daily bonus opens its window. Otherwise
			// the quest guide check runs, which needs the Main state set just above.
			if (!SceneData.IsFirstLogin && Application.platform == RuntimePlatform.Android) {
				if (UIBonus.IsBonusReady ()) {
					OnClickBonusButton (bonusWindow);
				} else {
					InitGuideQuest ();
				}
			}

			Platform.ShowFullScreenSmall();
			Platform.ShowFeatureView();

			Singleton<UIMoreGames>.Instance.Init();
			Singleton<UIQuestNotify>.Instance.Init();
			Platform.FlurrySend(FlurryEvent.adShow.ToString());

			if (Singleton<TweenCamera>.Instance) {
				Singleton<TweenCamera>.Instance.Play();
			}

			if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
			}
		} else {
			NGUITools.SetActive (mapWindow, true);
			Singleton<UIMap>.Instance.Init ();
			UIController.SetState (UIState.Map);

			if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
			}

			// The small full-screen view shows only while UIExtra's flag is set and escape is
			// enabled. The flag is then cleared, so it shows once per setting.
			if (UIExtra.isFullScreenSmallCouldShow && GameController.IsEscapeEnable) {
				Platform.ShowFullScreenSmall();
				UIExtra.isFullScreenSmallCouldShow = false;
				Platform.FlurrySend(FlurryEvent.adShow.ToString ());
			}
		}
	}

	void Update()
	{
		// The back key is ignored while escape is disabled, as guide steps do between their start
		// and end.
		if (Input.GetKeyDown(KeyCode.Escape) && GameController.IsEscapeEnable) {
			ReturnByEscapeKey ();
		}
	}

	/// <summary>
	/// Leaves the main window for the map, pausing the camera tween and hiding the small
	/// full-screen view.
	/// </summary>
	private void OnClickStartButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Singleton<UINotifyController>.Instance.DestroyNotify();
		if (Singleton<TweenCamera>.Instance) {
			Singleton<TweenCamera>.Instance.Pause();
		}

		Platform.HideFullScreenSmall();

		NGUITools.SetActive (mainWindow, false);
		NGUITools.SetActive (mapWindow, true);
		Singleton<UIMap>.Instance.Init();
		UIController.SetState (UIState.Map);

	}

	private void OnClickMapReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		// Acts only in Map state; the state passes through Loading before ReturnToMain sets Main.
		if (UIController.CurState == UIState.Map) {
			UIController.SetState(UIState.Loading);
			Platform.ShowFeatureView();
			ReturnToMain();
			if (Singleton<TweenCamera>.Instance) {
				Singleton<TweenCamera>.Instance.Recover();
			}
		}
	}

	/// <summary>
	/// Shows the main window in place of the map, reinitialises its widgets and sets Main before
	/// the quest guide check, which needs that state.
	/// </summary>
	public void ReturnToMain() {
		NGUITools.SetActive (mapWindow, false);
		Singleton<UINotifyController>.Instance.DestroyNotify();
		NGUITools.SetActive (mainWindow, true);
		NGUITools.SetActive (guideBackground, false);

		Singleton<UIMoreGames>.Instance.Init();
		Singleton<UIQuestNotify>.Instance.Init();
		UIController.SetState (UIState.Main);
		InitGuideQuest();
	}

	private void InitGuideQuest()
	{
		// Only in Main: the quest guide starts when the custom ball guide is done, the quest guide
		// is not, and questController reports that all quests are finished. The bonus check is
		// then scheduled 0.12 seconds later, whether or not the guide started.
		if (UIController.CurState == UIState.Main) {
			if (!SceneData.GetGuideFinished(GuideType.Quest) && SceneData.GetGuideFinished(GuideType.CustomBall)) {
				if (questController.IsAllFinished()) {
					Singleton<UIGuideController>.Instance.GuideStart(GuideType.Quest);
				}
			}
			StartCoroutine(DelayAction.Do(0.12f, () => OpenBonusWindowAfterQuestGuideFinished()));
		}
	}

	public void OnClickMoreGamesButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		SceneData.SetMoreGamesClickState();
		Platform.ShowMoreGames();
		Platform.FlurrySend(FlurryEvent.moreGamesClick.ToString ());
	}

	private void OnClickMoreGamesReturnButton()
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
	}

	/// <summary>
	/// Hides whichever of map or main is current before opening the market; the return handler uses
	/// PrevState to go back to it.
	/// </summary>
	private void OnClickMarketButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Platform.HideFeatureView();
		
		if (UIController.CurState == UIState.Map)
		{
			Singleton<UINotifyController>.Instance.DestroyNotify();
			NGUITools.SetActive (mapWindow, false);
		}
		else if (UIController.CurState == UIState.Main)
		{
			NGUITools.SetActive (mainWindow, false);
		}

		NGUITools.SetActive (marketWindow, true);
		UIController.SetState (UIState.Market);
	}

	private void OnClickMarketReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Singleton<UINotifyController>.Instance.DestroyNotify();

		NGUITools.SetActive (marketWindow, false);
		// PrevState picks the screen to go back to; for any other previous state, only the market
		// window is closed.
		if (UIController.PrevState == UIState.Map) {
			NGUITools.SetActive(mapWindow, true);
			Singleton<UIMap>.Instance.Init();
			Platform.ShowFeatureView();
			UIController.SetState (UIState.Map);
			
		} else if (UIController.PrevState == UIState.Main) {
			NGUITools.SetActive(mainWindow, true);
			NGUITools.SetActive (guideBackground, false);
			
			Singleton<UIMoreGames>.Instance.Init();
			Singleton<UIQuestNotify>.Instance.Init();
			Platform.ShowFeatureView();
			UIController.SetState(UIState.Main);
			InitGuideQuest();
		}
	}

	private void OnClickSettingButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(settingWindow, true);
		settingController.Init();
		UIController.SetState(UIState.Setting);
	}

	private void OnClickSettingReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(settingWindow, false);
		UIController.SetState(UIState.Main);
	}

	private void OnClickBonusButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		// A negative server time blocks the bonus window and shows message 1 of GameData.msg
		// instead.
		if (Platform.GetServerTime() >= 0) {
			Platform.HideFeatureView();
			NGUITools.SetActive(bonusWindow, true);
			bonusController.Init();
			UIController.SetState(UIState.Bonus);
		} else {
			Singleton<UINotifyController>.Instance.Notify(GameData.msg[1]);
		}
	}

	private void OnClickBonusReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(bonusWindow, false);
		Platform.ShowFeatureView();
		UIController.SetState(UIState.Main);
		InitGuideQuest();
	}

	private void OnClickQuestButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(questWindow, true);
		questController.UpdateUI();
		questController.SetNotify();
		Platform.FlurrySend(FlurryEvent.questClick.ToString());
		UIController.SetState(UIState.Quest);
	}

	private void OnClickQuestReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Singleton<UINotifyController>.Instance.DestroyNotify();

		NGUITools.SetActive(questWindow, false);
		// Only the UI state changes back here; no map or main window is reactivated. From Main,
		// the bonus check runs after 0.12 seconds.
		if (UIController.PrevState == UIState.Map) {
			UIController.SetState(UIState.Map);
			
		} else if (UIController.PrevState == UIState.Main) {
			UIController.SetState(UIState.Main);
			
			StartCoroutine(DelayAction.Do(0.12f, () => OpenBonusWindowAfterQuestGuideFinished()));
		}
	}

	private void OpenBonusWindowAfterQuestGuideFinished()
	{
		// Runs only on first open, once the quest guide is done. SetFirstOpen is called even when
		// no bonus is ready.
		if (SceneData.IsFirstOpen && SceneData.GetGuideFinished(GuideType.Quest)) {
			if (UIBonus.IsBonusReady ()) {
				OnClickBonusButton(bonusWindow);
			}
			SceneData.SetFirstOpen();
		}
	}

	public void OnClickSaleButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Platform.HideFeatureView();
		
		NGUITools.SetActive(saleWindow, true);
		saleController.UpdateUI();
		Platform.FlurrySend(FlurryEvent.limetedOfferClick.ToString());
		UIController.SetState(UIState.Sale);
	}

	private void OnClickSaleReturnButton(GameObject go)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Singleton<UINotifyController>.Instance.DestroyNotify();
		
		NGUITools.SetActive(saleWindow, false);
		Platform.ShowFeatureView();
		UIController.SetState(UIState.Main);
	}

	private void OnClickRankButton(GameObject button)
	{
		// From the map, the click sound plays and the map hides. From any other state, such as the
		// game-over path in Start, the feature view is shown instead.
		if (UIController.CurState == UIState.Map) { 
			Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
			Singleton<UINotifyController>.Instance.DestroyNotify ();
			NGUITools.SetActive (mapWindow, false);
		} else {
			Platform.ShowFeatureView();
		}
		NGUITools.SetActive(rankWindow, true);
		Platform.FlurrySend(FlurryEvent.rank.ToString(), FlurryEvent.rank.ToString(), UIMap.mapName[GetMapIndex()]);
		if (SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
		}
		UIController.SetState(UIState.Rank);
	}

	private int GetMapIndex() 
	{
		// A negative index, for example -1, becomes 0, so mapName is never indexed below zero.
		int index = UIMap.Current;
		if (index < 0)
			index = 0;
		return index;
	}

	/// <summary>
	/// Rank always returns to the map, whatever screen it was opened from.
	/// </summary>
	private void OnClickRankReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);

		NGUITools.SetActive (rankWindow, false);
		NGUITools.SetActive (mapWindow, true);
		Singleton<UIMap>.Instance.Init ();
		UIController.SetState (UIState.Map);
	}

	private void OnClickGuideButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Platform.HideFeatureView();
		Singleton<UINotifyController>.Instance.DestroyNotify ();
		NGUITools.SetActive(mapWindow, false);
		NGUITools.SetActive(guideWindow, true);
		tableGuideController.Init ();
		UIController.SetState(UIState.Guide);
		Platform.FlurrySend(FlurryEvent.tableGuide.ToString(), FlurryEvent.tableGuide.ToString(), UIMap.mapName[GetMapIndex()]);
	}

	private void OnClickGuideReturnButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(guideWindow, false);
		NGUITools.SetActive(mapWindow, true);
		Singleton<UIMap>.Instance.Init ();
		Platform.ShowFeatureView();
		UIController.SetState (UIState.Map);
	}

	private void OnClickCoinButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		CoinOpenWindow();
	}

	/// <summary>
	/// Opens the coin window only if it isn't already active. From Market,
	/// UIController.GetPrevState is called before Coin is set.
	/// </summary>
	public void CoinOpenWindow()
	{
		if (!NGUITools.GetActive(coinWindow)) {
			Platform.HideFeatureView();
			NGUITools.SetActive(coinWindow, true);
			Singleton<UICoin>.Instance.Init();
			if (UIController.CurState == UIState.Market) {
				UIController.GetPrevState();
			}
			UIController.SetState(UIState.Coin);
		}
	}

	public void OnClickCustomBallButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		// Skips the window setup when already in CustomBall state.
		if (UIController.CurState != UIState.CustomBall) {
			NGUITools.SetActive(customBallWindow, true);
			Singleton<UICustomBall>.Instance.Init();
			UIController.SetState(UIState.CustomBall);
		}
	}


	/// <summary>
	/// Shows the quit window; UIQuit is told whether the small full-screen exit view was ready and
	/// shown.
	/// </summary>
	private void QuitGameConfirm()
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		Platform.HideFeatureView();
		
		NGUITools.SetActive(quitGameWindow, true);
		if (Platform.IsFullScreenSmallReady()) {
			Singleton<UIQuit>.Instance.Init(true);
			Platform.ShowFullScreenExitSmall();
			Platform.FlurrySend(FlurryEvent.adShow.ToString());
		} else {
			Singleton<UIQuit>.Instance.Init(false);
		}
		UIController.SetState(UIState.Quit);
	}

	private void ReturnByEscapeKey()
	{
		// Each listed state maps to its return handler; Coin, CustomBall, Quit and other unlisted
		// states ignore the back key. In Main, Bonus and Map, a small full-screen view that is
		// showing is hidden first instead.
		switch (UIController.CurState) {
		case UIState.Main :
			if (Platform.IsFullScreenSmallShowing()) {
				Platform.HideFullScreenSmall();
			} else {
				QuitGameConfirm();
			}
			break;
		case UIState.Sale :
			OnClickSaleReturnButton(saleReturnButton);
			break;
		case UIState.Bonus:
			if (Platform.IsFullScreenSmallShowing()) {
				Platform.HideFullScreenSmall();
			} else {
				OnClickBonusReturnButton(bonusReturnButton);	
			}

			break;
		case UIState.Quest :
			OnClickQuestReturnButton(questReturnButton);
			break;
		case UIState.Setting :
			OnClickSettingReturnButton(settingReturnButton);
			break;
		case UIState.Map :
			if (Platform.IsFullScreenSmallShowing()) {
				Platform.HideFullScreenSmall();
			} else {
				// Passes mapWindow as the sender; the handler ignores its argument.
				OnClickMapReturnButton(mapWindow);
			}
			break;
		case UIState.Guide:
			OnClickGuideReturnButton(guideWindow);
			break;
		case UIState.Rank :
			OnClickRankReturnButton(rankReturnButton);
			break;
		case UIState.Market :
			OnClickMarketReturnButton(marketReturnButton);
			break;
		default :
			break;
		}
	}

	private void InitReceiver()
	{
		// Cancels all pending notifications if the stored setting returns true, then schedules the
		// HintLogin notification with the flag set to false.
		if (SceneData.GetNotification (false)) {
			Platform.CancleAllNotification ();
		}
		Platform.SetNotification(Notification.HintLogin, false, 0,
			Notification.HintLogin + string.Empty, Platform.notification[1]);
	}
	
	private void OnApplicationQuit()
	{
		// The DailyBonus notification flag is true only when GetBonusDayCount is negative; common
		// data is saved afterwards.
		if (Platform.GetBonusDayCount () < 0) {
			Platform.SetNotification (Notification.DailyBonus, true, 0, Notification.DailyBonus + string.Empty, Platform.notification [0]);
		} else {
			Platform.SetNotification (Notification.DailyBonus, false, 0, Notification.DailyBonus + string.Empty, Platform.notification [0]);
		}

		SceneData.SaveCommonData();
		SceneData.SetFirstOpen();
	}

	void OnApplicationFocus(bool isFocus)
	{
		// Losing focus schedules the DailyBonus notification the same way as quitting does;
		// regaining focus cancels notifications 0 and 1.
		if (isFocus == false) {
			Debuger.Log("onApplicationFoucs hide");

			if (Platform.GetBonusDayCount () < 0) {
				Platform.SetNotification (Notification.DailyBonus, true, 0, Notification.DailyBonus + string.Empty, Platform.notification [0]);
			} else {
				Platform.SetNotification (Notification.DailyBonus, false, 0, Notification.DailyBonus + string.Empty, Platform.notification [0]);
			}
		} else {
			Debuger.Log("onApplicationFoucs show");
			Platform.CancleNotification(0);
			Platform.CancleNotification(1);
		}
	}
}
