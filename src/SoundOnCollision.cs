/*
 * Plays this object's AudioSource on any collision while sound is enabled.
 */
using UnityEngine;

public class SoundOnCollision : MonoBehaviour 
{
    void OnCollisionEnter()
    {
        if (!SceneData.GetSound()) return;
        audio.Play();
    }
}
