/*
 * Applies a temporary factor to the shared GameController.Multiply and removes it when its time
 * runs out, the player loses, or ReadyGo reports ready. SetGoldenTime starts or retimes the
 * effect, and Update adds frame time only while the game is not paused. Reset divides the factor
 * back out and destroys this object.
 */
using UnityEngine;

public class GoldenTime : MonoBehaviour {

	protected bool isGoldenTime;
	public bool IsGoldenTime {
		get {
			return isGoldenTime;
		}
	}

	protected float countTime;
	public float CountTime {
		get {
			return countTime;
		}
	}

	protected float maxTime;
	public float MaxTime {
		get {
			return maxTime;
		}
	}

	protected int multiply = 1;
	public int Multiply {
		get {
			return multiply;

		}
	}

	private float delayTime;
	public float DelayTime {
		get {
			return delayTime;
		}
	}

	public virtual void SetGoldenTime( float mTime, int multi ) {
		countTime 	= 0f;
		maxTime 	= mTime;
		if( isGoldenTime ) {
			// If the effect is already active, the old factor is divided out before the new one is
			// applied. For example, a global multiplier of 4 with old 2 and new 3 becomes 4/2*3 =
			// 6.
			GameController.Multiply = GameController.Multiply / multiply * multi;
		}
		multiply 	= multi;
		if( !isGoldenTime ) {
			isGoldenTime 		 = true;
			GameController.Multiply *= multiply;

		}
		Debuger.Log( "goldenTime multiply: " + GameController.Multiply );
	}
	
	void Update() {

		if( isGoldenTime && !GameController.IsPause ) {
			if( countTime < maxTime ) {
				countTime += Time.deltaTime;
			}
			else{
				Reset();
			}
		}
		
		if( GameController.CurState == GameState.Lost 
		|| Singleton<ReadyGo>.Instance.IsReady ) {
			Reset();
		}

	}
	
	protected virtual void Reset() {
		if( isGoldenTime ) {
			Debuger.Log( "Golden time reset" );
			isGoldenTime  = false;
			countTime     = 0f;
			// Integer division removes this object's factor. A result of zero is ignored, and
			// anything left below 1 is clamped to 1.
			int newMulti  = GameController.Multiply/multiply;
			Debuger.Log(  "golden time reset, multiply :" + multiply );
			if( newMulti > 0 ) {
				GameController.Multiply = newMulti;
			}
			if( GameController.Multiply < 1 ) {
				GameController.Multiply = 1;
				Debug.LogWarning( "GoldenTime may be error!" );
			}
			Destroy( gameObject );
		}
	}

	public void Restore( float cTime, float mTime, int multi ) {
		multiply   = multi;
		isGoldenTime = true;
		maxTime    = mTime;
		countTime  = cTime;
	}
}
