/*
 * Starts the linked shake on any trigger entry.
 */
using UnityEngine;

public class ShakeOnTrigger : MonoBehaviour
{
	public RandomShake shake;
	
	void OnTriggerEnter(){
		shake.MoveNow();
	}
	
}
