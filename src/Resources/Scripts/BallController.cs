/*
 * Owns the player's ball and the clone balls for the current map, and drives starting, restarting
 * and resuming a scene. Awake finds the ball by tag, records its start position, parent and
 * interpolation, and works out the map index and revive velocity. The first Update then loads or
 * resumes the scene once. Clones are copies of the ball's parent object, launched from
 * reviveTransform and tracked in two parallel arrays, while num counts the balls in play,
 * including the main one.
 */
using UnityEngine;

public class BallController : Singleton<BallController> {

	/// <summary>
	/// Cap on num in GenerateClone, and the size of both clone arrays.
	/// </summary>
	public const 	int 	maxNum 		= 3;
	private const 	string 	ballTag 	= "Ball";
	private const 	string 	cloneTag 	= "Clone";
	private const 	string 	welcomeMsg  = "WELCOME";

//	private vars
	private GameObject ballWithShadow;
	private GameObject ball;

	private Vector3 initPosition;
	public Vector3 InitPosition {
		get {
			return initPosition;
		}
	}

	private Transform ballTransform;
	public Transform BallTransform {
		get {
			return ballTransform;
		}
	}

	public Transform reviveTransform;
	public Transform targetTransform;
	
	int current;
	public int Current {
		get {
			return current;
		}
	}

	RigidbodyInterpolation interpolationType;
	public RigidbodyInterpolation InterpolationType {
		get {
			return interpolationType;
		}
	}

	/// <summary>
	/// Balls in play counting the main ball. Awake and Reset set it to 1.
	/// </summary>
	int num = 1;
	public int Num {
		get {
			return num;
		}
		set {
			num = value;
		}
	}

	private Rigidbody ballRigidbody;
	// clone ball
	private GameObject[] cloneWithShadow = new GameObject[maxNum];
	private GameObject[] clone = new GameObject[maxNum];
	private Viewport	 viewport;

	public GameObject Ball {
		get {
			return ball;
		}
	}
	public bool IsBallLost {
		get;
		set;
	}
	
	// first guide
	private GameObject firstGuide;
	public GameObject FirstGuide {
		get {
			return firstGuide;
		}
	}
	/// <summary>
	/// False on each new controller, so the first Update runs LoadNewScene exactly once.
	/// </summary>
	private bool isDataHandledAfterNewSceneLoaded;
	private Object firstGuidePrefab;

	protected BallController() {
	}

	public override void Awake() {
		// Frees assets left unused before the controller sets itself up.
		Resources.UnloadUnusedAssets();
		base.Awake();
		TransformController.Reset();
		num = 1;
		Debuger.Log( "ball controller awake..." );
		// Needs an object tagged Ball that has a parent. If FindWithTag returns null, the next
		// line throws a NullReferenceException.
		ball = GameObject.FindWithTag( ballTag );
		ballTransform  = ball.transform;
		initPosition   = ballTransform.position;
		ballWithShadow = ballTransform.parent.gameObject;
		ballRigidbody  = ball.rigidbody;
		interpolationType    = ballRigidbody.interpolation;

		// When there is no UIMap, the map index is read from the last character of the level name,
		// so a level name ending in 2 gives map 2.
		if( !Singleton<UIMap>.Instance ) {
			string fileName = Application.loadedLevelName;
			current = fileName[ fileName.Length-1 ] - '0';
			SceneData.Current = current;
		}
		else {
			current = UIMap.Current;
		}
        // Only reviveVelocity[current] is ever read. On map 1 it is 10 times the offset from
        // targetTransform to reviveTransform, and on other maps it is Vector3.down. current must
        // be below GameController.mapNum (4) or indexing throws.
        for (int i = 0; i < GameController.mapNum; i++) {
            if (current == 1) {
				reviveVelocity[ current ] = 10f*( reviveTransform.position - targetTransform.position );
            }
            else {
				reviveVelocity[ i ] = Vector3.down;
            }
        }
	}

	private static bool isStart = true;
	public static bool IsStart {
		get {
			return isStart;
		}
	}

	void Start() {
		Debuger.Log( "ballController started, current map: " + current );
		Singleton<MatController>.Instance.SetMaterial();

		// The first-time guide only appears on map 0, when both UIMap.Current and current are 0
		// and the guide is not yet marked finished. It also hides the extras buttons.
		if( !SceneData.GetGuideFinished( GuideType.FirstGuide ) 
		&&   UIMap.Current == 0  
		&& current == 0 ) {
			firstGuidePrefab = Resources.Load( "FirstGuide/FirstGuide" );
			firstGuide = Instantiate( firstGuidePrefab ) as GameObject;
			UIController.SetState( UIState.GuideInGame );
			Singleton<UIExtra>.Instance.SetExtrasUIButton( false );
		}
	}

	/// <summary>
	/// Dropping both references lets UnloadUnusedAssets free the loaded prefab.
	/// </summary>
	public void UnloadFirstGuide() {
		Destroy( FirstGuide );
		firstGuide = null;
		firstGuidePrefab = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Destroys each clone's parent object and frees its slot. The main ball is not touched.
	/// </summary>
	public void Reset() {
		num = 1;
		for( int i=0; i<maxNum; i++ ) {
			if( cloneWithShadow[ i ] != null ) {
				Destroy( cloneWithShadow[ i ] );
				cloneWithShadow[ i ] = null;
				clone[i] = null;
			}
		}
	}

	public GameObject GetClone( int i ) {
		return clone[i];
	}

	/// <summary>
	/// Frees the slot so GenerateClone can fill it again.
	/// </summary>
	public void DestroyClone( int i ) {
		clone[ i ] = null;
	}

   /// <summary>
   /// Follows the main ball while it is active or num is 0. Otherwise it follows the first active
   /// clone, and falls back to the main ball if there is none.
   /// </summary>
   public Transform GetTargetToFollow() {
		if( ball.active || num == 0 ) {
			return ball.transform;
		}
		else{
			for( int i=0; i<maxNum; i++ ) {
				if( clone[ i ] != null && clone[ i ].active ) {
					return clone[ i ].transform;	
				}
			}
		}
		return ball.transform;
    }

	public int GenerateClone() {
		return GenerateClone( false );
	}

	/// <summary>
	/// Returns 1 when num has already reached maxNum. A paid clone with no MultiNum left opens the
	/// market for MultiBall and returns -1. Otherwise one MultiNum is spent and saved, and the
	/// method returns 0. Starting from num 1, two clones can be made before the cap.
	/// </summary>
	public int GenerateClone( bool isFree ) {
		if( num >= maxNum ) {
			return 1;
		}

		if( !isFree ) {
			if( GameController.MultiNum <= 0 ) {
				UIMarket.BuyExtra( (int)ExtraType.MultiBall );
				return -1;
			}
			GameController.MultiNum--;
			SceneData.SaveCommonData();
			Singleton<UIExtra>.Instance.QuestNotify( 2 );
		}

		Singleton<SoundManager>.Instance.Play( Sound.EXTRA_BALL );
		num++;
		if( num > 1 ) {
			Singleton<CameraController>.Instance.SetViewportToFulling();
		}
		// Fills the first null slot. If none is free, num still rises but no clone is made.
		for( int i=0; i<maxNum; i++ ) {
			if( clone[ i ] == null ) {
				cloneWithShadow[ i ] = (GameObject)Instantiate( ballWithShadow );	
				clone[ i ] = cloneWithShadow[ i ].transform.Find( "Ball" ).gameObject;
				// The copy starts dynamic at reviveTransform with this map's revive velocity. It
				// is retagged from Ball to Clone so it no longer carries the main ball's tag.
				clone[ i ].rigidbody.isKinematic = false;
				clone[ i ].rigidbody.position = reviveTransform.position;
				clone[ i ].rigidbody.velocity = reviveVelocity[ current ];
				clone[ i ].tag = cloneTag;
				Debuger.Log( "clone " + i + " added, ball num = " + num );
				break;
			}
		}
		return 0;
	}

	/// <summary>
	/// Rebuilds a clone in a given slot from saved position and velocity, writing over that slot's
	/// entries. num is left unchanged, so the camera only switches if num already exceeds 1.
	/// </summary>
	public void RestoreClone( int index, Vector3 pos, Vector3 velo, bool isKinematic ) {
		cloneWithShadow[ index ] = (GameObject)Instantiate( ballWithShadow );	
		clone[ index ] = cloneWithShadow[ index ].transform.Find( "Ball" ).gameObject;
		clone[ index ].rigidbody.isKinematic = isKinematic;
		clone[ index ].rigidbody.position = pos;
		clone[ index ].rigidbody.velocity = velo;
		clone[ index ].tag = cloneTag;
		if( num > 1 ) {
			Singleton<CameraController>.Instance.SetViewportToFulling();
		}
	}

	/// <summary>
	/// Same as above, with the clone always dynamic.
	/// </summary>
	public void RestoreClone( int index, Vector3 pos, Vector3 velo ) {
		cloneWithShadow[ index ] = (GameObject)Instantiate( ballWithShadow );	
		clone[ index ] = cloneWithShadow[ index ].transform.Find( "Ball" ).gameObject;
		clone[ index ].rigidbody.isKinematic = false;
		clone[ index ].rigidbody.position = pos;
		clone[ index ].rigidbody.velocity = velo;
		clone[ index ].tag = cloneTag;
		if( num > 1 ) {
			Singleton<CameraController>.Instance.SetViewportToFulling();
		}
	}


	/// <summary>
	/// Restores the turn state and moves the main ball back to where it started.
	/// </summary>
	public void RestoreBall() {
		Singleton<TurnController>.Instance.Restore();
		TransformController.Move( ballRigidbody, initPosition );
		Debug.Log( "restore ball" );
	}

	/// <summary>
	/// Deferred to the first Update, by which point Start has run on the scene's objects. The
	/// welcome text is shown again one second later.
	/// </summary>
	void Update() {
		if( !isDataHandledAfterNewSceneLoaded ) {
			isDataHandledAfterNewSceneLoaded = true;

			LoadNewScene();
            StartCoroutine( DelayAction.Do( 1f, () => {
                Singleton<UIDisplayBoard>.Instance.SetAlphaText(welcomeMsg);
            }));
		}
	}

	/// <summary>
	/// Restarts the current map in place. With UIMap.IsResume set, it resumes saved data instead.
	/// Otherwise it resets transforms, lights, score, clones, camera and each present singleton,
	/// then sets Playing, restarts the music and plays the welcome.
	/// </summary>
	public void LoadCurrentScene() {
		TransformController.Reset();
		if( UIMap.IsResume ) {
			UIMap.IsResume = false;
			ResumeScene();
		}
		else{
			TransformController.ContinueAll();
			// FindObjectsOfType only returns active objects, so inactive lights keep their state.
			Flicker[] flickers = FindObjectsOfType( typeof(Flicker) ) as Flicker[];
			foreach( Flicker flicker in flickers ) {
				flicker.Reset();
			}
			TransformController.Move( ballRigidbody, initPosition );
			Singleton<UIDisplayBoard>.Instance.Init();
			GameController.Reset();
			Reset();
			IsBallLost = false;
			Singleton<CameraController>.Instance.Reset();
			Singleton<ReadyGo>.Instance.Reset();
			Singleton<ExtraLife>.Instance.Reset();
			if( Singleton<ReviveDoor>.Instance ) {
				Singleton<ReviveDoor>.Instance.Reset();
			}
			Singleton<MissionController>.Instance.Reset();
			if( Singleton<TigerInit>.Instance ) {
				Singleton<TigerInit>.Instance.Reset();
			}
			// BadMan is only reset on maps that have a FireController.
			if( Singleton<FireController>.Instance ) {
				Singleton<FireController>.Instance.Reset();
				Singleton<BadMan>.Instance.Reset();
			}
			Singleton<UIExtra>.Instance.Reset();
			Singleton<UIExtra>.Instance.ActivateShakeWindow( false );
			TransformController.Resume( ballRigidbody, Vector3.down );				

			GameController.SetGameState( GameState.Playing );
			if( UIController.CurState != UIState.GuideInGame ) {
				UIController.SetState( UIState.Playing );
			}
			if( SingletonDontDestroyOnLoad<MusicManager>.Instance ) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic( false );
				SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic( true );
			}
			Singleton<SoundManager>.Instance.Play( Sound.WELCOME );
			Singleton<UIDisplayBoard>.Instance.SetAlphaText( welcomeMsg );
		}
	}

	/// <summary>
	/// First-frame start for a freshly loaded scene. It skips the resets LoadCurrentScene performs
	/// and only sets up the display, states and music.
	/// </summary>
	private void LoadNewScene() {
		if( UIMap.IsResume ) {
			UIMap.IsResume = false;
			ResumeScene();
		}
		else{
			Singleton<UIDisplayBoard>.Instance.Init();
			GameController.SetGameState( GameState.Playing );
			// Leaves the guide UI up if Start opened it.
			if( UIController.CurState != UIState.GuideInGame ) {
				UIController.SetState( UIState.Playing );
			}
			if( SingletonDontDestroyOnLoad<MusicManager>.Instance ) {
				SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic( true );
			}
		}
	}

    /// <summary>
    /// Restores saved data, then ReadyGo and ExtraLife, and sets the UI to Playing without checking
    /// for the guide.
    /// </summary>
    private void ResumeScene() {
        SceneData.RestoreData();
        Singleton<ReadyGo>.Instance.Restore();
        Singleton<ExtraLife>.Instance.Restore();
        Singleton<UIDisplayBoard>.Instance.Init();

        Debuger.Log("data resumed.");
        GameController.SetGameState(GameState.Playing);
        UIController.SetState(UIState.Playing);

        if( SingletonDontDestroyOnLoad<MusicManager>.Instance ) {
            SingletonDontDestroyOnLoad<MusicManager>.Instance.Recover();
            SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
        }
    }
	
	/// <summary>
	/// One entry per map, filled in Awake.
	/// </summary>
	Vector3[] reviveVelocity = new Vector3 [ GameController.mapNum ];
	public Vector3 GetReviveVelocity() {
		return reviveVelocity[ current ];
	}
}
