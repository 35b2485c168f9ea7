/*
 * Scrolls the material's texture continuously at speed texture heights per second, and every
 * maxTime seconds returns the offset to zero.
 */
using UnityEngine;

public class TextureScrollAlways : MonoBehaviour {

  private float countTime = 0f;
  private float maxTime   = 10f;
  private float offset    = 0f;
  private float offsetEach;
  private int   index;

  public int numItem = 7;
  public float speed = 0.2f;

  private Material material;

  // Use this for initialization
  void Start () {
    offsetEach = 1f / numItem;

    material = renderer.material;
  }

  // Update is called once per frame
  void Update () {
    // by time or by animation
    if (countTime < maxTime) {
      countTime += Time.deltaTime;
      offset += Time.deltaTime * speed;
    }
    else {
      index = Mathf.FloorToInt(offset * numItem);
      offset = index * offsetEach;

      countTime = 0f;

      // With the defaults the texture travels 0.2 × 10 = 2 full heights before it starts again
      // from zero.
      offset = 0f;
    }

    material.mainTextureOffset = new Vector2(0f, offset);
  }

}
