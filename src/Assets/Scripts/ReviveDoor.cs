/*
 * Rewards the revive light group. On each new flicker, if either of the two doors is open, it adds
 * 5000 points, plays a sound, shows a message and closes both doors. After three seconds it turns
 * the lights off. The door array needs at least two entries.
 */
using UnityEngine;
using System;

public class ReviveDoor : Singleton<ReviveDoor>
{
    private const int point = 5000;
    private LightGroup lg;
    public LightGroup effect;
    public DoorController[] door;
    private bool isFlicker;
    private string msg = "REVIVAL";
    private float delayTime = 3;

    void Start() 
    {
        lg = GetComponent<LightGroup>();
    }
    void Update()
    {
        // isFlicker makes this run once per flicker until the delayed action or Reset clears it.
        if (lg.IsFlicker && !isFlicker)
        {
            isFlicker = true;
            if (door[0].IsOpened || door[1].IsOpened)
            {
                GameController.AddScore(point);
                Singleton<SoundManager>.Instance.Play(Sound.REVIVAL);
                Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
                door[0].Close();
                door[1].Close();
            }
            StartCoroutine(
                    DelayAction.Do(delayTime,
                        new Action(
                            delegate()
                            {
                                isFlicker = false;
                                lg.FlickerOff();
                                if (effect)
                                {
                                    effect.FlickerOff();
                                }
                            }
                        )
                    )
                );
        }
        // While the game is lost or the ball sits ready, isFlicker is cleared every frame.
        if (GameController.CurState == GameState.Lost || 
            Singleton<ReadyGo>.Instance.IsReady)
        {
            Reset();
        }

    }
    public void Reset() 
    {
        if (isFlicker)
        {
            isFlicker = false;
        }
    }
}
