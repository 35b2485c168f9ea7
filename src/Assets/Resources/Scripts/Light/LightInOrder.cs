/*
 * Runs light along a row of LightColor lights. Every intervalTime seconds, while the game is
 * playing and the chase is enabled, it dims the previous light and lights the next, wrapping at
 * the end. A loss, or ReadyGo being ready, stops it.
 */
using UnityEngine;

public class LightInOrder : MonoBehaviour {
	public LightColor[] lightColor;

	private int 	length;

	public float 	maxTime 	 = 0.7f;
	public float 	intervalTime = 0.2f;

	private float 	countTime;
	
	private int 	index;

	private bool isFlicker;
	public bool IsFlicker {
		get {
			return isFlicker;
		}
		set {
			isFlicker = value;
		}
	}

	// Use this for initialization
	void Start () {
	    if( lightColor != null ) {
			length = lightColor.Length;	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( GameController.CurState == GameState.Playing 
		&& isFlicker ) {

			if( countTime < intervalTime ) {
				countTime += Time.deltaTime;
			}
			else{
				if( index < length ) {
					// At index 0 the previous light is the last one, which closes the loop. With 3
					// lights it lights 0, 1, 2, 0 while dimming 2, 0, 1, 2.
					if( index != 0 ){
						lightColor[ index - 1 ].LightOff();
					}
					else{
						lightColor[ length - 1 ].LightOff();
					}
					lightColor[ index ].LightOn();

					index++;
					countTime = 0;

				}
				if( index >= length ) {
					index = 0;	
				}
			}
		}

		if( GameController.CurState == GameState.Lost 
		|| Singleton<ReadyGo>.Instance.IsReady ) {
			FlickerOff();
		}
	}
	
	public void FlickerOff() {
		if( isFlicker ) {
			for( int i=0; i<length; i++ ) {
				lightColor[i].FlickerOff();
			}
			index     = 0;
			isFlicker = false;
		}
	}

	/// <summary>
	/// Restarts the chase from the first light with a fresh interval.
	/// </summary>
	public void FlickerOn() {
		if( !isFlicker ) {
			index     = 0;
			countTime = 0;
			isFlicker = true;
		}
	}

}
