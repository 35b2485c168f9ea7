using UnityEngine;

/// <summary>
/// 	Handle the transition of of UI. Controls which State and previous State of UI.
/// </summary>
public class UIController : MonoBehaviour
{
    private static UIState prevState;
    private static UIState curState;

    public static UIState PrevState
    {
        get { return prevState; }
    }

    public static UIState CurState
    {
        get { return curState; }
    }

    /// <summary>
    /// Setting the current state again is ignored, so repeated calls never overwrite prevState with
    /// the current state.
    /// </summary>
    public static void SetState(UIState target)
    {
        if (target != curState)
        {
            prevState = CurState;
            curState = target;
        }
    }

    private static UIState previousPrev;

    public static void ResetPrevState()
    {
        if (prevState != previousPrev)
            prevState = previousPrev;
    }

    /// <summary>
    /// This stores prevState for a later ResetPrevState. It does not return anything.
    /// </summary>
    public static void GetPrevState()
    {
        previousPrev = prevState;
    }
}
