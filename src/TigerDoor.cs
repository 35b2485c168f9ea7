/*
 * After an onChanged message, waits until every listed reel has ended and then reads them in
 * pairs. Each pair's Current values are summed into index[0] and index[1], and their total into
 * index[2]. A total of 0 spawns a clone ball with a message, and a pair summing to 2 closes that
 * pair's door if it is open. isChanged then clears, so this runs once per message.
 */
using UnityEngine;

public class TigerDoor : MonoBehaviour {

	public DoorController[] door;
  public TextureScroll[] textureScroll;

  private float scrollSpeed;
  private int[] index = new int[3];

  private bool isUpdated = false;
  private bool isChanged = false;

  private string onChanged = "onChanged";
  private string anotherBallMsg = "EXTRA BALL";
  private string revivalMsg = "REVIVAL";

  void Start() {
    Messenger.AddListener(onChanged, OnChanged);
  }

  void Update() {
    // when playEnd immediately call
    if (isChanged && GameController.CurState == GameState.Playing) {

      isUpdated = true;
      for (int i = 0; i < textureScroll.Length; i++) {
        isUpdated &= textureScroll[i].IsPlayEnded;

        //add index to array
        if (i % 2 == 0) {
          // Needs an even number of reels and at most four, since index holds two pair sums plus
          // their total; with strips 0 or 1 a pair sums to 2 only when both show 1.
          index[i / 2] = textureScroll[i].Current + textureScroll[i + 1].Current;
        }
      }

      // sum additional
      index[2] = index[0] + index[1];

      // While any reel is still spinning nothing is applied, and the check repeats next frame.
      if (isUpdated) {
        // both 0
        if (index[2] == 0) {
          Singleton<BallController>.Instance.GenerateClone(true);
          Singleton<UIDisplayBoard>.Instance.SetAlphaText(anotherBallMsg);
        }

        // one 2, each time same door open, so replate door open
        for (int i = 0; i < 2; i++) {
          if (index[i] == 2 && door[i].IsOpened) {
            door[i].Close();
            Singleton<SoundManager>.Instance.Play(Sound.REVIVAL);
            Singleton<UIDisplayBoard>.Instance.SetAlphaText(revivalMsg);
          }
        }

        isChanged = false;
      }

    }

    if (GameController.CurState == GameState.Lost) {
      isChanged = false;
    }
  }

  void OnChanged() {
    isChanged = true;
  }
}
