/*
 * At start and on each Reset, draws a duration of 1 to 3 seconds and a target strip for each of
 * length reels. Durations are sorted so the reels stop in array order, and each duration and
 * target pair is broadcast on that reel's onScrollEnter event.
 */
using UnityEngine;

public class TigerInit : Singleton<TigerInit> {

  private float[] maxTime;
  private int[] target;

  // length must be the multiple of numItem
  public int numItem = 2;
  public int length  = 4;

  public string[] onScrollEnter = new string[] {"tiger"};

  void Start() {
    maxTime = new float[length];
    target = new int[length];

    Reset();
  }

  public void Reset() {
    // calc maxTime
    for (int i = 0; i < length; i++) {
      maxTime[i] = Random.Range(1f, 3f);
      target[i]  = Random.Range(0, numItem);

      // In each pair (odd i with the even i before it), a repeated target moves to the next strip
      // modulo numItem; with numItem 2, targets 1 and 1 become 1 and 0, so the two reels of a pair
      // always differ.
      if (i % 2 == 1 && target[i] == target[i - 1]) {
        target[i] = ++target[i] % numItem;
      }
    }

    // sort
    System.Array.Sort(maxTime, 0, length);

    // broadcast
    for (int i = 0; i < length; i++) {
      Messenger.Broadcast<float, int>(onScrollEnter[i], maxTime[i], target[i]);
    }

  }

}
