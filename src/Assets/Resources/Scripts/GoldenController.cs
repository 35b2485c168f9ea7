/*
 * Starts a timed score multiplier, reusing a GoldenTime or GoldenBall that FindObjectOfType finds
 * in the scene or otherwise creating a new object to carry one. A repeated call passes the new
 * time and multiplier to the object already found instead of adding a second one.
 */
using UnityEngine;

public class GoldenController : Singleton<GoldenController> {

	public GoldenController() {
	}

	public GoldenTime SetGoldenTime( float maxTime, int multiply ) {
		GoldenTime goldenTime = FindObjectOfType( typeof( GoldenTime ) ) as GoldenTime;
		if( goldenTime ) {
			goldenTime.SetGoldenTime( maxTime, multiply );

		}
		else {
			GameObject obj = new GameObject( "GoldenTime" );
			goldenTime = obj.AddComponent<GoldenTime>();
			goldenTime.SetGoldenTime( maxTime, multiply );
		}
		return goldenTime;
	}

	public void SetGoldenBall() {
		// Default golden ball: 20 seconds at double score.
		SetGoldenBall( 20f, 2 );
	}

	public GoldenBall SetGoldenBall( float maxTime, int multiply ) {
		GoldenBall goldenBall = FindObjectOfType( typeof( GoldenBall ) ) as GoldenBall;
		if( goldenBall ) {
			Debug.Log( "already golden ball" );
			goldenBall.SetGoldenTime( maxTime, multiply );

		}
		else {
			GameObject obj = new GameObject( "GoldenBall" );
			goldenBall = obj.AddComponent<GoldenBall>();
			goldenBall.SetGoldenTime( maxTime, multiply );
		}
		return goldenBall;
	}
}
