/*
 * Runs the ball saver's countdown and the block that drops when time runs out. While a shot is in
 * flight and play is not paused, the timer counts down from five seconds and starts a warning fade
 * at three. At zero the block slides along -z to its target, becomes a trigger with lights off and
 * hides the indicator. A lost game, a ready ball or a reset slides it back up and restores timer
 * and indicator. A paid reset through DecreaseNum grants three times the usual time. RestoreData
 * resumes a saved state.
 */
using UnityEngine;
public class SaverBox : Singleton<SaverBox>
{
    private const float maxTime = 5f;
    private Transform saverTransform;
    public Transform targetTransform;
    public Collider saverCollider;
    private bool isDrop;
    private bool isReset;
    private SaverColor saverColor;
    private Vector3 startPosition;
    private Vector3 targetPosition;
    /// <summary>
    /// Set once timer and indicator are restored, so the not-dropped branch of SaverBoxUp resets
    /// only once; a running countdown clears it.
    /// </summary>
    private bool isResetToBeginning;
    public GameObject saverState;
    private UISprite saverSprite;
    private TweenAlpha saverTween;
    private bool isWarning;
    public float speed = 0.1f;
    /// <summary>
    /// Remaining seconds at which the warning fade begins.
    /// </summary>
    private float warningTime = 3f;
    private float countTime = maxTime;
    private float minDistance = 0.01f;

    public float CountTime
    {
        get { return countTime; }
    }
    public bool IsDrop
    {
        get { return isDrop; }
    }

    public Vector3 SaverPosition
    {
        get { return saverTransform.position; }
    }
    public override void Awake()
    {
        base.Awake();
        saverTransform = transform;
        startPosition = saverTransform.position;
        targetPosition = targetTransform.position;
        countTime = maxTime;
        isReset = false;
        isDrop = false;
    }
    void Start()
    {
        saverColor = GetComponent<SaverColor>();
        saverSprite = saverState.GetComponent<UISprite>();
        saverTween = saverState.GetComponent<TweenAlpha>();
    }

    /// <summary>
    /// Acts only once dropped. It spends a stored saver and flags isReset, so Update raises the
    /// block at 5x speed with a 15 s timer. If none are left, it opens the purchase for extra 0.
    /// </summary>
    public void DecreaseNum() 
    {
        if (isDrop)
        {
            if (GameController.SaverNum > 0)
            {
                GameController.SaverNum--;
                SceneData.SaveCommonData();
                Singleton<UIExtra>.Instance.QuestNotify(0);
                isReset = true;
            }
            else
            {
                UIMarket.BuyExtra(0);
            }
        }
    }
    void Update()
    {
        if (Singleton<ReadyGo>.Instance.IsShooted &&
            !GameController.IsPause &&
            UIController.CurState == UIState.Playing && !isDrop)
        {
            // With maxTime 5, the fade starts after about 2 s of counting and the drop after 5 s.
            if (countTime > 0)
            {
                countTime -= Time.deltaTime;
                if (isResetToBeginning)
                {
                    isResetToBeginning = false;
                }
                if (!isWarning && countTime <= warningTime)
                {
                    isWarning = true;
                    saverTween.PlayForward();
                }

            }
            else
            {
                SaverBoxDown(speed);
            }
        }

        // Called every frame in these states; when not dropped, SaverBoxUp restores the timer only
        // once.
        if (GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady)
        {
            SaverBoxUp(speed * 3);
        }
        if (isReset)
        {
            SaverBoxUp(speed * 5);
        }

        // A ready ball means a new launch: a dropped block snaps up at once, and a timer under 0.2
        // s is refilled so the next shot gets full time.
        if (GameController.CurState == GameState.Playing && Singleton<ReadyGo>.Instance.IsReady)
        {
            if (isDrop)
            {
                saverTransform.position = startPosition;
                saverCollider.isTrigger = false;
                saverColor.LightOn();
                isDrop = false;
                isWarning = false;
                NGUITools.SetActive(saverState, true);
                saverTween.ResetToBeginning();
                saverTween.enabled = false;
                saverSprite.alpha = 1f;
                countTime = maxTime;
                isReset = false;
                isResetToBeginning = true;
                Debuger.Log("reset forcely!");
            }
            else
            {
                if (countTime < 0.2)
                {
                    countTime = maxTime;
                }
                if (isReset)
                {
                    isReset = false;
                }
            }
        }
    }
    void SaverBoxDown(float acceleration)
    {
        if (!isDrop)
        {
            saverTransform.position += Vector3.back * acceleration * Time.deltaTime;
            // Only z is checked, so overshooting the target also counts as landing.
            if ((saverTransform.position.z - targetPosition.z) <= minDistance)
            {
                Singleton<SoundManager>.Instance.Play(Sound.SAVER_BOX);
                saverTransform.position = targetPosition;
                saverCollider.isTrigger = true;
                saverColor.LightOff();
                isDrop = true;
                NGUITools.SetActive(saverState, false);
                Debuger.Log("saver downed!");
                StuckDetection[] sds = FindObjectsOfType(typeof(StuckDetection)) as StuckDetection[];
                foreach (StuckDetection sd in sds)
                {
                    sd.ResetForcely();
                }
            }
        }
    }
    void SaverBoxUp(float acceleration)
    {
        if (isDrop)
        {
            saverTransform.position += Vector3.forward * acceleration * Time.deltaTime;
            if ((startPosition.z - saverTransform.position.z) <= minDistance)
            {
                saverTransform.position = startPosition;
                saverCollider.isTrigger = false;
                saverColor.LightOn();
                isDrop = false;
                isWarning = false;
                NGUITools.SetActive(saverState, true);
                saverTween.ResetToBeginning();
                saverTween.enabled = false;
                saverSprite.alpha = 1f;
                // A paid reset from DecreaseNum lands with 15 s, otherwise 5 s.
                if (isReset)
                {
                    countTime = maxTime * 3;
                    isReset = false;
                }
                else
                {
                    countTime = maxTime;
                }
                isResetToBeginning = true;
                Debuger.Log("saver uped!");
            }
        }
        else
        {
            if (!isResetToBeginning)
                ResetToBeginning();
        }
    }

    private void ResetToBeginning()
    {
        isResetToBeginning = true;
        countTime = maxTime;
        isReset = false;
        isWarning = false;
        if (!NGUITools.GetActive(saverState))
        {
            NGUITools.SetActive(saverState, true);
        }
        saverTween.ResetToBeginning();
        saverTween.enabled = false;
        saverSprite.alpha = 1f;
        Debuger.Log("saverTween isEnabled: " + saverTween.enabled);
        Debuger.Log("saver up reset to beginning");
    }
    public void Reset()
    {
        isReset = true;
        Debuger.Log("saver reset!");
    }
    /// <summary>
    /// A dropped block is kept no lower than the target z. A raised one beyond the target z moves
    /// to the start z; otherwise it stays where it is. The saved timer is capped at maxTime, so a
    /// saved 15 s resumes as 5 s.
    /// </summary>
    public void RestoreData(bool state, float cTime, Vector3 pos)
    {
        isDrop = state;
        if (isDrop)
        {
            if (pos.z < targetPosition.z)
            {
                pos.z = targetPosition.z;
            }
            saverTransform.position = pos;
            saverCollider.isTrigger = true;
            saverColor.LightOff();
            NGUITools.SetActive(saverState, false);
            Debuger.Log("saver resume droped!");
        }
        else
        {
            if (pos.z > targetPosition.z)
            {
                pos.z = startPosition.z;
                saverTransform.position = pos;
            }
            saverCollider.isTrigger = false;
            saverColor.LightOn();
            isWarning = false;
            NGUITools.SetActive(saverState, true);
            saverTween.ResetToBeginning();
            Debuger.Log("saver resume droped!");
        }
        if (cTime <= maxTime)
        {
            countTime = cTime;
        }
        else
        {
            countTime = maxTime;
        }
    }
}
