/*
 * Watches two-finger touches during play and asks CameraController to toggle its zoom view. Update
 * runs EnlargeV3. It stores both fingers' y positions when either touch begins, and it calls
 * OnEnlarge once both fingers have moved vertically by at least minDistance in a frame where both
 * are moving. EnlargeV1 and EnlargeV2 hold other ways of detecting the gesture.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    bool isEnlarge;
    float oldDistance;
    float newDistance;

    /// <summary>
    /// Start replaces this with an eighth of the screen height using integer division, for example
    /// 240 pixels on a 1920-pixel-tall screen.
    /// </summary>
    float minDistance = 100;
    float leftDistance, rightDistance;
    float[] beginPosition = new float[2];
    float[] endPosition = new float[2];

    void Start()
    {
        minDistance = Screen.height / 8;
    }
	
	void Update()
    {
        // can not enlarge during game over, so it will not callback OnEnlarge at the wrong time
        if (GameController.CurState == GameState.Playing)
        {
            EnlargeV3();
        }
	}

    // camera chchanges while finger moving, not no the end
    // actually it can not stop the Horizonal movement
 
    void EnlargeV1()
    {
        {
            if (Input.touchCount > 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    Vector2 touch1 = Input.GetTouch(0).position;
                    Vector2 touch2 = Input.GetTouch(1).position;

                    // The squared distance orders the same way as the distance but needs no square
                    // root.
                    newDistance = Vector2.SqrMagnitude(touch1 - touch2);

                    // Skips the comparison on the first sample, while oldDistance is still 0.
                    if (oldDistance > 0.1f)
                    {
                        if (newDistance > oldDistance)
                        {
                            isEnlarge = true;
                        }
                        else
                        {
                            isEnlarge = false;
                        }
                    }

                    oldDistance = newDistance;
                }

                // Lifting either finger calls OnEnlarge whatever isEnlarge holds.
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    Singleton<CameraController>.Instance.OnEnlarge();
                    isEnlarge = false;
                }
            }
        }
    }
    
    // jump from no zoom to zoom
	void EnlargeV2()
	{
		if (Input.touchCount > 1)
		{
            // Arms only when both touches move in the same frame; a later lift of either finger
            // then fires the toggle once.
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                if (Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    isEnlarge = true;
                    Debuger.Log ("enlarge moved..");
                }
			}

            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended) {
                    if (isEnlarge)
                    {
                        Singleton<CameraController>.Instance.OnEnlarge ();
                        isEnlarge = false;
                    }
			}
            
		}
	}
	
    void EnlargeV3()
    {
        {
            if (Input.touchCount > 1)
            {
                // A newly landed finger resets both start points, so the swipe is measured from
                // that moment.
                if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    beginPosition[0] = Input.GetTouch(0).position.y;
                    beginPosition[1] = Input.GetTouch(1).position.y;
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    if (Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        endPosition[0] = Input.GetTouch(0).position.y;
                        endPosition[1] = Input.GetTouch(1).position.y;

                        // Only y is measured, and Abs drops the direction, so fingers moving
                        // together or apart vertically both count while sideways motion never
                        // does.
                        leftDistance = Mathf.Abs(endPosition[0] - beginPosition[0]);
                        rightDistance = Mathf.Abs(endPosition[1] - beginPosition[1]);

                        // enlarge judge
                        if (leftDistance >= minDistance && rightDistance >= minDistance)
                        {
                            // enlarge camera
                            Singleton<CameraController>.Instance.OnEnlarge();
                            isEnlarge = false;
                            // Moving the start points to the current ones means a further
                            // minDistance of travel in the same gesture toggles the view again.
                            beginPosition[0] = endPosition[0];
                            beginPosition[1] = endPosition[1];
                        }
                    }
                }
            }
        }
    }
}
