/*
 * Shows the saved ball material as this sprite. Awake loads the picker's data first, the first
 * enable sets the sprite, and Init syncs it again after Yes saves a new choice.
 */
using UnityEngine;

public class UICustomBallGuide : Singleton<UICustomBallGuide>
{
    private UISprite mSprite;
    private bool isInit;

	public UICustomBall customBall;

    public override void Awake()
    {
        base.Awake();

        mSprite = GetComponent<UISprite>();
        customBall.LoadData();
    }

    void OnEnable()
    {
        if (isInit)
            return;
        isInit = true;
        Init();
    }

    public void Init()
    {
        var name = UICustomBall.GetMatName();
        if (!mSprite.spriteName.Equals(name))
        {
            mSprite.spriteName = name;
        }
    }
}
