/*
 * Holds the first body that collides with it and launches it straight up once it has settled.
 * After delayTime of unpaused play isShoot is set, and the next physics step with speed at or
 * below 0.1 adds a random upward velocity of 16 to 18. A lost state or a ready ball cancels a
 * pending launch.
 */
using UnityEngine;

public class Thrilling : MonoBehaviour {

  private bool isReady = false;
  private bool isShoot = false;
  private Rigidbody ball;
  private float countTime = 0f;

  public float minforce = 16.0f;
  public float maxForce = 18.0f;

  private float threshold = 0.01f;

  private float delayTime = 1f;


  public bool IsReady {
    get { return isReady; }
  }


  void OnCollisionEnter(Collision other) {
    // Only the first collision is captured; others are ignored until a launch or a cancel clears
    // isReady.
    if (!isReady) {
      isReady = true;
      ball = other.rigidbody;
    }
  }

  void FixedUpdate() {
    if (isReady) {
      // The threshold is on squared speed, so 0.01 means a speed of 0.1.
      if (ball.velocity.sqrMagnitude <= threshold && isShoot) {
        isReady = false;
        isShoot = false;

        // VelocityChange ignores mass, so the upward speed gained is the same for any body.
        ball.AddForce(Vector3.up * Random.Range(minforce, maxForce), ForceMode.VelocityChange);
      }
    }
  }


  void Update() {
    if (isReady && !GameController.IsPause) {
      if (countTime < delayTime) {
        countTime += Time.deltaTime;
      }
      else {
        // start comparing
        isShoot = true;
        // countTime restarts but isShoot stays true until the launch happens.
        countTime = 0f;
      }
    }

    if ( GameController.CurState == GameState.Lost || ReadyGo.Instance.IsReady) {
      if (isReady) {
        isReady = false;
        isShoot = false;
        countTime = 0f;
      }
    }
  }

}
