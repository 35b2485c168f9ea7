/*
 * Keeps the game's saved state in static fields and stores it in PreviewLabs.PlayerPrefs under
 * string keys. Each of four maps has its own slots, and many keys are built as prefix plus map
 * index. LoadData reads every key into the fields once. RestoreData then pushes the values for map
 * `current` into the live scene: GameController, the singletons and Camera.main. SaveData works
 * the other way: it reads the live scene for `current` into the fields and keys, then flushes. The
 * smaller setters each write and flush one flag or setting.
 */
using UnityEngine;
using System;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class SceneData
{
	/// <summary>
	/// Set on the first LoadData, so later calls return at once; keys written to disk afterwards
	/// reach the fields only through the setters in this class.
	/// </summary>
	private static bool isInit = false;
	/// <summary>
	/// Sizes every per-map array, so valid map indexes, including `current`, are 0 to 3.
	/// </summary>
	private const int mapNum = 4;
	/// <summary>
	/// Sizes doorName, which SetDoor indexes by the count of Door-tagged objects, so a scene may
	/// hold at most ten of them.
	/// </summary>
	private const int maxDoorNum = 10;
	
	private static int coinNum;
	private const string COIN_NUM = "cNN";
	
	private static int saverNum;
	private const string SAVER_NUM = "srBx";
	
	private static int extraNum;
	private const string EXTRA_NUM = "eaBl";
	
	private static int multiNum;
	private const string MULTI_NUM = "mlBl";
	
	private static int doubleScoreNum;
	private const string DOUBLE_NUM = "dbSc";
	
	/// <summary>
	/// The map slot that SaveData, RestoreData and the no-argument getters act on; it is not
	/// stored, so callers must set it before those calls.
	/// </summary>
	private static int current = 0;
	public static int Current
	{
		get { return current; }
		set { current = value; }
	}

	private const string IS_MAP_LOCK = "isMPLK";
	
	/// <summary>
	/// Golden-time keys carry no map index; only map 0 reads and writes them, and the arrays below
	/// hold one entry per saved golden time.
	/// </summary>
	private const string GOLDEN_TIME_NUM = "gTN";
	private static int goldenTimeNum;
	private static int[] goldenTimeCountTime;
	private static int[] goldenTimeMaxTime;
	private static int[] goldenTimeMultiply;
	
	// sound setting
	private static bool isSoundOn;
	private const string IS_SOUND_ON = "isSoundOn";
	
	private static bool isMusicOn;
	private const string IS_MUSIC_ON = "isMusicOn";
	
	private static bool isNotificationOn;
	private const string IS_NOTIFICATION_ON = "isNotificationOn";

	
	private const string VIEWPORT_GLOBAL = "gbVp";
	private static int viewportGlobal;

	private const string curVersion = "v1";
	private const string VERSION = "version";
	
	/// <summary>
	/// True once a save for that map was written; LoadData reads a map's other keys only when it is
	/// true, and RestoreData does nothing when it is false.
	/// </summary>
	private static bool[] loadedState = new bool[mapNum];
	private const string LOADED_STATE = "ldSt_";
	private static long[] score = new long[mapNum];
	private const string SCORE = "sce_";
	private static int[] multiply = new int[mapNum];
	private const string MULTIPLY = "mltp_";
	private static int[] life = new int[mapNum];
	private const string LIFE = "lf_";
	
	private static bool[] isDoubled = new bool[mapNum];
	private const string IS_DOUBLED = "isDBS_";
	private static int[] doubleScoreCountTime = new int[mapNum];
	private const string DOUBLESCOE_COUNTTIME = "dbsct_";
	
	// One ball in stage.
	public static bool[] ballState = new bool[mapNum];
	private const string BALL_STATE = "blSt_";
	// All balls(include clone) num in stage.
	public static int[] ballNum = new int[mapNum];
	private const string BALL_NUM = "blNm_";
	// All balls position and velocity in stage.
	public static Vector3[][] position = new Vector3[mapNum][];
	public static Vector3[][] velocity = new Vector3[mapNum][];
	private const string POSITION = "position_";
	private const string VELOCITY = "velocity_";
	// Viewport.
	private static int[] viewport = new int[mapNum];
	private const string VIEWPORT = "vwpt_";
	// Camera position rotation scale.
	private static Vector3[] cameraPosition = new Vector3[mapNum];
	private static Vector3[] cameraRotation = new Vector3[mapNum];
	private static Vector3[] cameraScale = new Vector3[mapNum];
	private const string CAMERA_TRANSFORM = "camera_";
	// Door state.
	private static int[] doorNum = new int[mapNum];
	/// <summary>
	/// Inner arrays are sized to the door count at save or load time; entry i belongs to the object
	/// named "Door" + i.
	/// </summary>
	private static bool[][] doorState = new bool[mapNum][];
	private const string DOOR_STATE = "doorState_";
	private const string DOOR_NUM = "doorNum_";
	
	/// <summary>
	/// True means locked; GetLockArray treats keys never written as locked, except map 0, which it
	/// always unlocks.
	/// </summary>
	private static bool[] isMapLock = new bool[mapNum];
	
	// Saver state.
	private static bool[] saverState = new bool[mapNum];
	private static int[] saverTime = new int[mapNum];
	private static Vector3[] saverPosition = new Vector3[mapNum];
	private const string SAVER_STATE = "srSt_";
	private const string SAVER_TIME = "srTm_";
	private const string SAVER_POSITION = "srPos_";
	
	// Golden time.
	private static string IS_GOLDEN_TIME = "isGT_";
	private static string GOLDEN_TIME_COUNTTIME = "gTCT_";
	private static string GOLDEN_TIME_MAXTIME = "gTMT_";
	private static string GOLDEN_TIME_MULTIPLY = "gTMp_";

	// Golden ball.
	private static bool[] isGoldenBall = new bool[mapNum];
	private static string IS_GOLDEN_BALL = "isGB_";
	private static int[] goldenBallCountTime = new int[mapNum];
	private static int[] goldenBallMaxTime = new int[mapNum];
	private static int[] goldenBallMultiply = new int[mapNum];
	private static string GOLDEN_BALL_COUNTTIME = "gBCT_";
	private static string GOLDEN_BALL_MAXTIME = "gBMT_";
	private static string GOLDEN_BALL_MULTIPLY = "gBMp_";

	private const string IS_RATING = "rating";
	private static bool isRating;
	
	private const string IS_FIRST_CHEST = "ftCt";
	private static bool isFirstChest;
	private const string IS_SECOND_CHEST = "sdCt";
	private static bool isSecondChest;
	
	private const string IS_FIRST_ENTER = "fEr";
	private static bool isFirstEnter;
	
	// is first play the round
	private const string IS_FIRST_FINISHED = "ftFs";
	private static bool isFirstFinished;
	
	// is first login the game
	private const string IS_FIRST_LOGIN = "ftLn";
	private static bool isFirstLogin;
	
	private const string IS_MORE_GAMES_CLICKED = "moreGamesClicked";
	private static bool isMoreGamesClicked;

	private const string ROUND_NUM = "roundNum";
	private static int roundNum = 0;
	
	private const string IS_GUIDE_FINISHED = "ftGe_";
	/// <summary>
	/// Sizes isGuideFinished, so every GuideType value cast to int must be below 22.
	/// </summary>
	private static int guideNum = 22;
	private static bool[] isGuideFinished = new bool[guideNum];
	
	private static bool isExtrasGuideFinished = false;
	private const string IS_EXTRAS_GUIDE_FINISHED = "etGd";
	
	
	private const string IS_FIRST_OPEN = "ftOnQt";
	private static bool isFirstOpen;
	public static bool IsFirstOpen
	{
		get { return isFirstOpen; }
	}

	private const string cloneTag = "Clone";
	private const string doorTag = "Door";
	/// <summary>
	/// Scratch buffer of door names, filled by SetDoor while it looks each door up.
	/// </summary>
	private static string[] doorName =  new string[maxDoorNum];

	/// <summary>
	/// All state is static, so instances carry no data.
	/// </summary>
	public SceneData()
	{
	}

	public static bool IsRating
	{
		get { return isRating; }
	}

	public static bool IsFirstChest
	{
		get { return isFirstChest; }
	}

	public static bool IsSecondChest
	{
		get { return isSecondChest; }
	}

	public static bool IsFirstEnter
	{
		get { return isFirstEnter; }
	}

	public static bool IsFirstFinished
	{
		get { return isFirstFinished; }
	}
		
	public static bool IsFirstLogin
	{
		get { return isFirstLogin; }
	}
	
	public static bool IsMoreGamesClicked
	{
		get { return isMoreGamesClicked; }
	}
	
	////////////////////////////////////// Save and Load /////////////////////////////////////
	public static void SaveData()
	{
		// Set game version.
		SetVersion();

		// Each Set call reads live values for `current` and writes their keys; nothing reaches
		// disk until the Flush that ends this method.
		SetLockArray();
		SetCommonData();

		// Marks `current` as saved, so the next process's LoadData reads this map's keys and
		// RestoreData applies them.
		SetLoadedState();
		
		// Key data, such as score, multiply, etc.
		SetKeyData();
		
		// Settings.
		SetSetting();
		
		// Camera.
		SetCamera();
		
		// Ball.
		SetBall();
		
		// Door.
		SetDoor();
		
		// GoldenTime.
		SetGoldenTime();
		
		// Save to hard disk.
		PlayerPrefs.Flush();
		
		Debuger.Log("===data saved===");
	}
	
	public static void LoadData()
	{
		// LoadData is idempotent: a second call does not overwrite fields that setters or saves
		// have changed since.
		if(isInit == true)
		{
			return;
		}
		// Set before reading, so the guard holds even if a read below throws.
		isInit = true;
		
		GetRating();
		GetRound();
		GetFirstFinished();
		GetFirstLogin();
		GetFirstOpen();
		
		GetMoreGamesClickState();
		
		GetFirstGuide ();
		GetExtrasGuide ();
		
		GetFirstEnter ();
		
		GetFirstChest();
		GetSecondChest();
		
		GetLockArray();
		
		// Common data, include extra num, multi num, etc. 
		GetCommonData();
		
		// Settings data, such as sound and music.
		GetSetting();

		// Loops over all maps, not just `current`; a map never saved keeps default array values
		// (zero, false or null inner arrays).
		for(int i = 0; i < mapNum; i++)
		{
			GetLoadedState(i);
			
			if (loadedState[i] == true)
			{
				// Local game data.
				GetKeyData(i);
				
				// Camera data.
				GetCamera(i);
				
				// Ball data.
				GetBall(i);
				
				// Door date.
				GetDoor(i);
				
				// Golden ball data.
				GetGoldenBall(i);
				
				// Golden time.
				GetGoldenTime(i);
			}
		}
		
		Debug.Log("===data loaded===");
	}
	
	/// <summary>
	/// Applies only cached fields, so it needs a prior LoadData, or a SaveData in this process, for
	/// the same `current`.
	/// </summary>
	public static void RestoreData()
	{
		// An unsaved map is left as the scene built it.
		if (loadedState[current] == true)
		{
			// Key data, such as score, multiply, etc.
			RestoreKeyData();
			
			// Ball.
			RestoreBall();
			
			// Camera.
			RestoreCamera();
			
			// Door.
			RestoreDoor();
			
			// Golden time.
			RestoreGoldenTime();
			
			// Golden ball.
			RestoreGoldenBall();
		}
	}
	
	/// <summary>
	/// Removes only the stored file; the static fields keep their values and isInit stays true, so
	/// LoadData will not reload defaults.
	/// </summary>
	public static void DeleteFile()
	{
		PlayerPrefs.DeleteFile();
	}
	
	////////////////// About Version //////////////////
	private static void SetVersion()
	{
		// Written again on every SaveData.
		PlayerPrefs.SetString(VERSION, curVersion);
	}
	
	////////////////// About Lock Array //////////////////
	private static void SetLockArray()
	{
		// Writes keys IS_MAP_LOCK + "_" + i for each of the four maps.
		SetBoolArray(IS_MAP_LOCK, isMapLock);
	}
	private static void GetLockArray()
	{
		GetBoolArray(IS_MAP_LOCK, isMapLock, true);
		// Map 0 is forced open after reading, whatever was stored.
		isMapLock[0] = false;
	}
	
	////////////////// About Common data //////////////////
	
	private static void SetCommonData()
	{
		// coin
		coinNum = GameController.CoinNum;
		// The field is updated too, so RestoreCommonData later sees the last saved count without a
		// reload.
		PlayerPrefs.SetInt(COIN_NUM, coinNum);
		// extra
		extraNum = GameController.ExtraNum;
		PlayerPrefs.SetInt(EXTRA_NUM, extraNum);
		// multi
		multiNum = GameController.MultiNum;
		PlayerPrefs.SetInt(MULTI_NUM, multiNum);
		// saver
		saverNum = GameController.SaverNum;
		PlayerPrefs.SetInt(SAVER_NUM, saverNum);
		// double score
		doubleScoreNum = GameController.DoubleScoreNum;
		PlayerPrefs.SetInt(DOUBLE_NUM, doubleScoreNum);
	}
	
	private static void GetCommonData()
	{
		// A missing key yields 0 for each counter.
		coinNum = PlayerPrefs.GetInt(COIN_NUM, 0);
		extraNum = PlayerPrefs.GetInt(EXTRA_NUM, 0);
		multiNum = PlayerPrefs.GetInt(MULTI_NUM, 0);
		saverNum = PlayerPrefs.GetInt(SAVER_NUM, 0);
		doubleScoreNum = PlayerPrefs.GetInt(DOUBLE_NUM, 0);
	}
	
	/// <summary>
	/// Gives GameController its saved counters; on a first run with no file, it writes
	/// GameController's current counters instead, creating the file.
	/// </summary>
	public static void RestoreCommonData()
	{
		// The cached counters come from the file, so they are trusted only when it exists.
		if (PlayerPrefs.IsFileExist() == true)
		{
			// coin
			GameController.CoinNum = coinNum;
			// extra
			GameController.ExtraNum = extraNum;
			// multi
			GameController.MultiNum = multiNum;
			// saver
			GameController.SaverNum = saverNum;
			// doublescore
			GameController.DoubleScoreNum = doubleScoreNum;
		}
		else
		{
			SaveCommonData();
		}
	}

	/// <summary>
	/// Writes and flushes just the counters, without touching any per-map data.
	/// </summary>
	public static void SaveCommonData()
	{
		SetCommonData();
		PlayerPrefs.Flush();
	}
	////// About Setting
	private static void GetSetting()
	{
		// Sound, music and notifications default to on and the global viewport to 0 when keys are
		// missing.
		isSoundOn = PlayerPrefs.GetBool(IS_SOUND_ON, true);
		isMusicOn = PlayerPrefs.GetBool(IS_MUSIC_ON, true);
		isNotificationOn = PlayerPrefs.GetBool(IS_NOTIFICATION_ON, true);
		viewportGlobal = PlayerPrefs.GetInt(VIEWPORT_GLOBAL, 0);
	}
	
	/// <summary>
	/// Flushes by itself, so it can be called outside SaveData; inside SaveData this adds an
	/// earlier flush.
	/// </summary>
	public static void SetSetting()
	{
		PlayerPrefs.SetBool(IS_SOUND_ON, isSoundOn);
		PlayerPrefs.SetBool(IS_MUSIC_ON, isMusicOn);
		PlayerPrefs.SetBool(IS_NOTIFICATION_ON, isNotificationOn);
		PlayerPrefs.SetInt(VIEWPORT_GLOBAL, viewportGlobal);
		
		PlayerPrefs.Flush();
	}

	////////////////// About Loaded State //////////////////
	private static void SetLoadedState()
	{
		loadedState[current] = true;
		PlayerPrefs.SetBool(LOADED_STATE + current, loadedState[current]);
	}
	private static void GetLoadedState(int index)
	{
		// Missing key means the map was never saved.
		loadedState[index] = PlayerPrefs.GetBool(LOADED_STATE + index, false);
	}
	public static bool GetMapLoaded(int index)
	{
		// Reflects stored state only after LoadData or a SaveData for that index.
		return loadedState[index];
	}
	////////////////// Key Data //////////////////

	private static void SetKeyData()
	{
		// Score.
		score[current] = GameController.Score;
		// Key is prefix plus map index, so map 2's score is stored under SCORE + "2".
		PlayerPrefs.SetLong(SCORE + current, score[current]);
		// Multiply.
		multiply[current] = GameController.Multiply;
		PlayerPrefs.SetInt(MULTIPLY + current, multiply[current]);
		// Life.
		life[current] = GameController.Life;
		PlayerPrefs.SetInt(LIFE + current, life[current]);
		// double score
		isDoubled[current] = Singleton<UIExtra>.Instance.IsDoubled;
		PlayerPrefs.SetBool(IS_DOUBLED + current, isDoubled[current]);
		// The cast truncates toward zero, so 7.9 seconds is stored as 7.
		doubleScoreCountTime[current] = (int)Singleton<UIExtra>.Instance.CountTime;
		PlayerPrefs.SetInt(DOUBLESCOE_COUNTTIME + current, doubleScoreCountTime[current]);
		// Saver.
		saverState[current] = Singleton<SaverBox>.Instance.IsDrop;
		PlayerPrefs.SetBool(SAVER_STATE + current, saverState[current]);
		// Floors before the cast: 12.7 becomes 12, and -0.5 becomes -1.
		saverTime[current] = (int)Math.Floor(Singleton<SaverBox>.Instance.CountTime);
		PlayerPrefs.SetInt(SAVER_TIME + current, saverTime[current]);
		saverPosition[current] = Singleton<SaverBox>.Instance.SaverPosition;
		// Stored as three float keys, one per axis (see SetVector3).
		SetVector3(SAVER_POSITION + current, saverPosition[current]);
	}
	
	private static void GetKeyData(int index)
	{
		// Score.
		score[index] = PlayerPrefs.GetLong(SCORE + index);
		// Multiply.
		multiply[index] = PlayerPrefs.GetInt(MULTIPLY + index);
		// Values above 10 are reset to 1, not capped, and the reset is written back; 15 becomes 1,
		// while 0 or negative values pass unchanged.
		if (multiply[index] > 10)
		{
			multiply[index] = 1;
			PlayerPrefs.SetInt(MULTIPLY + index, 1);
		}
		// Life.
		life[index] = PlayerPrefs.GetInt(LIFE + index, 0);
		// Lives are capped at 3 and the cap is written back; a stored 5 loads as 3.
		if (life[index] > 3)
		{
			life[index] = 3;
			PlayerPrefs.SetInt(LIFE + index, 3);
		}
		// double score
		isDoubled[index] = PlayerPrefs.GetBool(IS_DOUBLED + index, false);
		doubleScoreCountTime[index] = PlayerPrefs.GetInt(DOUBLESCOE_COUNTTIME + index, 0);
		// Saver.
		saverState[index] = PlayerPrefs.GetBool(SAVER_STATE + index);
		saverTime[index] = PlayerPrefs.GetInt(SAVER_TIME + index);
		saverPosition[index] = GetVector3(SAVER_POSITION + index);
	}

	/// <summary>
	/// Score goes through GameController.RestoreScore rather than a setter; the other values are
	/// assigned or passed to each singleton's RestoreData.
	/// </summary>
	private static void RestoreKeyData()
	{
		// Score.
		GameController.RestoreScore(score[current]);
		// Multiply.
		GameController.Multiply = multiply[current];
		// Life.
		GameController.Life = life[current];
		// double score
		Singleton<UIExtra>.Instance.RestoreData(isDoubled[current], doubleScoreCountTime[current]);
		// Saver.
		Singleton<SaverBox>.Instance.RestoreData(saverState[current], saverTime[current], saverPosition[current]);
	}
	
	////////////////////////////////////// About Camera /////////////////////////////////////
	private static void SetCamera()
	{
		// Viewport.
		viewport[current] = (int)Singleton<CameraController>.Instance.viewport;
		// The enum is stored as its int value and cast back in RestoreCamera.
		PlayerPrefs.SetInt(VIEWPORT + current, viewport[current]);
		
		// Position.
		cameraPosition[current] = Camera.main.transform.position;
		// Rotation.
		cameraRotation[current] = Camera.main.transform.rotation.eulerAngles;
		// Scale.
		cameraScale[current] = Camera.main.transform.localScale;

		// Keys look like "camera_" + map + "_position" + "_" + axis, so map 1's position y is
		// under "camera_1_position_1".
		SetVector3(CAMERA_TRANSFORM + current + "_position", cameraPosition[current]);
		SetVector3(CAMERA_TRANSFORM + current + "_rotation", cameraRotation[current]);
		SetVector3(CAMERA_TRANSFORM + current + "_scale", cameraScale[current]);
	}
	
	private static void GetCamera(int index)
	{
		viewport[index] = PlayerPrefs.GetInt(VIEWPORT + index);
		cameraPosition[index] = GetVector3(CAMERA_TRANSFORM + index + "_position");
		cameraRotation[index] = GetVector3(CAMERA_TRANSFORM + index + "_rotation");
		cameraScale[index] = GetVector3(CAMERA_TRANSFORM + index + "_scale");
	}
	
	private static void RestoreCamera()
	{
		// A global Fulling viewport overrides the map's own saved viewport.
		if(viewportGlobal == (int)Viewport.Fulling)
		{
			Singleton<CameraController>.Instance.viewport = Viewport.Fulling;
		}
		else
		{
			Singleton<CameraController>.Instance.Resume();
			// Resume runs before the saved per-map viewport is applied.
			Singleton<CameraController>.Instance.viewport = (Viewport)viewport[current];
		}
		
		// Position.
		Camera.main.transform.position = cameraPosition[current];
		// Rotation.
		Camera.main.transform.rotation = Quaternion.Euler(cameraRotation[current]);
		// Scale.
		Camera.main.transform.localScale = cameraScale[current];
	}
	////////////////////////////////////// About Ball /////////////////////////////////////
	private static void SetBall()
	{
		// Records whether the main ball was lost at save time.
		ballState[current] = Singleton<BallController>.Instance.IsBallLost;
		PlayerPrefs.SetBool(BALL_STATE + current, ballState[current]);
		
		// Save balls num and position and velocity, only if there's at least one ball on stage.
		if (ballState[current] == true)
		{
			// With the main ball lost, the stored count is Num + 1 so slot 0 still exists;
			// RestoreBall subtracts it again. For example, Num 2 and lost gives 3, restored as Num
			// 2.
			ballNum[current] = Singleton<BallController>.Instance.Num + 1;
		}
		else
		{
			ballNum[current] = Singleton<BallController>.Instance.Num;
		}
		PlayerPrefs.SetInt(BALL_NUM + current, ballNum[current]);
		// With a count of 0, no arrays are allocated and earlier position and velocity keys stay
		// on disk unchanged.
		if (ballNum[current] > 0)
		{
			position[current] = new Vector3[ballNum[current]];
			velocity[current] = new Vector3[ballNum[current]];
			
			// Balls(include clone) pos and vel.
			int k = 0;
			GameObject ball = Singleton<BallController>.Instance.Ball;
			position[current][k] = ball.transform.position;
			// Nothing here multiplies it back; RestoreBall passes the stored value unchanged to
			// Resume and RestoreClone.
			velocity[current][k] = ball.rigidbody.velocity / 3.0f; // Restore velocity over 3.
			// Scans every clone slot up to maxNum; empty slots are skipped, so the clones get
			// packed into slots 1, 2 and so on.
			for (int i = 0; i < BallController.maxNum; i++)
			{
				ball = Singleton<BallController>.Instance.GetClone(i);
				if (ball != null)
				{
					k++;
					position[current][k] = ball.transform.position;
					velocity[current][k] = ball.rigidbody.velocity / 3.0f; // Restore velocity over 3.
				}
			}
			
			// If fewer balls were found than counted, the stored count shrinks to k + 1. For
			// example, count 4 with two clones found gives k 2, so 3 is stored. The arrays keep
			// length 4 and their trailing zero entries are still written.
			if (k + 1 != ballNum[current] && k < ballNum[current])
			{
				ballNum[current] = k + 1;
				PlayerPrefs.SetInt(BALL_NUM + current, ballNum[current]);
			}
			
			SetVector3Array(POSITION + current, position[current]);
			SetVector3Array(VELOCITY + current, velocity[current]);
		}
	}
	
	private static void GetBall(int index)
	{
		// Defaults to one ball when the key is missing.
		ballNum[index] = PlayerPrefs.GetInt(BALL_NUM + index, 1);
		// A count above maxNum is reset to 1 and written back, so only the main ball's slot gets
		// restored.
		if (ballNum[index] > BallController.maxNum)
		{
			ballNum[index] = 1;
			PlayerPrefs.SetInt(BALL_NUM + index, 1);
		}
		// No default is passed, so a missing key gives the library's default.
		ballState[index] = PlayerPrefs.GetBool(BALL_STATE + index);
		if (ballNum[index] > 0)
		{
			position[index] = new Vector3[ballNum[index]];
			velocity[index] = new Vector3[ballNum[index]];
			
			// Reads as many slots as the count says; missing axis keys give the library's float
			// default.
			GetVector3Array(POSITION + index, position[index]);
			GetVector3Array(VELOCITY + index, velocity[index]);
		}
	}
	
	private static void RestoreBall()
	{
		// Restore ball lost event.
		Singleton<BallController>.Instance.IsBallLost = ballState[current];
		
		// A count of 0 restores no positions; only the lost flag above is applied.
		if (ballNum[current] > 0)
		{
			int k = 0;
			// If ball is lost we restore others balls and relaunch.
			if (ballState[current] == true)
			{
				// Lost case: the controller's own RestoreBall handles the main ball, and slot 0's
				// saved position and velocity are not applied.
				Singleton<BallController>.Instance.Num = ballNum[current] - 1;
				Singleton<BallController>.Instance.RestoreBall();
			}
			else// No ball lost, have to restore one ball first.
			{
				// Restore one ball.
				Singleton<BallController>.Instance.Num = ballNum[current];
				Rigidbody ball = Singleton<BallController>.Instance.Ball.rigidbody;
				// Not-lost case: the main ball is moved to slot 0 and given its stored velocity.
				TransformController.Move(ball, position[current][k]);
				TransformController.Resume(ball, velocity[current][k]);
			}
			// Both branches skip slot 0, so the clone loop starts at slot 1.
			k++;
			// Restore balls except the original one.
			for (; k < ballNum[current]; k++)
			{
				// Slot k maps to clone index k - 1, so slot 1 restores clone 0.
				Singleton<BallController>.Instance.RestoreClone(k - 1, position[current][k], velocity[current][k]);
			}
		}
	}
	
	////////////////////////////////////// About Door /////////////////////////////////////
	private static void SetDoor()
	{
		// The count comes from the tag, but each door is then found by the name "Door" + i, so
		// doors must be named Door0 to DoorN-1 to be recorded.
		doorNum[current] = GameObject.FindGameObjectsWithTag(doorTag).Length;
		PlayerPrefs.SetInt(DOOR_NUM + current, doorNum[current]);
		
		doorState[current] = new bool[doorNum[current]];
		
		for(int i = 0; i < doorNum[current]; i++)
		{
			doorName[i] = doorTag + i;
			GameObject door = GameObject.Find(doorName[i]);
			
			// A missing object or a missing DoorController leaves that entry false, as allocated.
			if (door)
			{				
				DoorController doorCtrl = door.GetComponent<DoorController>();
				
				if(doorCtrl != null)
				{
					doorState[current][i] = doorCtrl.IsOpened;
				}
			}
		}
			
		// Keys are DOOR_STATE + map + "_" + i.
		SetBoolArray(DOOR_STATE + current, doorState[current]);
	}
	
	private static void GetDoor(int index)
	{
		doorNum[index] = PlayerPrefs.GetInt(DOOR_NUM + index);
		doorState[index] = new bool[doorNum[index]];
		
		// Any door whose key is missing loads as closed.
		GetBoolArray(DOOR_STATE + index, doorState[index], false);
	}
	
	/// <summary>
	/// Only opens doors saved as open; doors saved as closed are left in whatever state the scene
	/// gives them.
	/// </summary>
	private static void RestoreDoor()
	{
		for(int i = 0; i < doorNum[current]; i++)
		{
			GameObject door = GameObject.Find(doorTag + i);
			
			if (door)
			{				
				DoorController doorCtrl = door.GetComponent<DoorController>();
				
				if(doorCtrl != null)
				{
					// Open the door.
					if(doorState[current][i] == true)
					{
						doorCtrl.RestoreState();
					}
				}
			}
		}
	}
	
	////////////////////////////////////// About Golden Time /////////////////////////////////////
	private static void SetGoldenTime()
	{
		// Collects every live GoldenTime, including GoldenBall instances, which are saved
		// separately below.
		GoldenTime[] allGoldenTime = UnityEngine.Object.FindObjectsOfType(typeof(GoldenTime)) as GoldenTime[];
		// No golden ball unless SetGoldenBall finds one.
		isGoldenBall[current] = false;
		PlayerPrefs.SetBool(IS_GOLDEN_BALL + current, isGoldenBall[current]);
		// Only save golden time in stage 1, as GetGoldenTime reads it; the other stages keep their golden ball.
		if (current != 0)
		{
			foreach (GoldenTime each in allGoldenTime)
			{
				// An exact type match, so a type derived from GoldenBall would not count as one
				// here.
				if (each.GetType() == typeof(GoldenBall))
				{
					SetGoldenBall((GoldenBall)each);
				}
			}
			return;
		}
		// Starts as the count of every GoldenTime object; it is later reduced to the count of
		// non-ball ones.
		goldenTimeNum = allGoldenTime.Length;
		foreach(var each in allGoldenTime)
		{
			Debug.Log("goldenTime type: " + each.GetType());
		}
		if (goldenTimeNum > 0)
		{
			// golden time data
			goldenTimeCountTime = new int[goldenTimeNum];
			goldenTimeMaxTime = new int[goldenTimeNum];
			goldenTimeMultiply = new int[goldenTimeNum];
			// Packs non-ball entries into keys 0 to count-1. For example, [time, ball, time] gives
			// keys 0 and 1 and a stored count of 2.
			int count = 0;
			for (int i = 0; i < goldenTimeNum; i++) 
			{
				if(allGoldenTime[i].GetType() == typeof(GoldenBall))
				{
					SetGoldenBall((GoldenBall)allGoldenTime[i]);					
				}
				else
				{
					// Save 
					goldenTimeCountTime[count] = (int)Math.Floor(allGoldenTime[i].CountTime);
					PlayerPrefs.SetInt(GOLDEN_TIME_COUNTTIME + count, goldenTimeCountTime[count]);
					goldenTimeMaxTime[count] = (int)Math.Floor(allGoldenTime[i].MaxTime);
					PlayerPrefs.SetInt(GOLDEN_TIME_MAXTIME + count, goldenTimeMaxTime[count]);
					goldenTimeMultiply[count] = allGoldenTime[i].Multiply;
					PlayerPrefs.SetInt(GOLDEN_TIME_MULTIPLY + count, goldenTimeMultiply[count]);
					count++;
				}
			}
			// Keys beyond the new count may remain from older saves; readers stop at this count.
			goldenTimeNum = count;
			// Save num.
			PlayerPrefs.SetInt(GOLDEN_TIME_NUM, goldenTimeNum);
			
			Debuger.Log("=====save data, goldenTimeNum: " + goldenTimeNum);
		}
		else
		{
			// Clears the count so no earlier golden times are restored.
			PlayerPrefs.SetInt(GOLDEN_TIME_NUM, 0);
		}
	}
	
	private static void GetGoldenTime(int index)
	{
		// Only save golden time in stage 1.
		if (index == 0)
		{
			// Golden times count num.
			goldenTimeNum = PlayerPrefs.GetInt(GOLDEN_TIME_NUM, 0);
			if (goldenTimeNum > 0)
			{
				goldenTimeCountTime = new int[goldenTimeNum];
				goldenTimeMaxTime = new int[goldenTimeNum];
				goldenTimeMultiply = new int[goldenTimeNum];
				for (int i = 0; i < goldenTimeNum; i++) 
				{
					goldenTimeCountTime[i] = PlayerPrefs.GetInt(GOLDEN_TIME_COUNTTIME + i);
					goldenTimeMaxTime[i] = PlayerPrefs.GetInt(GOLDEN_TIME_MAXTIME + i);
					// Multiply defaults to 1; count and max time have no default passed, so a
					// missing key gives the library's default.
					goldenTimeMultiply[i] = PlayerPrefs.GetInt(GOLDEN_TIME_MULTIPLY + i, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Needs GetGoldenTime to have filled the arrays; each stored entry creates one golden time.
	/// </summary>
	private static void RestoreGoldenTime()
	{
		// Only restore golden time in stage 1.
		if (current == 0)
		{
			if (goldenTimeNum > 0)
			{
				for (int i = 0; i < goldenTimeNum; i++) 
				{
					// Each golden time is created by SetGoldenTime(20.0f, 1) and then handed its
					// stored count time, max time and multiply through Restore.
					Singleton<GoldenController>.Instance.SetGoldenTime(20.0f, 1).Restore(
						goldenTimeCountTime[i], goldenTimeMaxTime[i], goldenTimeMultiply[i]);
				}
			}
		}
	}
	
	////////////////////////////////////// About Golden Ball /////////////////////////////////////
	private static void SetGoldenBall(GoldenBall golden)
	{
		// Called once for each GoldenBall found, so with several of them the last one's values are
		// what remain stored.
		isGoldenBall[current] = true;
		PlayerPrefs.SetBool(IS_GOLDEN_BALL + current, isGoldenBall[current]);
		
		// Floored before the cast, so 9.6 seconds is stored as 9.
		goldenBallCountTime[current] = (int)Math.Floor(golden.CountTime);
		PlayerPrefs.SetInt(GOLDEN_BALL_COUNTTIME + current, goldenBallCountTime[current]);
		goldenBallMaxTime[current] = (int)Math.Floor(golden.MaxTime);
		PlayerPrefs.SetInt(GOLDEN_BALL_MAXTIME + current, goldenBallMaxTime[current]);
		goldenBallMultiply[current] = golden.Multiply;
		PlayerPrefs.SetInt(GOLDEN_BALL_MULTIPLY + current, goldenBallMultiply[current]);
		
		Debuger.Log("=====save data, goldenBall");
	}
	
	private static void GetGoldenBall(int index)
	{
		isGoldenBall[index] = PlayerPrefs.GetBool(IS_GOLDEN_BALL + index, false);
		if (isGoldenBall[index] == true)
		{
			goldenBallCountTime[index] = PlayerPrefs.GetInt(GOLDEN_BALL_COUNTTIME + index);
			goldenBallMaxTime[index] = PlayerPrefs.GetInt(GOLDEN_BALL_MAXTIME + index);
			// Multiply defaults to 1; the other two have no default passed, so missing keys give
			// the library's default.
			goldenBallMultiply[index] = PlayerPrefs.GetInt(GOLDEN_BALL_MULTIPLY + index, 1);
		}
	}
	
	private static void RestoreGoldenBall()
	{
		if (isGoldenBall[current] == true)
		{
			// Same pattern as golden time: SetGoldenBall(20.0f, 1) creates the ball, then Restore
			// applies the saved values.
			Singleton<GoldenController>.Instance.SetGoldenBall(20.0f, 1).Restore(
				goldenBallCountTime[current], goldenBallMaxTime[current], goldenBallMultiply[current]);
		}
	}
	
	
	////////////////////////////////////// Array Method /////////////////////////////////////
	
	public static void SetBoolArray(string name, bool[] vector)
	{
		// Element i is stored under name + "_" + i, one key per element.
		for (int i = 0; i < vector.Length; i++)
		{
			PlayerPrefs.SetBool(name + "_" + i, vector[i]);
		}
	}
	
	public static void GetBoolArray(string name, bool[] vector, bool defaultValue)
	{
		// Fills the array the caller passed in, so its length decides how many keys are read.
		for (int i = 0; i < vector.Length; i++)
		{
			vector[i] = PlayerPrefs.GetBool(name + "_" + i, defaultValue);
		}
	}
	
	public static void SetIntArray(string name, int[] vector)
	{
		for (int i = 0; i < vector.Length; i++)
		{
			// Uses the same name + "_" + i scheme as the bool arrays.
			PlayerPrefs.SetInt(name + "_" + i, vector[i]);
		}
	}
	
	public static void GetIntArray(string name, int[] vector, int defaultValue)
	{
		for (int i = 0; i < vector.Length; i++)
		{
			vector[i] = PlayerPrefs.GetInt(name + "_" + i, defaultValue);
		}
	}
	
	private static void SetVector3(string name, Vector3 pos)
	{
		// The Vector3 indexer 0, 1, 2 gives x, y, z, stored under the suffixes _0, _1 and _2.
		PlayerPrefs.SetFloat(name + "_0", pos[0]);
		PlayerPrefs.SetFloat(name + "_1", pos[1]);
		PlayerPrefs.SetFloat(name + "_2", pos[2]);
	}
	
	private static Vector3 GetVector3(string name)
	{
		// No default is passed, so a missing axis key gives the library's float default.
		return new  Vector3(PlayerPrefs.GetFloat(name + "_0"), PlayerPrefs.GetFloat(name + "_1"), PlayerPrefs.GetFloat(name + "_2"));
	}
	
	private static void SetVector3Array(string name, Vector3[] vector)
	{
		for (int i = 0; i < vector.Length; i++)
		{
			// Nests both suffixes: element i's x axis is under name + "_" + i + "_0".
			SetVector3(name + "_" + i, vector[i]);
		}
	}
	
	private static void GetVector3Array(string name, Vector3[] vector)
	{
		for (int i = 0; i < vector.Length; i++)
		{
			// Fills the array the caller passed in, one element per stored Vector3.
			vector[i] = GetVector3(name + "_" + i);
		}
	}
	
	public static bool GetLoadedState()
	{
		// Same flag as GetMapLoaded, but for the `current` map.
		return loadedState[current];
	}
	
	public static int GetLife()
	{
		// Returns the loaded or last saved life for `current`, capped at 3 by GetKeyData.
		return life[current];
	}
	
	public static bool GetMapLock()
	{
		return GetMapLock(current);
	}
	
	public static bool GetMapLock(int index)
	{
		return isMapLock[index];
	}
	
	public static void SetMapLock(int index)
	{
		// Sets the entry to false, which unlocks the map; all four lock keys are then rewritten
		// and flushed.
		isMapLock[index] = false;
		SetLockArray();
		PlayerPrefs.Flush();
	}
	
	/////////////// Setting ////////////////
	public static bool GetSound()
	{
		return isSoundOn;
	}
	
	public static void SetSound(bool state)
	{
		isSoundOn = state;
		// Each settings setter updates the field and flushes at once, so the change survives
		// without a SaveData.
		PlayerPrefs.SetBool(IS_SOUND_ON, isSoundOn);
		PlayerPrefs.Flush();
	}
	
	public static bool GetMusic()
	{
		return isMusicOn;
	}
	
	public static void SetMusic(bool state)
	{
		isMusicOn = state;
		PlayerPrefs.SetBool(IS_MUSIC_ON, isMusicOn);
		PlayerPrefs.Flush();
	}
	
	public static bool GetNotification()
	{
		return isNotificationOn;
	}
	
	public static bool GetNotification(bool state)
	{
		// Reads storage directly instead of the cached field, with the argument used only when the
		// key is missing.
		return PlayerPrefs.GetBool(IS_NOTIFICATION_ON, state);
	}
	
	public static void SetNotification(bool state)
	{
		isNotificationOn = state;
		PlayerPrefs.SetBool(IS_NOTIFICATION_ON, isNotificationOn);
		PlayerPrefs.Flush();
	}
	
	public static Viewport GetViewportGlobal()
	{
		return (Viewport)viewportGlobal;
	}
	
	public static void SetViewportGlobal(Viewport curViewport)
	{
		// Stored as the enum's int value; RestoreCamera compares it against Fulling.
		viewportGlobal = (int)curViewport;
		PlayerPrefs.SetInt(VIEWPORT_GLOBAL, viewportGlobal);
		PlayerPrefs.Flush();
	}
	
	//////////////////// Rating ////////////////
	public static void SetRating()
	{
		// The flag is only ever set to true here, and it is flushed at once.
		isRating = true;
		PlayerPrefs.SetBool(IS_RATING, isRating);
		PlayerPrefs.Flush();
	}
	
	private static void GetRating()
	{
		isRating = PlayerPrefs.GetBool(IS_RATING, false);
	}
	
	//////////////////// First Finished and Login ////////////////
	
	// First finished
	public static void SetFirstFinished()
	{
		// First-time flags load as true when missing, and their setters store false, so each one
		// turns off for good.
		isFirstFinished = false;
		PlayerPrefs.SetBool(IS_FIRST_FINISHED, isFirstFinished);
		PlayerPrefs.Flush();
	}
	
	private static void GetFirstFinished()
	{
		isFirstFinished = PlayerPrefs.GetBool(IS_FIRST_FINISHED, true);
	}
	
	// First logined 
	public static void SetFirstLogin()
	{
		isFirstLogin = false;
		PlayerPrefs.SetBool(IS_FIRST_LOGIN, isFirstLogin);
		PlayerPrefs.Flush();
	}
	
	private static void GetFirstLogin()
	{
		isFirstLogin = PlayerPrefs.GetBool(IS_FIRST_LOGIN, true);
	}
	
	public static void SetMoreGamesClickState()
	{
		// Runs at most once per stored state: later calls skip both the write and UIMoreGames
		// Init.
		if(IsMoreGamesClicked == false)
		{
			isMoreGamesClicked = true;
			PlayerPrefs.SetBool(IS_MORE_GAMES_CLICKED, isMoreGamesClicked);
			Singleton<UIMoreGames>.Instance.Init();
			PlayerPrefs.Flush();
		}
	}
	
	private static void GetMoreGamesClickState()
	{
		isMoreGamesClicked = PlayerPrefs.GetBool(IS_MORE_GAMES_CLICKED, false);
	}
	
	public static void SetFirstEnter()
	{
		isFirstEnter = false;
		PlayerPrefs.SetBool(IS_FIRST_ENTER, isFirstEnter);
		PlayerPrefs.Flush();
	}
	
	private static void GetFirstEnter()
	{
		isFirstEnter = PlayerPrefs.GetBool(IS_FIRST_ENTER, true);
	}
	
	public static void SetFirstChest()
	{
		isFirstChest = false;
		PlayerPrefs.SetBool(IS_FIRST_CHEST, isFirstChest);
		PlayerPrefs.Flush();
	}
	
	private static void GetFirstChest()
	{
		isFirstChest = PlayerPrefs.GetBool(IS_FIRST_CHEST, true);
	}
	
	//////////// About Second Chest
	public static void SetSecondChest()
	{
		isSecondChest = false;
		PlayerPrefs.SetBool(IS_SECOND_CHEST, isSecondChest);
		PlayerPrefs.Flush();
	}
	
	private static void GetSecondChest()
	{
		isSecondChest = PlayerPrefs.GetBool(IS_SECOND_CHEST, true);
	}
	
	///////////////////// About Round num ////////////////////
	public static void SetRound()
	{
		// The counter only moves from 0 to 1, so the stored round count never exceeds 1.
		if (roundNum < 1)
		{
			roundNum++;
			PlayerPrefs.SetInt(ROUND_NUM, roundNum);
			PlayerPrefs.Flush();
		}
	}
	
	public static int GetRoundNo()
	{
		return roundNum;
	}
	
	private static void GetRound()
	{
		roundNum = PlayerPrefs.GetInt(ROUND_NUM, 0);
	}
	
	/////////////////// About Guide ////////////////
	private static void GetFirstGuide()
	{
		for (int i = 0; i < guideNum; i++) 
		{
			// Keys are IS_GUIDE_FINISHED + i with no "_" separator, unlike SetBoolArray.
			isGuideFinished[i] = PlayerPrefs.GetBool(IS_GUIDE_FINISHED + i, false);
		}
	}
	
	public static void SetGuideFinished(GuideType guideType)
	{
		// The enum value is the array index, so it must be below guideNum.
		int index = (int)guideType;
		// Writes and flushes only the first time a guide finishes.
		if(!isGuideFinished[index])
		{
			isGuideFinished[index] = true;
			PlayerPrefs.SetBool(IS_GUIDE_FINISHED + index, isGuideFinished[index]);
			PlayerPrefs.Flush();			
		}
	}
	
	public static bool GetGuideFinished(GuideType guideType)
	{
		return isGuideFinished[(int)guideType];
	}
	
	private static void GetExtrasGuide()
	{
		isExtrasGuideFinished = PlayerPrefs.GetBool(IS_EXTRAS_GUIDE_FINISHED, false);
	}
	
	public static void SetExtrasGuideFinished()
	{
		// Writes and flushes on every call, even if the flag was already set.
		isExtrasGuideFinished = true;
		PlayerPrefs.SetBool(IS_EXTRAS_GUIDE_FINISHED, isExtrasGuideFinished);
		PlayerPrefs.Flush();
		Debuger.Log("extras guide all finished===");
	}
	
	public static bool GetExtrasGuideFinished()
	{
		return isExtrasGuideFinished;
	}
	
	public static void SetFirstOpen()
	{
		// Writes and flushes only when the flag changes from true to false.
		if(isFirstOpen)
		{
			isFirstOpen = false;
			PlayerPrefs.SetBool(IS_FIRST_OPEN, isFirstOpen);
			PlayerPrefs.Flush();			
		}
	}
	
	private static void GetFirstOpen()
	{
		isFirstOpen = PlayerPrefs.GetBool(IS_FIRST_OPEN, true);
	}
}
