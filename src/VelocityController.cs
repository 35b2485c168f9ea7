/*
 * Limits a rigidbody's speed on every physics step and nudges it when it comes to rest after a
 * shot. Above dragStartVelocity, speed is clamped to maxVelocity and, while falling, an upward
 * force grows with speed from originalDrag toward maxDrag; below it the stored drag is written
 * back. When a shot ball nearly stops, it casts rays left and right on the Default layer and
 * pushes the ball diagonally down toward the farther hit.
 */
using UnityEngine;

public class VelocityController : MonoBehaviour {

  private float originalDrag;
  private float drag;

  private Rigidbody mRigidbody;

  private float sqrDragStartVelocity;
  private float sqrDragVelocityRange;
  private float sqrMaxVelocity;

  private float sqrVelocityThreshold = 0.01f;

  private float forceAdded = 1f;

  // raycast
  public LayerMask layerMask;

  public float dragStartVelocity = 5f;
  public float dragMaxVelocity   = 10f;
  public float maxVelocity       = 12f;
  public float maxDrag           = 3f;

  private Vector3[] direction = new Vector3[2] {Vector3.left, Vector3.right};
  private Vector3[] forceDirection = new Vector3[2] {new Vector3(-1f, -1f, 0f),
                                                     new Vector3(1f, -1f, 0f)};

  void Awake() {
    originalDrag = rigidbody.drag;
    mRigidbody = rigidbody;
    RefreshInternalVariables();

    // Replaces any inspector value, so the rays only see the Default layer.
    layerMask = 1 << LayerMask.NameToLayer("Default");
  }

  void RefreshInternalVariables() {
    sqrDragStartVelocity = dragStartVelocity * dragStartVelocity;
    // The span of squared speeds between start and max; with the defaults 100 − 25 = 75.
    sqrDragVelocityRange = dragMaxVelocity * dragMaxVelocity - sqrDragStartVelocity;
    sqrMaxVelocity = maxVelocity * maxVelocity;
  }

  void FixedUpdate() {
    Vector3 velocity = mRigidbody.velocity;
    float sqrMag = velocity.sqrMagnitude;
    if (sqrMag > sqrDragStartVelocity) {
      // The clamp keeps direction and is skipped for kinematic bodies.
      if (sqrMag > sqrMaxVelocity && !mRigidbody.isKinematic) {
        mRigidbody.velocity = velocity.normalized * maxVelocity;
      }

      if (velocity.y < 0) {
        // E.g. speed 8 with the defaults and originalDrag 0: (64 − 25) / 75 = 0.52, so the upward
        // force is 0.52 × 3 = 1.56.
        drag = Mathf.Lerp(originalDrag, maxDrag, Mathf.Clamp01((sqrMag - sqrDragStartVelocity) / sqrDragVelocityRange));
        mRigidbody.AddForce(Vector3.up * drag);
      }
    }
    else {
      mRigidbody.drag = originalDrag;
    }

    // under shooted and stop
    if (!mRigidbody.isKinematic &&
        ReadyGo.Instance.IsShooted && sqrMag <= sqrVelocityThreshold) {

      int index = -1;
      float maxDistance = 0f;
      RaycastHit rayInfo;

      if (mRigidbody.IsSleeping()) {
        mRigidbody.WakeUp();
      }

      // detect direction as much as poosible
      for ( int i = 0; i < 2; i++) {

        if (Physics.Raycast(mRigidbody.position, direction[i], out rayInfo, Mathf.Infinity, layerMask)) {

          Debug.Log ("raycast direction: " + direction[i] +
            ", hit at: " + rayInfo.collider.name +
            ", with distance: " + rayInfo.distance);

          // The side with the longer clear distance wins; if neither ray hits, index stays -1 and
          // no force is added.
          if (rayInfo.distance > maxDistance) {
            maxDistance = rayInfo.distance;
            index = i;
          }

        }

      }

      // strengthen
      if (index >= 0) {
        // forceDirection matches direction by index, so a farther hit on the left pushes along
        // (-1, -1, 0), about 1.41 in magnitude with forceAdded 1.
        mRigidbody.AddForce(forceAdded * forceDirection[index]);
      }

    }

  }
}
