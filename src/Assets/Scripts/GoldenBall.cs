/*
 * GoldenTime variant for the golden ball. Starting it also plays the sound, switches the ball
 * material and shows the message. Reset restores the normal material before the base reset, and
 * Restore reapplies the golden look when the restored multiply is above 1.
 */
using UnityEngine;

public class GoldenBall : GoldenTime
{
	private const string goldenTimeMsg = "GOLD BALL";
	
	public override void SetGoldenTime (float mTime,int multi)
	{
		base.SetGoldenTime (mTime,multi);
		SetGoldenTexture();
		Singleton<UIDisplayBoard>.Instance.SetAlphaText(goldenTimeMsg);
	}
	
	private void SetGoldenTexture(){
		Singleton<SoundManager>.Instance.Play(Sound.GOLDEN_BALL);
		Singleton<MatController>.Instance.SetMaterial (true);
	}
	
	protected override void Reset ()
	{
		Singleton<MatController>.Instance.SetMaterial();
		base.Reset ();
	}
	
	public void Restore(float cTime){
		base.Restore (cTime,20,2);
		if(multiply>1){
		   SetGoldenTexture();
		}
	}
}
