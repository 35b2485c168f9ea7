/*
 * Slides an object along -z from its start to a target depth once Ready is called, and awards 2000
 * points on arrival. It slides back when reset or when the game is lost. Only z is moved and
 * compared, so the target must lie at a lower z than the start. The collider's trigger state flips
 * between the two ends, inverted when isStartedTrigger is set.
 */
using UnityEngine;

public class MovingGradually : MonoBehaviour
{
    public Transform mTransform;
    public Transform targetTransform;
    public Collider mCollider;
    public bool isStartedTrigger;

    private bool isReached;
    private bool isReady;
    private bool isReset;
    private Vector3 beginPosition;
    private Vector3 endPosition;
    public float speed = 0.1f;
    private float minDistance = 0.01f;
    private int point = 2000;

    public bool IsReached
    {
        get { return isReached; }
    }
    void Start()
    {
        beginPosition = mTransform.position;
        endPosition = targetTransform.position;
        if (mCollider == null)
            mCollider = collider;
        SetTriggerState(false);
    }
    /// <summary>
    /// false leaves the collider solid at the start, unless isStartedTrigger inverts it.
    /// </summary>
    void SetTriggerState(bool state) 
    {
        if (isStartedTrigger)
            mCollider.isTrigger = !state;
        else
            mCollider.isTrigger = state;
    }
    public void Ready()
    {
        // Ignored while already moving or parked at the target.
        if (!isReady && !isReached)
        {
            isReady = true;
            Debuger.Log("moving gradually ready!");
        }
    }
    void Update()
    {
        if (GameController.CurState == GameState.Playing && isReady)
        {
            MovingToTarget(speed * 2);
        }

        // Reads as (isReset && isReached) || Lost; MovingToOrigin does nothing unless isReached.
        if (isReset && isReached || GameController.CurState == GameState.Lost)
        {
            MovingToOrigin(speed * 5);
        }
        // When the ball is ready for a new launch, a parked object is snapped back at once rather
        // than slid.
        if (GameController.CurState == GameState.Playing && Singleton<ReadyGo>.Instance.IsReady && isReached)
        {
            SetTriggerState(false);
            mTransform.position = beginPosition;
            isReached = false;
            isReset = true;
        }
    }
    void MovingToTarget(float acceleration)
    {
        if (!isReached)
        {
            mTransform.position += Vector3.back * acceleration * Time.deltaTime;
            // Arrival counts once within minDistance of the target z, or past it, and then snaps
            // exactly onto it.
            if (mTransform.position.z - endPosition.z <= minDistance)
            {
                SetTriggerState(true);
                mTransform.position = endPosition;
                isReady = false;
                isReached = true;
                GameController.AddScore(point);
            }
        }
    }
    void MovingToOrigin(float acceleration)
    {
        if (isReached)
        {
            mTransform.position += Vector3.forward * acceleration * Time.deltaTime;
            if (beginPosition.z - mTransform.position.z <= minDistance)
            {
                SetTriggerState(false);
                mTransform.position = beginPosition;
                isReset = false;
                isReached = false;
            }
        }
    }
    public void Reset()
    {
        isReset = true;
    }
}
