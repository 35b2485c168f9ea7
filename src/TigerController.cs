/*
 * Runs a slot bonus when something enters the trigger while the light group flickers: all moving
 * bodies pause, the tiger clip plays forward, points are added and after delayTime the reels are
 * told to spin. Update polls every TextureScroll until all have ended, resets them and scores the
 * result in TigerResult. A result of 0 spins again a second later instead of finishing. On
 * finishing, the clip plays backward, and after its length the bodies resume and pause and the
 * extras button are enabled again.
 */
using UnityEngine;

// set tiger itself
// start animation ~ flips
// play scroll ~ scrolls
//
// flips end
// stop&check scrolls ~ scrolls

public class TigerController : MonoBehaviour {

  private static int countNum = 0;

  public Animation tiger;
  public LightGroup lg;
  public DoorController[] door;
  public TextureScroll[] textureScroll;

  private bool isAgain = false;
  private bool isAnimation = false;
  private bool isPlayEnded = false;
  private bool isFinished = false;

  private float clipTime;
  private Rigidbody ball;

  private int count;
  private string clip = "Take 001";
  private float delayTime = 1.5f;
  private string againMsg = "AGAIN";
  private string moneyMsg = "MONEY";
  private string grandMsg = "GRAND PRIZE";
  private string barMsg   = "REVIVAL";
  private string luckyMsg = "LUCKY";
  private string extraBallMsg = "EXTRA BALL";

  public string[] onScrollEnter = new string[] {"tiger"};
  private float[] scrollSpeed = new float[3];
  private float minDistance = 0.5f;

  private int point = 100000;
  private int target = -1;

  void Start() {

    // Used later as the wait for the backward play to finish.
    clipTime = tiger.clip.length;

    // set scroll speed
    count = scrollSpeed.Length;
    SetScrollSpeed();
  }

  /// <summary>
  /// Values are sorted, then each is kept at least a random 0.2 to 0.6 above the one before; e.g.
  /// 2.1, 2.3, 4.8 with a gap of 0.4 turns 2.3 into 2.7, and 4.8 stays since it is far enough
  /// above. They reach TextureScroll as spin durations, so the reels stop in array order.
  /// </summary>
  void SetScrollSpeed() {
    for (int i = 0; i < count; i++) {
      scrollSpeed[i] = Random.Range(2f, 5f);
    }

    System.Array.Sort(scrollSpeed, 0, count);

    for (int i = 1; i < count; i++) {
      minDistance = Random.Range(.2f, .6f);
      // minDistance is drawn again for each neighbouring pair.
      if (scrollSpeed[i] - scrollSpeed[i - 1] < minDistance) {
        scrollSpeed[i] += minDistance;
      }
    }
  }

  void OnTriggerEnter() {
    if (lg.IsFlicker && !isAnimation) {
      lg.FlickerOff();

      isAnimation = true;

      TigerMove();
    }
  }

  void Update() {
    CheckAnimationState();

    if (GameController.CurState == GameState.Lost || ReadyGo.Instance.IsReady) {
      Reset();
    }
  }

  void CheckAnimationState() {
    if (isAnimation && !isPlayEnded) {
      // Starts true and is ANDed with each reel's flag, so it stays true only when every reel has
      // ended.
      isPlayEnded = true;
      foreach (TextureScroll ts in textureScroll) {
        isPlayEnded &= ts.IsPlayEnded;
      }
    }

    if (isPlayEnded) {
      // NOTE
      // must reset before calculation
      foreach (TextureScroll ts in textureScroll) {
        // Clearing IsPlayEnded keeps the next frame from scoring the same spin a second time.
        ts.Reset();
      }

      Debuger.Log("tiger play ended " + countNum++);
      isAnimation = false;
      isPlayEnded = false;

      // result
      TigerResult();

      if (!isAgain) {
        isFinished = true;
      }
      else {
        isAnimation = true;
        isAgain = false;

        // isAnimation stays true so polling resumes for the new spin, whose durations were
        // re-rolled in TigerResult.
        StartCoroutine(DelayAction.Do(1f, ScrollNow));
      }
    }

    if (isFinished) {
      isFinished = false;

      // After delayTime the clip plays at speed -1, then after clipTime more the paused bodies
      // continue and the tiger viewport is left.
      StartCoroutine(DelayAction.Do(delayTime, () => {
          // anim play backward
          tiger[clip].speed = -1f;
          tiger.Play();
          Debuger.Log("===tiger anim play backward===");

          StartCoroutine(DelayAction.Do(clipTime, () => {
              // resume
              TransformController.ContinueAll();
              CameraController.Instance.ExitViewport(Viewport.Tigering);
              isAnimation = false;
              GameController.EnablePause(true);

              UIExtra.Instance.SetExtrasUIButton(true);
            }
          ));
        }
      ));
    }
  }

  void TigerResult() {
    int result = -1;
    // A reward needs reels 0, 1 and 2 to show the same strip; any mismatch returns with isAgain
    // false, so the round finishes.
    int index = textureScroll[0].Current;

    if (textureScroll[1].Current == index &&
        textureScroll[2].Current == index) {

      result = index;
    }
    else {
      return ;
    }

    Debuger.Log("tiger result: " + result);

    switch (result) {
      // 0
      case 0:
        isAgain = true;
        SetMessage(againMsg);
        SetScrollSpeed();
        break;
      // 1
      case 1:
        Singleton<GoldenController>.Instance.SetGoldenBall();
        break;
      // 2
      case 2:
        GameController.AddScore(point);
        SetMessage(moneyMsg);
        break;
      // 3
      case 3:
        Singleton<GoldenController>.Instance.SetGoldenTime(20f, 10);
        SetMessage(grandMsg);
        break;
      // 4
      case 4:
        Revival();
        SetMessage(barMsg);
        break;
      // 5
      case 5:
        Singleton<GoldenController>.Instance.SetGoldenTime(20f, 3);
        SetMessage(luckyMsg);
        break;
      // 6
      case 6:
        Singleton<BallController>.Instance.GenerateClone(true);
        SetMessage(extraBallMsg);
        break;
      default:
        break;
    }
  }

  void SetMessage(string str) {
    Singleton<UIDisplayBoard>.Instance.SetAlphaText(str);
  }

  void Revival() {
    // close tiger's door
    foreach (DoorController dc in door) {
      dc.Close();
    }
  }

  void Reset() {
    // Acts only mid-round, rewinding the clip to its start at forward speed.
    if (isAnimation) {
      isAnimation   = false;
      isPlayEnded   = false;
      isFinished    = false;
      tiger[clip].time  = 0f;
      tiger[clip].speed = 1f;
    }
  }

  void TigerMove() {
    // need pause and goon, save state first
    if (Singleton<BallController>.Instance.Num > 0 && !tiger.isPlaying) {
      // pause all
      TransformController.PauseAll();
      GameController.EnablePause(false);
      UIExtra.Instance.SetExtrasUIButton(false);

      lg.FlickerOff();

      tiger[clip].time  = 0f;
      tiger[clip].speed = 1f;
      tiger.Play();
      Debuger.Log("===tiger anim play foreward===");

      CameraController.Instance.EnterViewport(Viewport.Tigering);

      // add score
      GameController.AddScore(point);

      // start delay cost time
      StartCoroutine(DelayAction.Do(delayTime, ScrollNow));
    }
    else {
      isAnimation = false;
    }
  }

  void ScrollNow() {
    Singleton<SoundManager>.Instance.Play(Sound.PIRATE_SLOT);

    for (int i = 0; i < count; i++) {
      // target is -1 here, so no reel is forced to a strip and the result is wherever each one
      // lands.
      Messenger.Broadcast<float, int>(onScrollEnter[i], scrollSpeed[i], target);
    }
  }
}
