/*
 * Plunger that launches the ball upward from the launch spot. While the ball rests there during
 * play, a downward one-finger drag on Android, or holding Fire3 elsewhere, pulls the plunger back
 * up to maxDistance. Pulling moves shooterTrans and squashes the spring, and releasing sets
 * isShoot. FixedUpdate then gives the ball an upward velocity change proportional to the pull, and
 * Reset puts plunger and spring back. During the in-game guide, input counts only while the shoot
 * guide step is active.
 */
using UnityEngine;

public class Shooter : Singleton<Shooter>
{

    public float power = 16f;
    public float speed = 6f;
    public float maxDistance = 0.9f;
    private Rigidbody mRigidbody;
    private Vector3 beginPos;
    private Vector3 endPos;
    private float moveDistance;
    private float preMoveDistance;
    private float tempDistance;
    private Vector3 touchPosition;
    private string buttonName = "Fire3";
    public Transform shooterTrans;
    public Transform springTrans;
    private Vector3 tempLocalScale;
    private bool isShoot;
    private bool isFirst = true;
    private bool isExtrasGuide = true;

    public float MoveDistance
    {
        get { return moveDistance; }
    }
    public void ResetFirstGuide()
    {
        isFirst = true;
    }
    public void ResetExrasGuide()
    {
        isExtrasGuide = true;
    }
    void Start()
    {
        // Defaults to the main ball; OnCollisionEnter swaps in whatever body touches the plunger.
        mRigidbody = Singleton<BallController>.Instance.Ball.rigidbody;
        if (springTrans)
        {
            tempLocalScale = springTrans.localScale;
        }
    }
    //碰到小球立即可以弹射
    void OnCollisionEnter(Collision other)
    {
        mRigidbody = other.rigidbody;
    }

    void FixedUpdate()
    {
        if (isShoot && GameController.CurState == GameState.Playing)
        {
            //弹射
            mRigidbody.AddForce(Vector3.up * moveDistance * power, ForceMode.VelocityChange);
            Singleton<SoundManager>.Instance.Play(Sound.SHOOT);
            Reset();
            if (SceneData.GetGuideFinished(GuideType.FirstGuide) == false)
            {
                if (UIController.CurState == UIState.GuideInGame && isFirst)
                {
                    isFirst = false;
                    Singleton<UIFirstGuide>.Instance.GuideEnd((int)FirstGuideType.SHOOT);
                }
            }
        }
    }
    private void Reset()
    {
        //实际上每一次弹射完成后弹簧都要回到最初位置，不直接回到最初位置会导致有一个scaleSpeed的残余量
        tempDistance = -moveDistance;
        // The pull moved shooterTrans by exactly moveDistance in small steps, so one move by its
        // negative undoes it all.
        shooterTrans.Translate(0, 0, tempDistance);
        if (springTrans)
        {
            tempLocalScale.z = 1f;
            springTrans.localScale = tempLocalScale;
        }
        isShoot = false;
        preMoveDistance = 0f;
        moveDistance = 0f;
        tempDistance = 0f;
    }
    void Update()
    {
        if (UIController.CurState != UIState.GuideInGame ||
            (Singleton<UIFirstGuide>.Instance &&
            Singleton<UIFirstGuide>.Instance.GetGuideState((int)FirstGuideType.SHOOT)))
        {
            if (Singleton<ReadyGo>.Instance.IsReady && GameController.CurState == GameState.Playing)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    InputOnAndroid();
                }
                else
                {
                    InputOnWindows();
                }
            }
        }


        if (GameController.CurState == GameState.Lost)
        {
            isShoot = false;
            preMoveDistance = 0f;
            moveDistance = 0f;
            tempDistance = 0f;
        }
    }

    private void InputOnAndroid()
    {
        // One finger pulls; lifting it, cancelling or adding a second finger counts as release.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase != TouchPhase.Canceled)
        {
            if (moveDistance <= maxDistance)
            {
                touchPosition = Input.GetTouch(0).position;
                touchPosition.z = Camera.main.transform.position.z;
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    beginPos = Camera.main.ScreenToWorldPoint(touchPosition);
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    endPos = Camera.main.ScreenToWorldPoint(touchPosition);
                    // A drag down gives a positive step: y 0.5 to 0.3 adds 0.2. Near the limit the
                    // clamp shrinks it, e.g. 0.8 + 0.2 becomes 0.9 and the plunger moves only 0.1.
                    tempDistance = (beginPos.y - endPos.y);
                    preMoveDistance = moveDistance;
                    moveDistance = Mathf.Clamp(moveDistance + tempDistance, 0f, maxDistance);
                    tempDistance = moveDistance - preMoveDistance;
                    shooterTrans.Translate(0, 0, tempDistance);
                    if (springTrans)
                    {
                        // Spring depth shrinks linearly: half of maxDistance gives scale 0.5, a
                        // full pull gives 0.
                        tempLocalScale.z = 1f - moveDistance / maxDistance;
                        springTrans.localScale = tempLocalScale;
                    }
                    // The next step is measured from here, so each Moved event adds only its own
                    // motion.
                    beginPos = endPos;
                }
            }
        }
        else
        {
            if (!isShoot && moveDistance > 0f)
            {
                Debuger.Log("max moveDistance:" + moveDistance);
                isShoot = true;
            }
        }

    }
    private void InputOnWindows()
    {
        if (Input.GetButton(buttonName))
        {
            if (moveDistance < maxDistance)
            {
                // At 6 units per second the pull reaches 0.9 in 0.15 s.
                tempDistance = speed * Time.deltaTime;
                moveDistance = Mathf.Clamp(moveDistance + tempDistance, 0f, maxDistance);
                tempDistance = moveDistance - preMoveDistance;
                shooterTrans.Translate(0, 0, tempDistance);
                if (springTrans)
                {
                    tempLocalScale.z = 1f - moveDistance / maxDistance;
                    springTrans.localScale = tempLocalScale;
                }
                preMoveDistance = moveDistance;
            }
        }
        else
        {
            if (!isShoot && moveDistance > 0f)
            {
                isShoot = true;
            }
        }

    }
}
