/*
 * Catches the ball in a trigger, holds it at a launch point and fires it along a pointer that
 * swings around a center. OnTriggerEnter arms the launcher only while the light group flickers: it
 * pauses moving parts, moves the ball and adds points. Update then turns the pointer each frame
 * and, after maxDelayTime, sets isFire. The pointer swings on its own, or takes one manual step
 * while a touch or mouse button is held. FixedUpdate reads the pointer's direction from the
 * center, launches the ball, resumes play and clears the flags. curAngle must stay in step with
 * the pointer's real rotation, since turns are applied as its differences.
 */
using UnityEngine;
public class FireController : Singleton<FireController>
{
    private const int point = 10000;
    private const string pointStr = "10000";
    private const string shootMsg = "SHOOTING";

    /// <summary>
    /// ForceMode.VelocityChange ignores mass, so the ball leaves at this speed along the pointer.
    /// </summary>
    public float force = 10f;
    /// <summary>
    /// Seconds of unpaused aiming after capture before the shot fires on its own.
    /// </summary>
    public float maxDelayTime = 3.2f;
    private Rigidbody ball;
    public LightGroup lg;
    private bool isReady;
    private bool isFire;
    public Transform pointer;
    public Transform rotateCenter;
    public float autoSpeed = 0.1f;
    public float manualSpeed = 100f;
    /// <summary>
    /// Launch point: the rotate center's x and y with the ball's z, so MovePosition leaves the
    /// ball's depth unchanged.
    /// </summary>
    private Vector3 targetPosition;
    private Vector3 touchPosition;
    private Vector3 position;
    /// <summary>
    /// Auto swing phase: 0 and 2 head to minAngle, 1 heads to maxAngle.
    /// </summary>
    private int stepNo;
    private float delayTime;
    private bool isManual;
    private Vector3 direction;
    /// <summary>
    /// Velocity state for SmoothDampAngle, shared across all swing phases.
    /// </summary>
    private float velo;
    private float minAngle = 100f;
    private float maxAngle = 240f;
    private float autoDeltaAngle = 2f;
    private float manualDeltaAngle = 5f;
    private float initAngle;
    private float curAngle;
    private float preAngle;
    public float speed = 150f;
    public float maxAutoTime = 0.4f;
    public float maxManualTime = 0.1f;
    private float countAutoTime;
    private float countManualTime;
    /// <summary>
    /// -1 makes a manual step lower curAngle, 1 raises it.
    /// </summary>
    private int clockWise = -1;
    private Vector3 initPosition;
    private Quaternion initRotation;

    public bool IsReady
    {
        get { return isReady; }
        set { isReady = value; }
    }
    public bool IsFire
    {
        get { return isFire; }
        set { isFire = value; }
    }
    void Start()
    {
        initPosition = pointer.position;
        initRotation = pointer.rotation;

        targetPosition = rotateCenter.position;
        Vector3 ballPos = Singleton<BallController>.Instance.BallTransform.position;
        targetPosition.z = ballPos.z;
        direction = pointer.position - rotateCenter.position;
        direction.z = 0;
        // Degrees from +x toward +y; a pointer straight left of the center gives Atan2(0, -1) =
        // 180.
        initAngle = Mathf.Atan2(direction.y, direction.x) * 180 / Mathf.PI;
        curAngle = preAngle = initAngle;
    }
    void Update()
    {
        if (isReady && !isFire)
        {
            if (GameController.IsPause == false)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    if (Input.touchCount > 0)
                    {
                        if (Input.GetTouch(0).phase != TouchPhase.Canceled)
                        {
                            isManual = true;
                            touchPosition = Input.GetTouch(0).position;
                            ManualDirection();
                        }
                    }
                }
                else if (Input.GetMouseButton(0))
                {
                    isManual = true;
                    touchPosition = Input.mousePosition;
                    ManualDirection();
                }
                // ManualAdjust clears isManual, so a held input gives one 5-degree step per frame
                // and the auto swing resumes once input stops.
                if (isManual)
                {
                    ManualAdjust();
                }
                else
                {
                    AutoAdjust();
                }

                if (delayTime < maxDelayTime)
                {
                    delayTime += Time.deltaTime;
                }
                else
                {
                    isFire = true;
                }
            }
        }
        if (GameController.CurState == GameState.Lost)
        {
            ResetPointer();
        }
    }

    void FixedUpdate()
    {
        // ResetPointer below clears isFire, so this runs for one physics step.
        if (isFire)
        {
            Singleton<SoundManager>.Instance.Play(Sound.PIRATE_ARROW);
            direction = pointer.position - rotateCenter.position;
            direction.z = 0f;
            lg.FlickerOff();
            TransformController.ContinueAll(false);
            // Zeroing first makes the launch velocity exactly force along the pointer, whatever
            // the ball was doing.
            ball.velocity = Vector3.zero;
            ball.AddForce(force * direction.normalized, ForceMode.VelocityChange);
            // Clears flags only; the pointer keeps its angle, which still matches curAngle.
            ResetPointer();
            Singleton<CameraController>.Instance.ExitViewport(Viewport.Firing);
            GameController.EnablePause(true);
            Singleton<UIExtra>.Instance.SetExtrasUIButton(true);
        }
    }
    private void ResetPointer()
    {
        isReady = false;
        isFire = false;
        clockWise = -1;
        stepNo = 0;
        delayTime = 0;
    }
    void OnTriggerEnter(Collider other)
    {
        // Ignored while a ball is already held or when the light group is not flickering.
        if (!isReady && lg.IsFlicker)
        {
            isReady = true;
            ball = other.rigidbody;
            //暂停游戏
            GameController.EnablePause(false);
            Singleton<UIExtra>.Instance.SetExtrasUIButton(false);
            TransformController.PauseAll();
            ball.MovePosition(targetPosition);
            GameController.AddScore(point);
            Singleton<CameraController>.Instance.EnterViewport(Viewport.Firing);
            Singleton<UIDisplayBoard>.Instance.SetAlphaText(shootMsg);
            if (Singleton<BadMan>.Instance)
            {
                Singleton<BadMan>.Instance.Out();
            }
        }
    }
    private void ManualDirection()
    {
        touchPosition.z = Camera.main.transform.position.z;//设定目标移动的距离
        position = Camera.main.ScreenToWorldPoint(touchPosition);

        // A touch above the rotate center steps the angle down, one below steps it up.
        if (position.y - rotateCenter.position.y > 0)
        {
            clockWise = -1;
        }
        else
        {
            clockWise = 1;
        }
    }
    private void AutoAdjust()
    {
        // Each phase damps curAngle toward its end angle and switches within 2 degrees; e.g.
        // heading from 180 to 100, phase 0 ends once curAngle <= 102.
        preAngle = curAngle;
        switch (stepNo)
        {
            case 0:
                curAngle = Mathf.SmoothDampAngle(curAngle, minAngle, ref velo, autoSpeed);
                if (curAngle - minAngle <= autoDeltaAngle)
                {
                    stepNo = 1;
                }
                break;
            case 1:
                // Twice the smooth time makes the swing up slower than the swing down.
                curAngle = Mathf.SmoothDampAngle(curAngle, maxAngle, ref velo, autoSpeed * 2);
                if (maxAngle - curAngle <= autoDeltaAngle)
                {
                    stepNo = 2;
                }
                break;
            // Same as phase 0; back in phase 0 the angle is already near minAngle, so phase 1
            // starts on the next frame.
            case 2:
                curAngle = Mathf.SmoothDampAngle(curAngle, minAngle, ref velo, autoSpeed);
                if (curAngle - minAngle <= autoDeltaAngle)
                {
                    stepNo = 0;
                }
                break;
        }
        pointer.RotateAround(rotateCenter.position, Vector3.forward, curAngle - preAngle);
    }
    private void ManualAdjust()
    {
        preAngle = curAngle;
        // Example: 238 with clockWise 1 gives 243, clamped to 240, so the pointer turns only 2
        // degrees.
        curAngle += manualDeltaAngle * clockWise;
        curAngle = Mathf.Clamp(curAngle, minAngle, maxAngle);
        pointer.RotateAround(rotateCenter.position, Vector3.forward, curAngle - preAngle);
        isManual = false;
    }
    private void ManualAdjust2()
    {
        countManualTime -= Time.deltaTime;
        if (countManualTime < 0)
        {
            isManual = false;
            countAutoTime -= maxManualTime;
            countManualTime = maxManualTime;
        }
        pointer.RotateAround(rotateCenter.position, Vector3.forward, clockWise * speed * Time.deltaTime);
    }
    private void AutoAdjust2()
    {
        countAutoTime -= Time.deltaTime;
        if (countAutoTime < 0)
        {
            switch (stepNo)
            {
                case 0:
                    stepNo = 1;
                    clockWise = 1;
                    countAutoTime = maxAutoTime * 2;
                    break;
                case 1:
                    stepNo = 2;
                    clockWise = -1;
                    countAutoTime = maxAutoTime;
                    break;
                case 2:
                    stepNo = 0;
                    clockWise = -1;
                    countAutoTime = maxAutoTime;
                    break;
            }
        }
        pointer.RotateAround(rotateCenter.position, Vector3.forward, clockWise * speed * Time.deltaTime);
    }

    /// <summary>
    /// Unlike ResetPointer, also restores the Start pose and realigns curAngle with it.
    /// </summary>
    public void Reset()
    {
        ResetPointer();
        pointer.transform.position = initPosition;
        pointer.transform.rotation = initRotation;
        curAngle = preAngle = initAngle;
    }
}
