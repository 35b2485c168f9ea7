/*
 * Light state shared by the light scripts: it tracks whether a light is bright or flickering and
 * leaves the visual change to the overridable EnableLight. While the game is playing and
 * flickering is on, Update toggles the light every maxTime seconds. A loss, or ReadyGo being
 * ready, turns flicker and light off.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	protected float countTime;
	protected bool isBright;
	public bool IsBright{
		get {
			return isBright;
		}
	}

	protected bool isFlicker;
	public bool IsFlicker {
		get {
			return isFlicker;
		}
	}

	private bool isFlickerOn;
	protected float maxTime = 0.3f;

    private void Start() {
        if (!isBright) {
            EnableLight(false);
        }
    }

    private void Update() {
		if( GameController.CurState == GameState.Playing 
		&& isFlicker ) {
			// With the default maxTime of 0.3, the light switches on or off about every 0.3
			// seconds, a little more since the frame that passes maxTime only resets the count.
			if( countTime < maxTime ) {
				countTime += Time.deltaTime;
			}
			else{
				countTime = 0;
				FlickerNow();
			}
		}

		if( GameController.CurState == GameState.Lost 
		|| Singleton<ReadyGo>.Instance.IsReady ) {
			Reset();
		}

    }
	
	public void Reset() {
		FlickerOff();
		LightOff();
	}

	public void SetMaxTime( float rTime ) {
		maxTime = rTime;
	}
	
	private void FlickerNow() {
		if( isFlickerOn ) {
			EnableLight( false );
			isFlickerOn = false;
		}
		else{
			EnableLight( true );
			isFlickerOn = true;
		}
	}
	
	public void LightOn() {
		if( !isBright ) {
			EnableLight( true );
			isBright = true;
		}
	}
	
	public void LightOff() {
		if( isBright ) {
			EnableLight( false );
			isBright = false;
		}
	}
	
	protected virtual void EnableLight( bool state ) {
	}

	/// <summary>
	/// Flickering starts lit and counts as bright.
	/// </summary>
	public void FlickerOn() {
		if( !isFlicker ) {
			EnableLight( true );
			countTime = 0;
			isFlicker = true;
			isBright  = true;
		}
	}
	
	public void FlickerOff() {
		if( isFlicker ) {
			EnableLight( false );
			isFlicker   = false;
			isFlickerOn = false;
			isBright    = false;
		}
	}
}
