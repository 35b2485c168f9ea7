/*
 * Runs the ball material picker: 40 materials in four maps of ten, plus a default ball at index
 * 40. LoadData runs once, finds each ball button by name under its map root, and reads the saved
 * choice and lock flags. Clicking an unlocked ball only moves a pending highlight (cachedCurrent);
 * Yes commits it to current and saves it. Clicking a locked ball opens a buy dialog priced by slot
 * type. Lock flags and the current choice are static, so other classes can read them without an
 * instance.
 */
using UnityEngine;
using System.Collections;

public class UICustomBall : Singleton<UICustomBall>
{
	/// <summary>
	/// Name prefixes by map; ball i is named prefix + (i % 10 + 1), so i = 23 gives "magic_4".
	/// </summary>
	public static readonly string[] mapName = new string[] { "pirates_", "snow_", "magic_", "westbar_" };
    private const string defaultMatName = "default";
    private const int mapNum = 4;
    public const int matNum = 40;
    /// <summary>
    /// Saved material index; matNum (40) means the default ball.
    /// </summary>
    private static int current = matNum;

    private const string currentSpriteName = "ui_checkmark";
    private const string lockSpriteName = "ui_lock";
    
	private const string CURRENT = "currentMat";

    public GameObject customBallWindow;
    public GameObject yesButton;
    public GameObject noButton;

    public GameObject[] map;
    public GameObject defaultBall;

    /// <summary>
    /// Slot matNum holds the default ball, so arrays have matNum + 1 entries.
    /// </summary>
    private GameObject[] customBall = new GameObject[matNum + 1];
    private UISprite[] customBallBgSprite = new UISprite[matNum + 1];

    private bool isDataLoaded;

    /// <summary>
    /// The "lock" child serves two purposes: it shows a lock on locked balls and, with its sprite
    /// swapped to a checkmark, marks the current ball.
    /// </summary>
    private GameObject[] mLock = new GameObject[matNum + 1];
    private UISprite[] mLockSprite = new UISprite[matNum + 1];

    public GameObject customBallInfoWindow;
    public GameObject customBallInfoButton;
    public GameObject customBallInfoConfirmButton;
    public GameObject customBallInfoCloseButton;

    public GameObject buyMatWindow;
    public GameObject buyMatYesButton;
    public GameObject buyMatNoButton;
    public GameObject buyMatCloseButton;

    public UILabel buyMatLabel;

    /// <summary>
    /// Set on every ball click and read by the buy dialog; unknown names fall back to the default
    /// index.
    /// </summary>
    private int clickedMatIndex = matNum;
    private int clickedMatType;

    public GameObject guideScrollViewBackground;
    public GameObject guideCustomBallBackground;

    /// <summary>
    /// Maps button names to indices; filled by LoadData, so lookups before loading all return
    /// matNum.
    /// </summary>
    private Hashtable matTable = new Hashtable();
    
    #region locker
    private static string IS_MAT_LOCK = "isMTLK_";
    /// <summary>
    /// Entries 0 and 1 are the normal backgrounds for slots 0 to 7 and slots 8 to 9 of each map;
    /// entries 2 and 3 are their selected versions.
    /// </summary>
    private static string[] bgSpriteName = new string[]{ "ui_dikuang", "ui_xiyou", "ui_dikuang_selected", "ui_xiyou_selected" };

    public static int Current
    {
        get { return current; }
    }

    /// <summary>
    /// The highlight being removed and the one being shown; SwithSelection restyles both.
    /// </summary>
    private static int cachedPrevious = -1;
    private static int cachedCurrent = matNum;
    private static bool[] isMatLock = new bool[matNum + 1];

    #endregion

    void Start()
    {
        UIEventListener.Get(yesButton).onClick += OnClickYesButton;
        UIEventListener.Get(noButton).onClick += OnClickNoButton;

        UIEventListener.Get(customBallInfoButton).onClick += OnClickCustomBallInfoButton;
        UIEventListener.Get(customBallInfoConfirmButton).onClick += OnClickCustomBallInfoConfirmButton;
        UIEventListener.Get(customBallInfoCloseButton).onClick += OnClickCustomBallInfoConfirmButton;

        UIEventListener.Get(buyMatYesButton).onClick += OnClickBuyMatYesButton;
        UIEventListener.Get(buyMatNoButton).onClick += OnClickBuyMatNoButton;
        UIEventListener.Get(buyMatCloseButton).onClick += OnClickBuyMatNoButton;
    }

    /// <summary>
    /// Guarded so click handlers and matTable entries are added only once; matTable.Add would throw
    /// on a repeated key.
    /// </summary>
    public void LoadData()
    {
        if (isDataLoaded)
            return;

        isDataLoaded = true;

        current = PreviewLabs.PlayerPrefs.GetInt(CURRENT, matNum);
        Debuger.Log("custom ball, current: " + current);

        // A negative saved value is reset to the default ball and saved back.
        if (current < 0)
        {
            current = matNum;
            PreviewLabs.PlayerPrefs.SetInt(CURRENT, current);
            PreviewLabs.PlayerPrefs.Flush();
        }
        
        for (var i = 0; i < matNum; i++)
        {
            // Ten balls per map: i = 17 gives map 1 ("snow_") and name "snow_8".
            var mapIndex = i / 10;

            var index = mapName[mapIndex] + (i + 1 - (mapIndex * 10));
            var obj = map[mapIndex].transform.Find(index);
            
            if (obj != null)
            {
                customBall[i] = obj.gameObject;
            }else
            {
                Debug.LogError((matNum + "init failed!"));
            }
            
            customBallBgSprite[i] = customBall[i].GetComponent<UISprite>();
            
            UIEventListener.Get(customBall[i]).onClick += OnClickCustomBallButton;

            mLock[i] = obj.Find("lock").gameObject;
            mLockSprite[i] = mLock[i].GetComponent<UISprite>();

            matTable.Add(index, i);
        }

        // The default ball takes the extra slot, with its own lock child and click handler.
        customBall[matNum] = defaultBall;
        customBallBgSprite[matNum] = defaultBall.GetComponent<UISprite>();

        mLock[matNum] = customBall[matNum].transform.Find("lock").gameObject;
        mLockSprite[matNum] = mLock[matNum].GetComponent<UISprite>();

        UIEventListener.Get(customBall[matNum]).onClick += OnClickCustomBallButton;

        // The default ball's button is registered under "default", the name GetMatlName returns
        // for index matNum.
        matTable.Add(defaultMatName, matNum);

        GetMatLock();
    }


    /// <summary>
    /// Lets callers skip LoadData; the guard makes a second load a no-op.
    /// </summary>
    public void Init()
    {
        if (!isDataLoaded)
            LoadData();

        NGUITools.SetActive(guideScrollViewBackground, false);
        NGUITools.SetActive(guideCustomBallBackground, false);

        NGUITools.SetActive(customBallInfoWindow, false);

        NGUITools.SetActive(buyMatWindow, false);

        for (var i = 0; i <= matNum; i++)
        {
            UpdateButton(i);
        }
        Debuger.Log("uicustomball length:" + mLockSprite.Length);
        // The current ball's lock child shows a checkmark; UpdateButton above has already made it
        // visible.
        mLockSprite[current].spriteName = currentSpriteName;
        // Puts the highlight back on the saved choice. Example: pick 5, press No, saved is 12; on
        // reopen cachedPrevious is 5 and cachedCurrent is 12, so 5 loses the highlight and 12
        // gains it.
        cachedPrevious = cachedCurrent;
        cachedCurrent = current;
        if (cachedPrevious != cachedCurrent)
        {
            SwithSelection();
        }
    }

    /// <summary>
    /// Locked non-current balls keep their lock shown; unlocked ones hide it; the current ball
    /// always shows it as the checkmark.
    /// </summary>
    private void UpdateButton(int i)
    {
        if (current != i)
        {
            if (!isMatLock[i])
                NGUITools.SetActive(mLock[i], false);
        }
        else
        {
            NGUITools.SetActive(mLock[i], true);
        }
    }

    private void OnClickCustomBallButton(GameObject go)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);

        clickedMatIndex = GetMatIndex(go.name);

        Debuger.Log("ball clicked: " + go.name + ", index:" + clickedMatIndex);
        // Unlocked balls only move the pending highlight; nothing is saved until Yes.
        if (!isMatLock[clickedMatIndex])
        {
            if (cachedCurrent >= 0)
            {
                cachedPrevious = cachedCurrent;
                cachedCurrent = clickedMatIndex;

                Debuger.Log("cached previous: " + cachedPrevious + ", cached current: " + cachedCurrent);

                SwithSelection();
            }
            else
            {
                cachedPrevious = cachedCurrent = clickedMatIndex;
                if ((cachedCurrent % 10) < 8)
                {
                    customBallBgSprite[cachedCurrent].spriteName = bgSpriteName[2];
                }
                else
                {
                    customBallBgSprite[cachedCurrent].spriteName = bgSpriteName[3];
                }
            }
        }
        else
        {
            // Slots 0 to 7 of a map are type 0 and slots 8 to 9 are type 1; type picks the price
            // in UIMarket.matPrice.
            clickedMatType = ((clickedMatIndex % 10) < 8 ? 0 : 1);
            NGUITools.SetActive(buyMatWindow, true);
            buyMatLabel.text = ("Would you like to spend " + UIMarket.matPrice[clickedMatType] + " to buy the Ball?");
            UIController.SetState(UIState.BuyMat);
        }
    }

    private void SwithSelection()
    {
        // Example: previous 40 (40 % 10 = 0) gets "ui_dikuang"; current 18 (18 % 10 = 8) gets
        // "ui_xiyou_selected".
        if ((cachedPrevious % 10) < 8)
        {
            customBallBgSprite[cachedPrevious].spriteName = bgSpriteName[0];
        }
        else
        {
            customBallBgSprite[cachedPrevious].spriteName = bgSpriteName[1];
        }

        if ((cachedCurrent % 10) < 8)
        {
            customBallBgSprite[cachedCurrent].spriteName = bgSpriteName[2];
        }
        else
        {
            customBallBgSprite[cachedCurrent].spriteName = bgSpriteName[3];
        }
    }

    /// <summary>
    /// Only ever clears a lock, saving it under "isMTLK_" + index; there is no way to lock again.
    /// </summary>
    public static void SetMatLock(int i)
    {
        isMatLock[i] = false;
        PreviewLabs.PlayerPrefs.SetBool(IS_MAT_LOCK + i, isMatLock[i]);
        PreviewLabs.PlayerPrefs.Flush();
    }

    public static bool GetMatLock(int i)
    {
        return isMatLock[i];
    }

    private void GetMatLock()
    {
        for (var i = 0; i < matNum; i++)
        {
            // Missing keys default to true, so every ball except the default starts locked.
            isMatLock[i] = PreviewLabs.PlayerPrefs.GetBool(IS_MAT_LOCK + i, true);
        }
        // The default ball is never locked and is not stored.
        isMatLock[matNum] = false;
    }

    private int GetMatIndex(string ballMat)
    {
        if (matTable.ContainsKey(ballMat))
            return (int)matTable[ballMat];
        // Any name not in the table counts as the default ball.
        return matNum;
    }

    public static string GetMatName()
    {
        return GetMatlName(current);
    }

    /// <summary>
    /// Same naming rule as LoadData; any i of 40 or more gives "default". The guide sprite uses the
    /// result as a sprite name.
    /// </summary>
    public static string GetMatlName(int i)
    {
        if (i < matNum)
        {
            var mapIndex = i / 10;
            return mapName[mapIndex] + (i + 1 - (mapIndex * 10));
        }
        return defaultMatName;
    }

    private void OnClickYesButton(GameObject go)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);

        // Saves and refreshes the guide sprite only when the pending choice differs from the saved
        // one.
        if (current != cachedCurrent)
        {
        	current = cachedCurrent;
        	PreviewLabs.PlayerPrefs.SetInt(CURRENT, current);
        	PreviewLabs.PlayerPrefs.Flush();
        	Singleton<UICustomBallGuide>.Instance.Init();
        }
        Debuger.Log("ball mat, current:" + current);

        CloseCustomBallWindow();
    }

    private void OnClickNoButton(GameObject go)
    {
        CloseCustomBallWindow();
    }

    /// <summary>
    /// 	Close Custom Ball Window and go back to Main state.
    /// </summary> 
    public void CloseCustomBallWindow()
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        NGUITools.SetActive(customBallWindow, false);
        UIController.SetState(UIState.Map);
    }

    public void OnClickCustomBallInfoButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        NGUITools.SetActive(customBallInfoWindow, true);
        UIController.SetState(UIState.CustomBallInfo);
    }

    public void OnClickCustomBallInfoConfirmButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        NGUITools.SetActive(customBallInfoWindow, false);
        UIController.SetState(UIState.CustomBall);
    }

    private void OnClickBuyMatYesButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);

        Debug.Log("buy mat " + clickedMatIndex + ", matType: " + clickedMatType);
        // The window stays open if UIMarket.BuyMat reports no purchase.
        var bought = UIMarket.BuyMat(clickedMatIndex, clickedMatType);


        if (bought)
        {
            NGUITools.SetActive(buyMatWindow, false);
            UIController.SetState(UIState.CustomBall);

            // UpdateButton hides the lock only if the lock flag for this ball has been cleared by
            // now.
            UpdateButton(clickedMatIndex);
        }
    }

    private void OnClickBuyMatNoButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        NGUITools.SetActive(buyMatWindow, false);
        UIController.SetState(UIState.CustomBall);
    }

    /// <summary>
    /// 	looping the program. check if "Esc" pressed, operate as back button.
    /// </summary>
    private void Update()
    {
        // Closes the innermost open layer first: the info or buy dialog returns to the picker, and
        // the picker returns to the map.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (GameController.IsEscapeEnable)
            {
                if (UIController.CurState == UIState.CustomBall)
                    CloseCustomBallWindow();
                else if (UIController.CurState == UIState.CustomBallInfo)
                    OnClickCustomBallInfoConfirmButton(customBallInfoConfirmButton);
                else if (UIController.CurState == UIState.BuyMat)
                    OnClickBuyMatNoButton(buyMatNoButton);
            }
    }
}
