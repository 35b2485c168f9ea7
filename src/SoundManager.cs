/*
 * Plays, pauses and resumes a fixed set of AudioSources indexed by Sound enum value. Pause marks
 * the sources it stopped so that Recover restarts only those. Each method does nothing when the
 * sound setting is off.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> 
{
    public AudioSource[] sound;

    int length;
    bool[] isPaused;

    void Start()
    {
        length = sound.Length;
        isPaused = new bool[length];
    }
	
	public void Play(Sound SOUND_ID)
    {
        if (!SceneData.GetSound()) return;
        
        int sound_id = (int) SOUND_ID;
        // The enum value must be below sound.Length; an empty slot is skipped.
        if (sound[sound_id]  == null) return;

        // A sound that is already playing is not restarted.
        if (!sound[sound_id].isPlaying)
        {
            sound[sound_id].Play();
        }
	}

    public void Pause()
    {
        if (!SceneData.GetSound()) return;

        for (int i = 0; i < length; i++)
        {
            if (sound[i] == null) continue;
            if (sound[i].isPlaying)
            {
                sound[i].Pause();
                isPaused[i] = true;
            }
        }
    }

    public void Recover()
    {
        if (!SceneData.GetSound()) return;

        for (int i = 0; i < length; i++)
        {
            if (sound[i] == null || !isPaused[i]) continue;
            isPaused[i] = false;
            sound[i].Play();
        }
    }
}
