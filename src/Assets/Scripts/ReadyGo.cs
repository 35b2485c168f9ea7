/// <summary>
/// Tracks the ball on the launch spot: touching this collider sets IsReady and ends any shot,
/// leaving it clears IsReady, and SetShoot marks a shot in flight. On the first touch during the
/// in-game guide it also opens the shoot guide, once until ResetFirstGuide rearms it.
/// </summary>
public class ReadyGo : Singleton<ReadyGo>
{
    private bool isShooted;
    private bool isReady;
    private bool isFirst = true;
    public bool IsShooted
    {
        get { return isShooted; }
    }
    public bool IsReady
    {
        get { return isReady; }
    }
    public void ResetFirstGuide()
    {
        isFirst = true;
    }
    void OnCollisionEnter()
    {
        if (isShooted)
        {
            isShooted = false;
        }
        
        if (!isReady)
        {
            isReady = true;
        }

        if (UIController.CurState == UIState.GuideInGame && isFirst)
        {
            isFirst = false;
            Singleton<UIExtra>.Instance.FirstGuideOpen();
            Singleton<UIFirstGuide>.Instance.GuideStart((int)FirstGuideType.SHOOT);
        }
    }
    void OnCollisionStay()
    {
        if (isShooted)
        {
            isShooted = false;
        }
        if (!isReady)
        {
            isReady = true;
        }
    }
    void OnCollisionExit()
    {
        if (isReady)
        {
            isReady = false;
        }
    }

    void Update()
    {
        if (GameController.CurState == GameState.Lost)
        {
            isShooted = false;
        }
    }
    /// <summary>
    /// Clearing IsReady here stops Shooter from taking more plunger input.
    /// </summary>
    public void SetShoot()
    {
        if (!isShooted)
        {
            isShooted = true;
        }
        if (isReady)
        {
            isReady = false;
        }
    }
    public void Reset()
    {
        isShooted = false;
        isReady = false;
    }
    /// <summary>
    /// Sets the state of a ball already in play: shot, not ready.
    /// </summary>
    public void Restore()
    {
        isShooted = true;
        isReady = false;
    }
}
