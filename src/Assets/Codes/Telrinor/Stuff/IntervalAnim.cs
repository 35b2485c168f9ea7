/*
 * Plays the animation each time the IntervalAction timer fires, unless it is still playing.
 */
using UnityEngine;

public class IntervalAnim : IntervalAction
{
	public Animation mAnim;
	
	protected override void Move(){
	 if(!mAnim.isPlaying){
	 	mAnim.Play();
	  }
	}
}
