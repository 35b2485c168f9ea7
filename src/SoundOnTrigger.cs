/*
 * On trigger entry, plays the object's own AudioSource if it has one, otherwise the chosen shared
 * sound; it stays silent when sound is off.
 */
using UnityEngine;

public class SoundOnTrigger : MonoBehaviour
{
    public Sound sound;

    void OnTriggerEnter()
    {
        if (!SceneData.GetSound()) return;

        if (audio)
        {
            if (!SceneData.GetSound()) return;
            audio.Play();
        }
        else
        {
            Singleton<SoundManager>.Instance.Play(sound);
        }
    }
}
