using UnityEngine;

public class UITweenPositionArc : MonoBehaviour {

	private const float duration = 1f;

	private Vector3 from;
	private Vector3 to;
	private float height;
	private float countTime;

	public void Init( Vector3 begin, Vector3 end ) {
		from = begin;
		to = end;
		height = Vector3.Distance( begin, end ) / 2;
		countTime = 0f;
	}

	// a parabola from 'from' to 'to', its top 'height' above the straight line
	void Update() {
		countTime += Time.deltaTime;
		float t = Mathf.Clamp01( countTime / duration );
		transform.position = Vector3.Lerp( from, to, t ) + Vector3.up * ( 4f * height * t * (1f - t) );
		if( t >= 1f ) {
			Destroy( gameObject );
		}
	}
}
