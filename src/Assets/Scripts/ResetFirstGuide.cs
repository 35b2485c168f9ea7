/*
 * Rearms the first-guide prompts in ReadyGo and Shooter when a body enters this trigger while
 * falling or at rest (velocity y <= 0). This happens only while the first guide is unfinished and
 * shown in game. With isDown false the trigger does nothing.
 */
using UnityEngine;
public class ResetFirstGuide : MonoBehaviour
{
    public bool isDown = true;

    void OnTriggerEnter(Collider other) 
    {
        if (SceneData.GetGuideFinished(GuideType.FirstGuide) == false)
        {
            if (UIController.CurState == UIState.GuideInGame)
            {
                if (isDown)
                {
                    if (other.rigidbody.velocity.y <= 0 && 
                        !SceneData.GetGuideFinished(GuideType.FirstGuide))
                    {
                        Singleton<ReadyGo>.Instance.ResetFirstGuide();
                        Singleton<Shooter>.Instance.ResetFirstGuide();
                        Singleton<Shooter>.Instance.ResetExrasGuide();
                    }
                }
            }
        }
    }
}
