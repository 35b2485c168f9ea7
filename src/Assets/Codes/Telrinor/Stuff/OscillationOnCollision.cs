using UnityEngine;

public class OscillationOnCollision : MonoBehaviour
{
	public Oscillation osc;
	void OnCollisionEnter(){
		// Every contact calls this, but it is ignored while already moving.
		osc.MoveNow();
	}
}
