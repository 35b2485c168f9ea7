/*
 * Counts physics steps in which a ball or clone stays in contact with this flipper; eight within
 * three seconds force the ball's StuckDetection into its stuck state. The count clears when the
 * window expires below the limit, or on a lost or ready state.
 */
using UnityEngine;

// ball touch or stay:
// 1. make stuck detection glob to true
// this used in bumper, flipper and others.
public class StuckResetInFlipper : MonoBehaviour {

  private string ballTag  = "Ball";
  private string cloneTag = "Clone";

  private float countTime = 0f;
  private float maxTime = 3f;

  private int count = 0;
  private int maxCount = 8;


  /// <summary>
  /// OnCollisionStay fires on each physics step of contact, so at a 0.02 s step eight counts need
  /// only about 0.16 s of continuous contact.
  /// </summary>
  void OnCollisionStay(Collision other) {

    if (other.collider.tag == ballTag || other.collider.tag == cloneTag) {
      count++;

      if (count >= maxCount) {
        StuckDetection sd = other.collider.GetComponent<StuckDetection>();

        if (sd != null) {
          sd.SetStuckDetection();
          Reset();
        }
      }
    }

  }

  void Update() {
    if (count > 0 && GameController.CurState == GameState.Playing) {
      countTime += Time.deltaTime;
      if (countTime >= maxTime && count < maxCount) {
        Reset();
      }
    }

    if ( GameController.CurState == GameState.Lost || ReadyGo.Instance.IsReady) {
      Reset();
    }

  }

  void Reset() {
    if (count > 0) {
      count = 0;
      countTime = 0f;
    }
  }


}
