/*
 * After Play, counts this object's UILabel from one number to the other over half a second, then
 * stops.
 */
using UnityEngine;

public class UINumberAnim : MonoBehaviour {

	private const float duration = 0.5f;

	private UILabel label;
	private int from;
	private int to;
	private float countTime;
	private bool isPlaying;

	public void Play( int oldNum, int newNum ) {
		label = GetComponent<UILabel>();
		from = oldNum;
		to = newNum;
		countTime = 0f;
		isPlaying = true;
	}

	void Update() {
		if( !isPlaying ) {
			return;
		}
		countTime += Time.deltaTime;
		float t = Mathf.Clamp01( countTime / duration );
		// The cast truncates, so 0 to 10 at t 0.55 shows 5.
		label.text = GameController.GetFormatText( from + (long)( (to - from) * t ) );
		if( t >= 1f ) {
			isPlaying = false;
		}
	}
}
