/*
 * Moves the target from its start position by amplitude times the sine offset. A near-zero
 * amplitude defaults to a vertical bob of 0.1 at speed 50.
 */
using UnityEngine;

public class OscillationPosition : Oscillation
{
	protected override void Init ()
	{
		base.Init ();
		originPos=target.position;
		if(amplitude.sqrMagnitude<0.000001f){
			amplitude=new Vector3(0,0.1f,0);
			speed=50;
		}
	}
	
	protected override void Move ()
	{
		offset=Mathf.Sin(CountTime);
		target.position=originPos+offset*amplitude;
	}
	
	public override void Reset ()
	{
		if(isMoving){
			target.position=originPos;
		}
		base.Reset ();
	}
}
