/*
 * Watches the ball's movement over fixed windows of play time and flags it as stuck when it has
 * barely moved and is neither resting at the saver nor inside an intention flipper trigger. Update
 * sums the squared per-frame displacement into sqrDeltaMovement for maxTime seconds, then
 * UpdateStuckState judges that window and ActiveShake shows the shake window and turns on the
 * shared ShakeDetection. FixedUpdate polls that ShakeDetection, and once a shake is reported
 * ShakeItOff returns the ball to the revive point. Other components can force the stuck path
 * through SetStuckDetection.
 */
using UnityEngine;

public class StuckDetection : MonoBehaviour {

  //==================================================
  // private
  private ShakeDetection shakeDetection;

  // for update frequently, cache
  private Transform mTrans;
  private Rigidbody  mRigidbody;
  private Collider   mCollider;

  // stuck detection related
  private bool  isStuckDetected = false;
  private float countTime = 0f;
  private float maxTime = 1f;

  private Vector3 prevPosition;
  private Vector3 stepMovement;
  private float sqrStepMovement;

  private float sqrDeltaMovement;
  /// <summary>
  /// Compared against a sum of squared per-frame steps, not the squared net distance; e.g. 60
  /// frames each moving 0.0001 give 60 × 1e-8 = 6e-7, still under this value, so the ball counts as
  /// stuck.
  /// </summary>
  private float sqrDeltaMovementThreshold = 0.000001f;

  private bool isNeedShakeOff = false;
  private DontGoThroughThings dontGoThroughThings;

  // intention flipper tag
  private string intentionTag = "IntentionFlipper";
  private bool isAtIntentionPosition = false;

  // saver position and ball relationship
  private Vector2 saverPosition;
  private Vector2 ballPosition;

  // debug
  private string tempTag;
  private int instanceID;

  //==================================================
  // MonoBehaviour functions
  void Start() {

    instanceID = GetInstanceID();

    // cache
    mTrans     = transform;
    mRigidbody = rigidbody;
    mCollider  = collider;

    prevPosition = mTrans.position;

    saverPosition = Singleton<SaverBox>.Instance.SaverPosition;

    shakeDetection = FindObjectOfType(typeof(ShakeDetection)) as ShakeDetection;

    dontGoThroughThings = GetComponent<DontGoThroughThings>();

    // for performance
    if (Performance.IsLowPhone()) {
      // A thousand times smaller, so on low phones a window counts as stuck only when the ball has
      // moved far less.
      sqrDeltaMovementThreshold = 0.000000001f;
    }

  }

  void OnTriggerEnter(Collider other) {
    if (other.collider.tag == intentionTag) {
      isAtIntentionPosition = true;
    }
  }

  void OnTriggerExit(Collider other) {
    if (other.collider.tag == intentionTag) {
      isAtIntentionPosition = false;
      // Leaving the trigger restarts the window, so motion measured while the ball was exempt does
      // not carry into the next judgement.
      countTime         = 0f;
      sqrDeltaMovement  = 0f;
    }
  }

  void Update() {
    if ( GameController.CurState == GameState.Playing && !isStuckDetected ) {
        // Once isStuckDetected is set this whole block is skipped until Reset clears it, so no new
        // window is measured during a shake prompt.
        if (countTime < maxTime) {

          countTime += Time.deltaTime;

          stepMovement = mTrans.position - prevPosition;
          sqrStepMovement = stepMovement.sqrMagnitude;

          sqrDeltaMovement += sqrStepMovement;
        }
        // time's up, and start to work
        else {
          // update stuck state
          UpdateStuckState();

          // activate shake if needed
          if (isStuckDetected) {
            ActiveShake();
          }

          // Both counters restart after every evaluation, whether or not the ball was judged
          // stuck.
          countTime         = 0f;
          sqrDeltaMovement  = 0f;
        }

        // Refreshed on every playing frame, including the evaluation frame, so the next step
        // measures only one frame's motion.
        prevPosition = mTrans.position;
    }

    // if lost, reset the state
    if ( GameController.CurState == GameState.Lost || ReadyGo.Instance.IsReady) {
      // Reset only acts when isStuckDetected is set; otherwise this call changes nothing.
      Reset();
    }
  }

  void ActiveShake() {
    UIExtra.Instance.ActivateShakeWindow(true);
    shakeDetection.IsShakeDetecting = true;
  }

  void UpdateStuckState() {
    isStuckDetected = false;

    if (GameController.CurState == GameState.Playing &&
        !ReadyGo.Instance.IsReady &&
        !mRigidbody.isKinematic &&    // cannot detect when falling from top to bottom
        sqrDeltaMovement <= sqrDeltaMovementThreshold &&
        ConditionDetection()) {

      isStuckDetected = true;
    }
  }

  bool ConditionDetection() {
    bool detect = !isAtSaverPosition() && !isAtIntentionPosition;

    return detect;
  }

  bool isAtSaverPosition() {
    if (!Singleton<SaverBox>.Instance.IsDrop) {
      ballPosition = mTrans.position;
      // Only x and y are compared, since the positions are Vector2; a squared distance of 0.5
      // means within about 0.71 units of the saver.
      if (Vector2.SqrMagnitude(ballPosition - saverPosition) <= 0.5f) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Zeroing the counters here means the next normal window starts fresh once the shake is handled.
  /// </summary>
  public void SetStuckDetection() {
    isStuckDetected = true;
    ActiveShake();
    ResetForcely();
    Debug.Log("===stuck special===");
  }

  public void ResetForcely() {
    countTime = 0f;
    sqrDeltaMovement = 0f;
  }

  void Reset() {
    if (isStuckDetected) {
      shakeDetection.IsShakeDetected = false;
      isStuckDetected   = false;
      isNeedShakeOff    = false;
      isAtIntentionPosition = false;
      countTime         = 0f;
      sqrDeltaMovement  = 0f;
    }
  }

  void FixedUpdate() {
    // isNeedShakeOff latches so ShakeItOff runs once per reported shake, until Reset clears the
    // latch.
    if (shakeDetection.IsShakeDetected && !isNeedShakeOff) {
      Debuger.Log("ready to shake it off.");
      isNeedShakeOff = true;
      ShakeItOff();
    }
  }

  void ShakeItOff() {
    UIExtra.Instance.ActivateShakeWindow(false);

    // restore pair
    StartCoroutine(DelayAction.Do(Random.Range(0f, 1f), () => {
        TransformController.Move(mRigidbody, Singleton<BallController>.Instance.reviveTransform.position);
        TransformController.Resume(mRigidbody, Singleton<BallController>.Instance.GetReviveVelocity());

        ReadyGo.Instance.Restore();
        CameraController.Instance.Reset();

        Reset();
      }
    ));
  }
}
