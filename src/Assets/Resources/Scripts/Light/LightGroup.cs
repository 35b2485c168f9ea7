/*
 * Treats a set of Flicker lights as one group that may only start flickering once every light in
 * it is lit. On a loss, or while ReadyGo is ready, this script only clears the group flag.
 */
using UnityEngine;

public class LightGroup : MonoBehaviour {

	public Flicker[] lightColor;

	protected int length;
	
	public bool IsFlicker {
		get {
            return isFlicker;
		}
	}
    private bool isFlicker;

	// Use this for initialization
	protected void Start () {
	    if( lightColor != null ) {
			length = lightColor.Length;	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( GameController.CurState == GameState.Lost 
		|| Singleton<ReadyGo>.Instance.IsReady ) {
			if( isFlicker ) {
				isFlicker = false;
			}
		}
	}
	
	/// <summary>
	/// Counts the lights that are bright or flickering. While the group itself flickers, the count
	/// is 0.
	/// </summary>
	public int GetLighteningNum() { 
		int num = 0;
		if( !isFlicker ) {
			for( int i=0; i<length; i++ ) {
				num += 	( lightColor[i].IsBright 
						|| lightColor[i].IsFlicker )? 1: 0;	
			}
		}
		return num;
	}
	
	private bool IsAllLightOn() {
		bool result = false;
		if( GetLighteningNum() == length ) {
			result = true;	
		}
		return result;
	}
		
	/// <summary>
	/// Until Start has set length, the count and length are both 0, so the check passes and only
	/// the group flag is set.
	/// </summary>
	public void FlickerOn() {
		if( !isFlicker && IsAllLightOn() ) {
			for( int i=0; i<length; i++ ) {
				lightColor[i].FlickerOn();
			}
			isFlicker = true;
		}
	}
	
	public void FlickerOff() {
		if( isFlicker ) {
			isFlicker = false;
			for( int i=0; i<length; i++ ) {
				lightColor[i].FlickerOff();
			}
		}
	}
}
