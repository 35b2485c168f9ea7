using UnityEngine;

public class OscillationScale : Oscillation
{
	//when local position or local scale changed,the offset of local uv may changed too
	protected override void Init ()
	{
		base.Init ();
		originPos = target.localScale;
		// A near-zero amplitude defaults to a 0.2 squash on y, so at the sine peak scale.y is the
		// original minus 0.2.
		if(amplitude.sqrMagnitude<0.0001f){
			amplitude=new Vector3(0,-0.2f,0);
		}
	}
	
	protected override void Move ()
	{
		offset=Mathf.Sin(CountTime);		
		target.localScale=originPos+offset*amplitude;
	}
	
	public override void Reset ()
	{
		if(isMoving){
		   target.localScale=originPos;
		}
		base.Reset ();
	}
}
