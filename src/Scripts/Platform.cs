/*
 * Persistent singleton that links the game to the Android activity through AndroidJavaObject calls
 * and credits coin purchases. The first Awake loads scene data and caches UnityPlayer's
 * currentActivity in static fields; every static wrapper then checks that reference and, without
 * it, returns a fallback such as false, 0, -1 or an empty string instead of calling Java.
 * OnPurchaseSuccess finds the purchased id in two parallel arrays, adds coins, saves, reports the
 * event and refreshes coin displays. Notifications are posted and cancelled by integer ids that
 * match positions in the notification array.
 */
using System;
using UnityEngine;
using PreviewLabs;

public class Platform : SingletonDontDestroyOnLoad<Platform> {

	private static bool isInit = false;	
	/// <summary>
	/// Message texts; their indices also serve as the notification ids that CancleAllNotification
	/// clears.
	/// </summary>
	public static readonly string[] notification = new string[] {"Daily Bonus is ready for you, come and play!",
																		"Pinball has been rusty, please come to rub it!",
																	  	"Oops! You forgot to open a chest!",																	 
																	};
	/// <summary>
	/// Parallel to coinNum: the SKU at index i grants coinNum[i] coins, so both arrays must keep
	/// the same length and order.
	/// </summary>
	private static string[] coinSku = new string[]{"money_199", "money_499", "money_999", "money_1999", "money_4999", "money_9999"};
	private static int[] coinNum = new int[]{5000, 13000, 30000, 65000, 170000, 350000};

    public static AndroidJavaClass jc;   
    public static AndroidJavaObject currentActivity; 
    public override void Awake()
    {
        base.Awake();

        // The static flag means only the first Awake across all scenes loads saved data and sets
        // up the bridge, while base.Awake still runs for every instance.
        if (isInit)
        {
            return;
        }
        isInit = true;

        SceneData.LoadData();
        SceneData.RestoreCommonData();
        Init();
        
    }

    private void Init()
    {
		Debug.Log("init>>><><>  "+Debug.isDebugBuild);

        // The activity is looked up once; the static fields keep it for every later wrapper call.
        if (null == currentActivity)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}

        // Billing setup calls into the activity, so it must come after the lookup.
        CreateBilling();
		Debug.Log("0000000000"+currentActivity);

    }

	/// <summary>
	/// Ignores null or empty ids and ids matching no SKU. Example: "money_499" matches index 1,
	/// adds 13000 coins, then saves, sends a ChargeEvent with that SKU, refreshes UIGetExtraNum
	/// labels and shows the UICoin notice if that singleton exists.
	/// </summary>
	public void OnPurchaseSuccess(string id) {
		if(string.IsNullOrEmpty(id)) {
			return;
		}
		for(int i = 0; i < coinSku.Length; i++) {
			if(id.Equals(coinSku[i])) {
				GameController.CoinNum += coinNum[i];
				SceneData.SaveCommonData();
				FlurrySend("ChargeEvent", "coinBuy" , coinSku[i]);
				UpdateExtraNum();
				if(Singleton<UICoin>.Instance) {
						Singleton<UICoin>.Instance.NotifyCoin(GameData.msg[2]);
				}
			}
		}
	}

    #region android native call

    public static void Billing(int id)
    {
  		if (null != currentActivity)
			currentActivity.Call("internalBilling", id);
    }
    
	public static void UpdateExtraNum() {
		// Refreshes the label of every active UIGetExtraNum in the loaded scenes.
		UIGetExtraNum[] uiGetExtraBalls = (UIGetExtraNum[])FindObjectsOfType(typeof(UIGetExtraNum));
		foreach(UIGetExtraNum uiGetExtraBall in uiGetExtraBalls) {
			uiGetExtraBall.UpdateLabel();
		}
	}

    public static void CreateBilling()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalCreateBilling");
    }

    public static void HideFakeLoading()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalHideFakeLoading");
    }

    public static void ShowFeatureView()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalShowFeatureView");
    }

    public static void HideFeatureView()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalHideFeatureView");
    }

    public static void ShowMoreGames()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalMoreGames");
    }

    public static void Rating()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalRating");
    }
  
    public static void ShowFullScreenSmall()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalShowFullScreenSmall");
    }

    public static void ShowFullScreenExitSmall()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalShowFullScreenExitSmall");
    }

    public static void HideFullScreenSmall()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalHideFullScreenSmall");
    }

    /// <summary>
    /// Without the activity these queries report not showing, not ready, zero shows and not
    /// ad-free.
    /// </summary>
    public static bool IsFullScreenSmallShowing()
    {
  		if (null != currentActivity)
			return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");
        return false;
    }

    public static bool IsFullScreenSmallReady()
    {
  		if (null != currentActivity)
			return currentActivity.Call<bool>("internalIsFullScreenSmallReady");
        return false;
    }

    public static int ShowFullScreenSmallTimes()
    {
  		if (null != currentActivity)
			return currentActivity.Call<int>("internalShowFullScreenTimes");
        return 0;
    }

    public static bool IsAdFree()
    {
  		if (null != currentActivity)
			return currentActivity.Call<bool>("internalIsAdFree");
        return false;
    }

    public static string GetModel() {
		if (null != currentActivity)
			return currentActivity.Call<string>("getModel");
		return string.Empty;
	}

    public static string GetCpuType()
    {
		if (null != currentActivity)
			return currentActivity.Call<string>("getCpuType");
		return string.Empty;
	}
    
    /// <summary>
    /// -1 signals that no value could be read from the native side, here and in the two calls
    /// below.
    /// </summary>
    public static long GetTimeLeft()
    {
  		if (null != currentActivity)
  			return currentActivity.Call<long>("internalGetTimeLeft");
   		return -1;
    }

    public static long GetServerTime()
    {
  		if (null != currentActivity)
			return currentActivity.Call<long>("internalGetServerTime");
        return -1;
    }

    public static int GetBonusDayCount()
    {
  		if (null != currentActivity)
			return currentActivity.Call<int>("internalGetBonusDayCount");
        return -1;
    }

    public static void SetBonusDay()
    {
  		if (null != currentActivity)
			currentActivity.Call("internalSetBonusDay");
    }

    /// <summary>
    /// Reports 0 already-claimed bonuses when the activity is missing.
    /// </summary>
    public static int GetBonusAlreadyGet()
    {
  		if (null != currentActivity)
			return currentActivity.Call<int>("internalGetBonusAlreadyGet");
        return 0;
    }
    
    public static void ShowMessage(string msg, int timeType)
    {
  		if (null != currentActivity)
			currentActivity.Call("internalShowMessage", msg, timeType);
    }

    /// <summary>
    /// Same native call with a time type of 0.
    /// </summary>
    public static void ShowMessage(string msg)
    {
  		if (null != currentActivity)
			currentActivity.Call("internalShowMessage", msg, 0);
    }

	/// <summary>
	/// Does nothing while SceneData.GetNotification() reports notifications off; sends the enum as
	/// its integer value, the reward flag as 1 or 0, and a fixed "3D Pinball" title with the
	/// message.
	/// </summary>
	public static void SetNotification(Notification nt,  bool hasGetReward, long delay, string title, string message) {
		if(!SceneData.GetNotification()) {
			return;
		}
  		if (null != currentActivity) {
  			currentActivity.Call("internalSetNotification", (int)nt, hasGetReward? 1 : 0, delay, "3D Pinball", message);
  		}
	}
	
    public static void CancleNotification(int id) {
  		if (null != currentActivity) {
			currentActivity.Call("internalCancelNotification", id);
        }
    }

    public static void CancleAllNotification() {
  		if (null != currentActivity) {
			// Cancels ids 0 through notification.Length - 1, that is 0, 1 and 2 for the three
			// messages.
			for(int i = 0; i < notification.Length; i++) {
				CancleNotification(i);
			}
        }
    }

    /// <summary>
    /// Sends a single event string; the overload below sends one name-value pair under a title.
    /// </summary>
    public static void FlurrySend(string s) {
  		if (null != currentActivity) {
  			currentActivity.Call("flurrySend", s);
 		}
    }
    
	public static void FlurrySend(string title, string name, string value) {
  		if (null != currentActivity) {
  			currentActivity.Call("flurrySendMap",  title, name , value);
		}
    }
     
    #endregion
}
