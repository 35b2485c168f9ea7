/*
 * Starts every listed Oscillation each time the IntervalAction timer fires.
 */
using UnityEngine;

public class IntervalOscillation : IntervalAction
{
	public Oscillation[] osc;
	protected override void Move ()
	{
		foreach(Oscillation o in osc){
			o.MoveNow();
		}
	}
}
