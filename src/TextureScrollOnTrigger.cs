/*
 * When anything enters the trigger, picks a duration of 2 to 3.5 seconds and a target of 0 or 1,
 * since Random.Range's int form excludes its upper bound. It broadcasts both to every reel on
 * onScrollEnter, then sends onChanged to listeners such as TigerDoor.
 */
using UnityEngine;

public class TextureScrollOnTrigger : MonoBehaviour {

  private float mTime;
  private int target;

  private int numItem = 2;

  // events
  public string onChanged = "onChanged";
  public string onScrollEnter = "tiger";

  void OnTriggerEnter() {
    mTime = Random.Range(2f, 3.5f);
    target = Random.Range(0, numItem);
    Debuger.Log("random target: " + target);

    // scroll them
    Messenger.Broadcast<float, int>(onScrollEnter, mTime, target);

    // tell the other tiger
    Messenger.Broadcast(onChanged);
  }

}
