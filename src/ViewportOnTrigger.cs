/*
 * Forwards trigger entry and exit from any collider to CameraController as requests for
 * targetViewport, each sent only when its own flag is set.
 */
using UnityEngine;

public class ViewportOnTrigger : MonoBehaviour
{
    public bool isEnter;
    public bool isExit;
    public Viewport targetViewport = Viewport.Following;

    void OnTriggerEnter(Collider other)
    {
        if (isEnter)
        {
            Singleton<CameraController>.Instance.EnterViewport(targetViewport);
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (isExit)
        {
            Singleton<CameraController>.Instance.ExitViewport(targetViewport);
        }
    }
}
