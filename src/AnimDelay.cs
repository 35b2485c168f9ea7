/*
 * Starts the looping animation after a random 0 to 4 second delay, except on low phones.
 */
using UnityEngine;
using System;

public class AnimDelay : Anim 
{
	public override void Start () 
	{
        if (!Performance.IsLowPhone())
        {
		    base.Start();
		    float time = UnityEngine.Random.Range(0f, 4f);
            StartCoroutine(DelayAction.Do(time, () => mAnim.Play()));
        }
	}
}
