/*
 * On any trigger entry, asks the GoldenController to start the golden ball.
 */
using UnityEngine;

public class GoldenBallOnTrigger : MonoBehaviour
{
	void OnTriggerEnter(){
		Singleton<GoldenController>.Instance.SetGoldenBall();
	}
}
