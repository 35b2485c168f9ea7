using UnityEngine;

// ball touch or stay:
// 1. make stuck detection glob to true
// this used in bumper, flipper and others.
public class StuckReset : MonoBehaviour {

  private string ballTag  = "Ball";
  private string cloneTag = "Clone";

  void OnCollisionEnter(Collision other) {

    // Clones count as balls too; a ball-tagged object without StuckDetection is skipped.
    if (other.collider.tag == ballTag || other.collider.tag == cloneTag) {
      StuckDetection sd = other.collider.GetComponent<StuckDetection>();

      if (sd != null) {
        sd.SetStuckDetection();
      }
    }

  }

}
