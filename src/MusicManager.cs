/*
 * Plays one background clip at a time from the music array: index 0 outside gameplay, or 1 plus
 * the current map during play. SetMusic picks the index, and LoadMusic swaps the AudioSource clip
 * only when the index changes. Pause, Recover and turning music on do nothing while the music
 * setting is off.
 */
using UnityEngine;

public class MusicManager : SingletonDontDestroyOnLoad<MusicManager>
{
    public AudioClip[] music;

    AudioClip mAudioClip;

    int current = -1;

    bool isPause;

    void Start()
    {
        // On small phones with music off, dropping the array lets its clips be unloaded; LoadMusic
        // then assigns no clip.
        if (Performance.IsSmallPhone() && SceneData.GetMusic() == false) {
            music = null;
            Resources.UnloadUnusedAssets();
        }
    }

    bool isPlaying()
    {
        return UIController.CurState == UIState.Playing || UIController.CurState == UIState.GuideInGame;
    }

    // true : audio clip has loaded
    // false : has loaded a new clip
    bool LoadMusic(int index)
    {
        // A return of true means the index was already current and the clip was left in place.
        if (index == current) return true;

        current = index;

        Debuger.Log("load music: " + index);

        // unload
        if (mAudioClip != null)
        {
            Debuger.Log("unload asset: " + mAudioClip);
            // Frees the previous clip before a new one is assigned.
            Resources.UnloadAsset(mAudioClip);
        }

        // load other clip
        if (index >= 0 && music != null)
        {
            mAudioClip = music[index];
        }
        else
        {
            mAudioClip = null;
        }

        // assign music
        audio.clip = mAudioClip;

        return false;
    }

    public void Pause()
    {
        if (!SceneData.GetMusic() || audio == null) return;

        if (audio.isPlaying)
        {
            audio.Pause();
            isPause = true;
        }
    }

    public void Recover()
    {
        if (!SceneData.GetMusic() || audio == null) return;

        if (isPause)
        {
            audio.Play();
            isPause = false;
        }
        else
        {
            SetMusic(true);
        }
    }

    /// <summary>
    ///  index of music :
    ///  0 : index of ui
    ///  1 - n : index of map
    /// </summary> 
    public void SetMusic(bool isOn)
    {
        Debuger.Log("set music " + isOn);

        if (isOn)
        {
            if (!SceneData.GetMusic()) return;


            bool hasLoaded = false;

            int index = 0;

            // Outside the playing and in-game guide states, the index stays 0. Otherwise
            // UIMap.Current is used unless it is negative, in which case BallController.Current is
            // used; map 2 gives clip 3.
            if (isPlaying())
            {
                // map music index
                // index starts from 1, must + 1
                index = 1 + (UIMap.Current >= 0 ? UIMap.Current : Singleton<BallController>.Instance.Current);
            }

            hasLoaded = LoadMusic(index);

            if (!hasLoaded) Debuger.Log("load different music ..." + index);

            // A clip that is already loaded and playing keeps going instead of restarting.
            if (hasLoaded && audio.isPlaying)
            {
                return;
            }

            Debuger.Log("play music now..." + index);
            audio.Play();
        }
        else
        {
            if (audio == null) return;
            audio.Stop();
        }
    }
}
