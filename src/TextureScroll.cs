/*
 * Spins one slot reel by scrolling the material's texture vertically and stopping on one of
 * numItem equal strips. OnPlay, reached through the Messenger event named onScrollEnter, sets the
 * spin duration and an optional target; Update advances the offset by scrollSpeed per second until
 * maxTime, then snaps it to a strip boundary. Callers read Current and IsPlayEnded, which stays
 * true until Reset or the next OnPlay.
 */
using UnityEngine;

public class TextureScroll : MonoBehaviour {

  public float scrollSpeed = 2.5f;

  private float countTime = 0f;
  private float maxTime   = 3f;
  private float offset    = 0f;
  private float offsetEach;
  private int   current;
  private int   index;

  public int numItem = 7;
  public string onScrollEnter = "tiger";
  private int target = -1;

  private bool isPlayStarted = false;
  private bool isPlayEnded = false;

  private Material material;

  public int Current {
    get { return current; }
  }

  public bool IsPlayStarted {
    get { return isPlayStarted; }
  }

  public bool IsPlayEnded {
    get { return isPlayEnded; }
  }

  void Awake() {
    // Each strip takes 1/numItem of the texture height; e.g. numItem 7 gives about 0.143 per
    // strip.
    offsetEach = 1f / numItem;

    material = renderer.material;

    Reset();
  }

  void Start() {
    Messenger.AddListener<float, int>(onScrollEnter, OnPlay);
  }

  public void Reset() {
    isPlayStarted = false;
    isPlayEnded   = false;
    countTime     = 0f;
  }

  // Update is called once per frame
  void Update () {
    // by time or by animation
    if (!GameController.IsPause && isPlayStarted && !isPlayEnded) {
      if (countTime < maxTime) {
        countTime += Time.deltaTime;
        offset += Time.deltaTime * scrollSpeed;
      }
      else {
        // seek current
        index = Mathf.FloorToInt(offset * numItem);
        current = index % numItem;

        // modify target
        if (target >= 0 && current != target) {
          // When a target is given and the landed strip differs, the offset advances one strip and
          // Current reports target.
          index++;
          current = target;
        }
        offset = index * offsetEach;

        countTime = 0f;

        isPlayStarted = false;
        isPlayEnded   = true;
      }

      material.mainTextureOffset = new Vector2(0f, offset);
    }

    if (GameController.CurState == GameState.Lost) {
      Reset();
    }
  }

  void OnPlay(float mTime, int targetIndex) {
    // refresh
    countTime = 0f;

    // reinitialize
    maxTime = mTime;
    // A negative target lets the reel stop wherever the scroll lands.
    target = targetIndex;

    // start
    isPlayStarted = true;
    isPlayEnded   = false;
  }

}
