/*
 * Controls one looping animation clip on this object. Pause saves the clip time and stops the
 * clip; Recover restores that time and plays it, or restarts the clip when nothing was paused.
 * Every method does nothing until Start has cached the Animation.
 */
using UnityEngine;

public class TweenCamera : Singleton<TweenCamera>
{
    Animation mAnim;
    string clip;
    float pauseTime;

    public bool isPause;

    void Start()
    {
	    mAnim = animation;
        clip = mAnim.clip.name;
        mAnim.wrapMode = WrapMode.Loop;
    }

    public void Play()
    {
        if (!mAnim) return;

        // replay animation
        if (mAnim.isPlaying) mAnim[clip].time = 0;
        mAnim.Play();
    }

    public void Stop()
    {
        if (!mAnim) return;
        if (mAnim.isPlaying) mAnim.Stop(); ;
    }

    public void Pause()
    {
        if (!mAnim) return;
        if (mAnim.isPlaying)
        {
            isPause = true;
            pauseTime = mAnim[clip].time;
            // Stopping rewinds playback, so the saved time is what carries the position across.
            mAnim.Stop();
        }
    }

    public void Recover()
    {
        if (!mAnim) return;
        if (isPause)
        {
            isPause = false;
            mAnim[clip].time = pauseTime;
            mAnim.Play();
        }
        else
        {
            Play();
        }
    }
}
