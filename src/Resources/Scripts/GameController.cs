/*
 * Holds game-wide static state: game state, score, lives, score multiplier, pause and escape
 * flags, and item counts, read and written by the other scripts. The component's Awake resets
 * score, lives and multiplier. Its Update switches back to Playing after a loss or while ReadyGo
 * is ready. AddScore scales points by the multiplier, and GetFormatText groups digits by three for
 * display.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public const 	int 	mapNum 		= 4;

	private static 	GameState curState;
	public  static 	GameState CurState {
		get {
			return curState;
		}
	}

	private static 	GameState prevState;
	public  static 	GameState PrevState {
		get {
			return prevState;
		}
	}

	private static int coinNum;
	public static int CoinNum {
		get {
			return coinNum;
		}
		set {
			coinNum = value;
		}
	}
	
	/// <summary>
	/// Item counts start at 3. DecreaseDoubleScore spends doubleScoreNum and
	/// BallController.GenerateClone spends multiNum.
	/// </summary>
	private static int saverNum = 3;
	public static int SaverNum {
		get {
			return saverNum;
		}
		set {
			saverNum = value;
		}
	}

	private static int extraNum = 3;
	public static int ExtraNum {
		get {
			return extraNum;
		}
		set {
			extraNum = value;
		}
	}

	private static int multiNum = 3;
	public static int MultiNum {
		get {
			return multiNum;
		}
		set {
			multiNum = value;
		}
	}

	private static int doubleScoreNum = 3;
	public static int DoubleScoreNum {
		get {
			return doubleScoreNum;
		}
		set {
			doubleScoreNum = value;
		}
	}

	private static long score;
	public static long Score {
		get {
			return score;
		}
	}
	
	private static int life;
	public static int Life {
		get {
			return life;
		}
		set {
			life = value;
		}
	}
	
	/// <summary>
	/// Shared score factor. It is 0 until Reset sets it to 1, and GoldenTime and
	/// DecreaseDoubleScore multiply into it.
	/// </summary>
	private static int multiply;
	public static int Multiply {
		get {
			return multiply;
		}
		set {
			multiply = value;
		}
	}
	
	private static bool isPause;
	public static bool IsPause {
		get {
			return isPause;
		}
		set {
			isPause = value;
		}
	}
	
	private static bool isEscapeEnable = true;
	public static bool IsEscapeEnable {
		get {
			return isEscapeEnable;
		}
	}
	public static void EnableEscape( bool state ) {
		if( isEscapeEnable != state ) {
			isEscapeEnable = state;
			Debuger.Log( "isEscapeEnable : " + isEscapeEnable );
		}
	}

	private static bool isPauseEnable = true;
	public static bool IsPauseEnable {
		get {
			return isPauseEnable;
		}
	}
	public static void EnablePause( bool state ) {
		if( isPauseEnable != state ) {
			isPauseEnable = state;
			Debuger.Log( "isPauseEnable : " + isPauseEnable );
		}
	}

	/// <summary>
	/// Spends one double-score item, doubles the multiplier and saves. With none left it does
	/// nothing. Reset puts the multiplier back to 1.
	/// </summary>
	public static void DecreaseDoubleScore() {
		if( doubleScoreNum > 0 ) {
			doubleScoreNum--;	
			multiply *= 2;
			SceneData.SaveCommonData();
			Singleton<UIExtra>.Instance.QuestNotify( 3 );
		}
	}
	
	private void Awake() {
		Reset();
	}
	
	/// <summary>
	/// A Lost state is switched back to Playing on this component's next Update, as is any state
	/// while ReadyGo is ready.
	/// </summary>
	void Update() {
		if( curState == GameState.Lost 
		|| Singleton<ReadyGo>.Instance.IsReady ) {
			SetGameState( GameState.Playing );
		}
	}
	
	/// <summary>
	/// Score 0, three lives, multiplier 1. Ending in Playing also clears isPause.
	/// </summary>
	public static void Reset() {
		score       = 0L;
		life        = 3;
		if( multiply != 1 ) {
			multiply    = 1;
		}
		SetGameState( GameState.Playing );
	}
	
	/// <summary>
	/// Points are scaled by multiply, so 500 at a multiplier of 4 adds 2000. ExtraLife.Prize is
	/// only called while the score is at most 500,000,000.
	/// </summary>
	public static void AddScore( int point ) {
		score += point*multiply;
		Singleton<UIDisplayBoard>.Instance.UpdateScoreDisplay();
        if (score <= 500000000)
        {
            Singleton<ExtraLife>.Instance.Prize();
        }
	}
	
	/// <summary>
	/// Sets the score directly, without the multiplier or display update that AddScore applies.
	/// </summary>
	public static void RestoreScore( long point ) {
		score = point;
	}

	//==============================================================================
	// Function:SetGameState
	//==============================================================================
	public static void SetGameState( GameState target ) {
		// A request for the current state is ignored, so prevState changes only on an actual
		// switch. Each handled state except Pause clears isPause, and Pause sets it.
		if( curState != target ) {
			prevState = curState;
			switch( target ) {
				case GameState.Playing:
					curState = GameState.Playing;
					isPause  = false;
				break;
				
				case GameState.Lost:
					curState = GameState.Lost;
					isPause  = false;
				break;
				
				case GameState.Loading:
					curState = GameState.Loading;
					isPause  = false;
				break;

				case GameState.Over:
					curState = GameState.Over;
					isPause  = false;
				break;
				
				case GameState.Pause:
					curState = GameState.Pause;
					isPause  = true;
				break;
			}
			Debuger.Log( "GameState switch from: " + prevState + " to: " + curState );
		}
	}

	/// <summary>
	/// For example, a score of 1234567 gives "$ 1 234 567".
	/// </summary>
	public static string GetScoreText() {
		string s = "$ " + GetFormatText( score ); 
		return s;
	}

	/// <summary>
	/// The first length % 3 digits form the leading group, then a space goes before each later
	/// group of three. 1234567 has length 7 and remainder 1, giving "1 234 567". 123456 has
	/// remainder 0, giving "123 456".
	/// </summary>
	public static string GetFormatText( long number ) {
		string str = number.ToString();
		string formatStr = string.Empty;
		int length = str.Length;
		int res = length%3;
		int i = 0; 
		int j = 0;
		for( ; i<length; i ++ ) {
			if( i >= res ) {
				if( j==0 && i != 0 ) {
					formatStr += " ";
				}
				formatStr += str[i];
				if( j < 3 ) {
					j ++;
					if( j>= 3 ) {
						j = 0;
					}
				}
			}
			else { 
				formatStr += str[i];
			}
		}
		return formatStr;
	}
}
