/*
 * Drives the selection screen for four maps. Awake wires the buttons. Init closes the pop-ups,
 * initialises the chest controller, highlights and centres the stored map, and starts the first
 * unfinished guide step 0.1 s later. The selection lives in statics (current, previous, isResume),
 * so it persists across scene loads and other screens read it. UpdateIndex is where the selection
 * changes, and it then calls UpdateButton to refresh the arrows, the lock button and the
 * resume/restart labels. Buying goes through UIMarket.BuyMap. Playing stores current in
 * GameData.nextScene and then loads the Loading scene.
 */
using UnityEngine;

public class UIMap : Singleton<UIMap>
{
	/// <summary>
	/// Every per-map array here (mapTrans, indexButton, indexHighlightGO, indexUISpirate and both
	/// sprite-name arrays) is indexed by map number 0..3, so each needs four entries.
	/// </summary>
	private const int mapNum = 4;
	private const string playText = "Play";
	private const string resumeText = "Resume";
	private const string buyText = "Buy";

	//PlayBar
	public UILabel resumeLabel;
	public UILabel restartLabel;
	public GameObject resumeButton;
	public GameObject restartButton;
	public UIButton restartUIButton;
	public GameObject rankButton;

	private Rigidbody ball;
	private Vector3 initPosition;

	//Map
	public UICenterOnChild mCenterOnChild;
	public UIScrollView mScrollView;
	/// <summary>
	/// Goes true when a drag is first seen and false once the drag ends. The centred map is
	/// therefore read once per drag, not on every frame.
	/// </summary>
	bool isIndexUpdating = false;
	public Transform[] mapTrans;
	public GameObject[] indexButton;
	public GameObject[] indexHighlightGO;
	public UISprite[] indexUISpirate;
	/// <summary>
	/// Entry i is tab i's sprite while selected; otherIndexSprite holds the same tab's unselected
	/// sprite.
	/// </summary>
	string[] highlightIndexSprite = new string[]{"ui_tap_00", "ui_tap_10", "ui_tap_20", "ui_tap_30"};
	string[] otherIndexSprite = new string[]{"ui_tap_01", "ui_tap_11", "ui_tap_21", "ui_tap_31"};

	public GameObject buyMapWindow;
	public UILabel buyMapLabel;
	public GameObject buyMapYesButton;
	public GameObject buyMapNoButton;
	public GameObject buyMapCloseButton;
	public GameObject chestDescriptionButton;
	public GameObject chestDescriptionWindow;
	public GameObject chestDescriptionOkButton;
	public GameObject chestDescriptionCloseButton;
	//extra
	public GameObject scrollViewPanel;
	public GameObject prevButton;
	public GameObject nextButton;
	public GameObject lockButton;

	public GameObject guideMapBackground;
	int price = 1000;
	float minAlpha = 0.3f;

	public static readonly string[] mapName = new string[] {"Pirate", "Frozen", "Magic", "Westbar"};
	public static readonly Vector3[] gravity = new Vector3[]{
		new Vector3(0f, -5f, -1f),
		new Vector3(0f, -5f, -1f),
		new Vector3(0f, -5f, -1f),
		new Vector3(0f, -5f, -1f),
	};

	/// <summary>
	/// Starts at 0. previous stays -1 until the first real change, which tells UpdateIndex there is
	/// no old tab to clear.
	/// </summary>
	static int current = 0;
	static int previous = -1;
	/// <summary>
	/// Set by LoadScene: true when Resume was chosen with lives left, false for a fresh start.
	/// </summary>
	static bool isResume = false;

	public static int Current{
		get {return current;}
	}
	public static int Previous{
		get {return previous;}
	}
	public static bool IsResume{
		get{return isResume;}
		set{isResume = value;}
	}

	public override void Awake ()
	{
		base.Awake ();

		UIEventListener.Get(resumeButton).onClick += OnClickResumeButton;
		UIEventListener.Get(restartButton).onClick += OnClickRestartButton;
		UIEventListener.Get(buyMapYesButton).onClick += OnClickBuyMapYesButton;
		UIEventListener.Get(buyMapNoButton).onClick += OnClickBuyMapNoButton;
		UIEventListener.Get(buyMapCloseButton).onClick += OnClickBuyMapNoButton;
		UIEventListener.Get(chestDescriptionButton).onClick += OnClickChestDescriptionButton;
		UIEventListener.Get(chestDescriptionOkButton).onClick += OnClickChestGuideOkButton;
		UIEventListener.Get(chestDescriptionCloseButton).onClick += OnClickChestGuideOkButton;

		UIEventListener.Get(indexButton[0]).onClick += OnClickIndexZeroButton;
		UIEventListener.Get(indexButton[1]).onClick += OnClickIndexOneButton;
		UIEventListener.Get(indexButton[2]).onClick += OnClickIndexTwoButton;
		UIEventListener.Get(indexButton[3]).onClick += OnClickIndexThreeButton;

		UIEventListener.Get(prevButton).onClick += OnClickPrevButton;
		UIEventListener.Get(nextButton).onClick += OnClickNextButton;
		UIEventListener.Get(lockButton).onClick += OnClickLockButton;
	}

	public void Init(){
		NGUITools.SetActive(guideMapBackground, false);
		NGUITools.SetActive(buyMapWindow, false);
		NGUITools.SetActive(chestDescriptionWindow, false);

		Singleton<UIChestController>.Instance.Init();

		// All highlights are hidden first, because UpdateIndex clears only the tab stored in
		// previous and not any others.
		for(int i = 0; i < mapNum; i++){
			NGUITools.SetActive(indexHighlightGO[i], false);
		}

		UpdateIndex(current);
		mCenterOnChild.CenterOn(mapTrans[current]);

		StartCoroutine(DelayAction.Do(0.1f, delegate() {
			InitGuide();
		}));
	}

	/// <summary>
	/// Checks the guide steps in a fixed order and acts only on the first unfinished one:
	/// ClickPlayButton, TapChallenge, UnlockChest, OpenChest, CustomBall, then BuyMap. A later step
	/// waits even when its own conditions hold. The middle three also require FirstGuide, and
	/// OpenChest also requires ClickPlayAgain and chest 0 in OpenNow.
	/// </summary>
	void InitGuide(){
		if(!SceneData.GetGuideFinished(GuideType.BuyMap)){
			if(!SceneData.GetGuideFinished(GuideType.ClickPlayButton)){
				Singleton<UIGuideController>.Instance.GuideStart(GuideType.ClickPlayButton);
			}else if(!SceneData.GetGuideFinished(GuideType.TapChallenge)){
				if(SceneData.GetGuideFinished(GuideType.FirstGuide))
					Singleton<UIGuideController>.Instance.GuideStart(GuideType.TapChallenge);
			}else if(!SceneData.GetGuideFinished(GuideType.UnlockChest)){
				if((SceneData.GetGuideFinished(GuideType.FirstGuide)
					&& UIChestController.GetChestState(0) != ChestState.None)){
					Singleton<UIGuideController>.Instance.GuideStart(GuideType.UnlockChest);
				}
			}else if(!SceneData.GetGuideFinished(GuideType.OpenChest)){
				if(SceneData.GetGuideFinished(GuideType.FirstGuide)
					&& SceneData.GetGuideFinished(GuideType.ClickPlayAgain)
					&& UIChestController.GetChestState(0) == ChestState.OpenNow){
					Singleton<UIGuideController>.Instance.GuideStart(GuideType.OpenChest);
				}
			}else if(!SceneData.GetGuideFinished(GuideType.CustomBall)){
				if(!UICustomBall.GetMatLock(0)){
					Singleton<UIGuideController>.Instance.GuideStart(GuideType.CustomBall);
				}
			}else if(!SceneData.GetGuideFinished(GuideType.BuyMap)){
				CheckBuyMapGuide();
			}
		}
	}

	/// <summary>
	/// Starts the MoveMap guide only while map 1 is locked, coins are at least price (1000), BuyMap
	/// is unfinished, the map screen is showing and map 0 is selected. For example, 999 coins
	/// starts nothing.
	/// </summary>
	public void CheckBuyMapGuide(){
		if(SceneData.GetMapLock(1) && GameController.CoinNum >= price
			&& !SceneData.GetGuideFinished(GuideType.BuyMap) 
			&& UIController.CurState == UIState.Map && current == 0){
			Singleton<UIGuideController>.Instance.GuideStart(GuideType.MoveMap);
		}
	}

	/// <summary>
	/// False until the first Update, which recentres the scroll view on the current map once more.
	/// </summary>
	bool isRecentered = false;
	void Update(){
		if(UIController.CurState == UIState.Map){
			if(mScrollView.isDragging && !isIndexUpdating){
				isIndexUpdating = true;
			}
			// A drag counts as finished on the first frame where isDragging is false after being
			// true. The new index is then read from the centred child.
			if(isIndexUpdating && !mScrollView.isDragging){
				UpdateIndex(GetIndex());
				isIndexUpdating = false;
			}
		}
		// Escape closes whichever pop-up the UI state marks as open, through the same handler as
		// that pop-up's button.
		if(Input.GetKeyDown(KeyCode.Escape) && GameController.IsEscapeEnable){
			if(UIController.CurState == UIState.BuyMap){
				OnClickBuyMapNoButton(buyMapWindow);
			}else if(UIController.CurState == UIState.ChestGuide){
				OnClickChestGuideOkButton(chestDescriptionOkButton);
			}
		}

		if(!isRecentered){
			isRecentered = true;
			mCenterOnChild.CenterOn(mapTrans[current]);
		}
	}


	void OnClickIndexZeroButton(GameObject button){
		MoveToIndex(0);
	}
	void OnClickIndexOneButton(GameObject button){
		MoveToIndex(1);
	}
	void OnClickIndexTwoButton(GameObject button){
		MoveToIndex(2);
	}
	void OnClickIndexThreeButton(GameObject button){
		MoveToIndex(3);
	}
	void OnClickPrevButton(GameObject button){
		int index = current - 1;
		if(index >= 0){
			MoveToIndex(index);
		}
	}
	void OnClickNextButton(GameObject button){
		int index = current + 1;
		// 3 is the last map index, mapNum - 1.
		if(index <= 3){
			MoveToIndex(index);
		}
	}
	/// <summary>
	/// The selection is updated first, so that the centring targets the new current map.
	/// </summary>
	void MoveToIndex(int index){
		UpdateIndex(index);
		mCenterOnChild.CenterOn(mapTrans[current]);
	}

	/// <summary>
	/// Takes the map number from the last character of the centred child's name, so each child's
	/// name must end in its digit. For example, a name ending in '2' gives '2' - '0' = 2. Any other
	/// final character gives a value outside 0..9.
	/// </summary>
	int GetIndex(){
		string s = mCenterOnChild.centeredObject.name;
		return s[s.Length-1] - '0';
	}

	/// <summary>
	/// Only a real change moves current into previous, writes SceneData.Current and, on map 0,
	/// checks the buy guide. The same index only refreshes the tabs and buttons. Example: at 1,
	/// UpdateIndex(2) sets previous 1 and current 2, lights tab 2 and gives tab 1 its plain sprite.
	/// </summary>
	void UpdateIndex(int index){
		if(current != index){
			previous = current;
			current = index;
			SceneData.Current = current;


			if(current == 0){
				CheckBuyMapGuide();
			}
		}

		indexUISpirate[current].spriteName = highlightIndexSprite[current];
		if(!NGUITools.GetActive(indexHighlightGO[current])){
			NGUITools.SetActive(indexHighlightGO[current], true);
		}

		if(previous >= 0){
			if(NGUITools.GetActive(indexHighlightGO[previous])){
				NGUITools.SetActive(indexHighlightGO[previous], false);
			}
			indexUISpirate[previous].spriteName = otherIndexSprite[previous];
		}

		UpdateButton();
	}

	/// <summary>
	/// Sets the arrows from current (no prev at 0, no next at 3). With no lock and lives &gt; 0,
	/// the label reads Resume and restart is enabled. With no lock and no lives, it reads Play and
	/// restart is disabled and dimmed to minAlpha. When locked, the lock button shows, the label
	/// reads Buy and restart is disabled.
	/// </summary>
	void UpdateButton(){
		//next prev button
		NGUITools.SetActive(prevButton, current > 0);
		NGUITools.SetActive(nextButton, current < mapNum-1);

		if(!SceneData.GetMapLock()){
			if(NGUITools.GetActive(lockButton)){
				NGUITools.SetActive(lockButton, false);
			}

			if(SceneData.GetLife() > 0){
				resumeLabel.text = resumeText;
				restartUIButton.isEnabled = true;
				restartLabel.alpha = 1f;
			}else{
				resumeLabel.text = playText;
				restartUIButton.isEnabled = false;
				restartLabel.alpha = minAlpha;
			}
		} else {
			if(!NGUITools.GetActive(lockButton)){
				NGUITools.SetActive(lockButton, true);
			}

			resumeLabel.text = buyText;
			restartUIButton.isEnabled = false;
			restartLabel.alpha = minAlpha;
		}

		if(current >= 0){
			Singleton<UIChestController>.Instance.UpdateChestGuide();
		}
	}

	/// <summary>
	/// Opens the buy prompt only if the map is locked. For map 1 it reads "Would you like to spend
	/// 1000 to buy the table Frozen ?". The BuyMap state lets Escape close the prompt.
	/// </summary>
	void OnClickLockButton(GameObject go){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		if(SceneData.GetMapLock()) {
			NGUITools.SetActive(buyMapWindow, true);
			buyMapLabel.text = "Would you like to spend "+price+" to buy the table "+mapName[current]+" ?";
			UIController.SetState(UIState.BuyMap);
		}
	}

	/// <summary>
	/// The button acts as Buy, Resume or Play, matching the label that UpdateButton set. Only the
	/// Play path logs an enter event.
	/// </summary>
	void OnClickResumeButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		if(SceneData.GetMapLock()) {
			NGUITools.SetActive(buyMapWindow, true);
			buyMapLabel.text = "Would you like to spend "+price+" to buy the table "+mapName[current]+" ?";
			UIController.SetState(UIState.BuyMap);
		}else{
			if(SceneData.GetLife() > 0) {
				LoadScene(true);
			}
			else{
				LoadScene(false);
				FlurrySendEnter();
			}
		}
	}

	void OnClickRestartButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		LoadScene(false);
		FlurrySendEnter();
	}

	/// <summary>
	/// The state is kept in the static isResume, and current is handed over through
	/// GameData.nextScene. Game and UI states are set to Loading and the music is stopped before
	/// the Loading scene is loaded.
	/// </summary>
	void LoadScene(bool state){
		GameController.SetGameState(GameState.Loading);
		UIController.SetState(UIState.Loading);
		Platform.HideFeatureView();
		isResume = state;
		if(SingletonDontDestroyOnLoad<MusicManager>.Instance) {
			SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(false);
		}
		GameData.nextScene = current;
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// On success the prompt closes and UpdateButton runs again, so the lock button and the Buy
	/// label give way. If coins are short, BuyMap opens the coin window and the prompt stays open.
	/// </summary>
	void OnClickBuyMapYesButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		bool isBought = UIMarket.BuyMap(current, price);
		if(isBought){
			NGUITools.SetActive(buyMapWindow, false);
			UIController.SetState(UIState.Map);
			UpdateButton();
		}
	}
	void OnClickBuyMapNoButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(buyMapWindow, false);
		UIController.SetState(UIState.Map);
	}

	void OnClickChestDescriptionButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		if(UIController.CurState == UIState.Map){
			NGUITools.SetActive(chestDescriptionWindow, true);
			UIController.SetState(UIState.ChestGuide);
		}
	}

	void OnClickChestGuideOkButton(GameObject button){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		NGUITools.SetActive(chestDescriptionWindow, false);
		UIController.SetState(UIState.Map);
	}
	
	/// <summary>
	/// The first enter is logged as levelFirstStart and recorded in SceneData; every later one is
	/// logged as an enter event.
	/// </summary>
	void FlurrySendEnter(){
		if(!SceneData.IsFirstEnter) {
			Platform.FlurrySend("LevelEvent", "lelveEnter", mapName[current]);
		}else{
			SceneData.SetFirstEnter();
			Platform.FlurrySend("LevelEvent", "levelFirstStart", mapName[current]);
		}
	}
}
