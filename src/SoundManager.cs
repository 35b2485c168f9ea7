using UnityEngine;

public class SoundManager : Singleton<SoundManager> 
{
    public AudioSource[] sound;

    int length;

    void Start()
    {
        length = sound.Length;
    }
	
	public void Play(Sound SOUND_ID)
    {
        if (!SceneData.GetSound()) return;
        
        int sound_id = (int) SOUND_ID;
        if (sound[sound_id]  == null) return;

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
            }
        }
    }

    public void Recover()
    {
        if (!SceneData.GetSound()) return;

        for (int i = 0; i < length; i++)
        {
            if (sound[i] == null) continue;
            sound[i].Play();
        }
    }
}
