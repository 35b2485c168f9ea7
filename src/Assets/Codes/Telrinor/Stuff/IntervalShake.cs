/*
 * Starts the RandomShake each time the IntervalAction timer fires.
 */
using UnityEngine;

public class IntervalShake : IntervalAction
{
	public RandomShake shake;
	
	protected override void Move ()
	{
		shake.MoveNow();
	}
}
