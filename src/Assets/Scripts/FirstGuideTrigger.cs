/*
 * Starts the guide step named by guideType when anything enters this trigger during the in-game
 * guide, unless that step is finished.
 */
using UnityEngine;

public class FirstGuideTrigger : MonoBehaviour
{
    public FirstGuideType guideType;
    void OnTriggerEnter() 
    {
        if (UIController.CurState == UIState.GuideInGame &&
            Singleton<UIFirstGuide>.Instance.GetFinishedState((int)guideType) == false)
        {
            Singleton<UIFirstGuide>.Instance.GuideStart((int)guideType);
        }
    }
}
