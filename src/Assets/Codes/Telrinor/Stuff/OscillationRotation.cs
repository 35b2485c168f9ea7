/*
 * Each frame, rotates the target by amplitude times the sine offset, speed and frame time, and
 * Reset restores the original local rotation. A near-zero amplitude defaults to 1000 about the up
 * axis.
 */
using UnityEngine;

public class OscillationRotation : Oscillation
{
	protected override void Init ()
	{
		base.Init ();
		originPos=target.localRotation.eulerAngles;
		if(amplitude.sqrMagnitude<0.000001f){
			amplitude=Vector3.up*1000;
		}
	}
	
	protected override void Move ()
	{
		offset=Mathf.Sin(CountTime);
		target.Rotate(amplitude*Time.deltaTime*offset*speed);
	}
	
	public override void Reset ()
	{
		if(isMoving){
			target.localRotation=Quaternion.Euler(originPos);
		}
		base.Reset ();
	}
}
