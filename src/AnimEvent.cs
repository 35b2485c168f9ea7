/*
 * Deactivates this object and all its children when DisableAfterAnim is called.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour 
{
    void DisableAfterAnim()
    {
        gameObject.SetActiveRecursively(false);
    }
}
