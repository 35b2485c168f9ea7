/*
 * Settings screen that mirrors and toggles the sound, music, notification and camera viewport
 * settings kept in SceneData, after Awake hooks each button's click through UIEventListener. Init
 * copies each stored value into its checkmark or the viewport label. Each click plays the button
 * sound, flips the stored value, and then updates the matching checkmark or label. Music and
 * notification clicks also act at once through MusicManager and Platform. The credit button opens
 * the credit window and switches UIController to the Credit state.
 */
using UnityEngine;

public class UISetting : MonoBehaviour {
	/// <summary>
	/// Label texts for the viewport button: index 0 is shown for every mode except Fulling, and
	/// index 1 for Fulling.
	/// </summary>
	private static string[] viewportTag = {"FLYING", "STATIC"};
   
    // mouse action
    public GameObject soundButton;
    public GameObject musicButton;
    public GameObject notificationButton;
    public GameObject viewportButton;

    // flag
    public GameObject soundCheckmark;
    public GameObject musicCheckmark;
    public GameObject notificationCheckmark;

    // viewport variable
    private Viewport viewport;  // 視角
    public UILabel viewportText;

    // credit
    public GameObject creditButton;
    public GameObject creditWindow;

    private void Awake() {
        UIEventListener.Get(soundButton).onClick += OnClickSoundButton;
        UIEventListener.Get(musicButton).onClick += OnClickMusicButton;
        UIEventListener.Get(notificationButton).onClick += OnClickNotificationButton;
        UIEventListener.Get(viewportButton).onClick += OnClickViewportButton;
        UIEventListener.Get(creditButton).onClick += OnClickCreditButton;
    }

    //開啟credit視窗
    //credit起動
    private void OnClickCreditButton(GameObject button)
    {
        //按鈕音效
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        //開啟credit視窗
        NGUITools.SetActive(creditWindow,true);
        //目前狀態為credit
        UIController.SetState(UIState.Credit);
    }

    /// <summary>
    /// Init must run before the viewport button is used. Until RestoreCameraViewport copies the
    /// stored mode into viewport, the field holds Floating (0), so a first click always picks
    /// Fulling whatever was saved.
    /// </summary>
    public void Init() {
        RestoreSound();
        RestoreMusic();
        RestoreNotification();
        RestoreCameraViewport();
    }

    // 還原音效狀態
    private void RestoreSound() {
        // 開啟音效狀態
        if (SceneData.GetSound()) {
            NGUITools.SetActive(soundCheckmark,true);
        }
        // 關閉音效狀態
        else {
            NGUITools.SetActive(soundCheckmark,false);
        }
    }
    // 還原音樂狀態
    private void RestoreMusic() {
        // 開啟音樂狀態
        if (SceneData.GetMusic()) {
            NGUITools.SetActive(musicCheckmark,true);
        }
        // 關閉音樂狀態
        else {
            NGUITools.SetActive(musicCheckmark,false);
        }

    }
    // 還原推播狀態
    private void RestoreNotification() {
        // 開啟提醒推播狀態
        if (SceneData.GetNotification()) {
            NGUITools.SetActive(notificationCheckmark,true);
        }
        // 關閉提醒推播狀態
        else {
            NGUITools.SetActive(notificationCheckmark,false);
        }
    } 

    private void RestoreCameraViewport() {
        // Both branches write the value just read back to SceneData unchanged; only the label
        // differs. A stored Shooting, for example, shows FLYING and stays Shooting until a click
        // turns it into Fulling.
        viewport = SceneData.GetViewportGlobal();
        
        if (viewport != Viewport.Fulling) {    // 飛行視角; FLOATING
            SceneData.SetViewportGlobal(viewport);
            viewportText.text = viewportTag[0];      
        }
        else {      // 靜止軸視角; STATIC
            SceneData.SetViewportGlobal(viewport);
            viewportText.text = viewportTag[1];
        }
    }

    private void OnClickSoundButton(GameObject button) {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        
        // 音效-->開
        if (SceneData.GetSound()) {
            SceneData.SetSound(false);
            NGUITools.SetActive(soundCheckmark,false);
        }
        // 音效-->關
        else {
            SceneData.SetSound(true);
            NGUITools.SetActive(soundCheckmark,true);
        }
    }
    /// <summary>
    /// Besides updating SceneData and the checkmark, the music toggle calls MusicManager directly
    /// so background music follows the change immediately.
    /// </summary>
    private void OnClickMusicButton(GameObject button) {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        
        if (SceneData.GetMusic()) {
            SceneData.SetMusic(false);
            NGUITools.SetActive(musicCheckmark,false);
            // 設定背景音樂
            SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(false);
        }
        else {
            SceneData.SetMusic(true);
            NGUITools.SetActive(musicCheckmark,true);
            // 設定背景音樂
            SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
        }
    }
    private void OnClickNotificationButton(GameObject button) {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        if (SceneData.GetNotification()) {
            SceneData.SetNotification(false);
            NGUITools.SetActive(notificationCheckmark,false);
            Platform.CancleAllNotification();
        }
        else {
            SceneData.SetNotification(true);
            NGUITools.SetActive(notificationCheckmark,true);
            
            // Turning notifications on schedules both kinds again, each with an id formatted from
            // its enum member's name. HintLogin always gets false, while DailyBonus gets true only
            // when Platform.GetBonusDayCount() is negative.
            Platform.SetNotification(Notification.HintLogin, false, 0, string.Format("{0}{1}", Notification.HintLogin, string.Empty), Platform.notification[1]);
            if (Platform.GetBonusDayCount() < 0) {
                Platform.SetNotification(Notification.DailyBonus, true, 0, string.Format("{0}{1}", Notification.DailyBonus, string.Empty), Platform.notification[0]);
            }
            else {
                Platform.SetNotification(Notification.DailyBonus, false, 0, string.Format("{0}{1}", Notification.DailyBonus, string.Empty), Platform.notification[0]);
            }
        }

    }

    /// <summary>
    /// Only two modes are produced here. Any value other than Fulling, Shooting or Tree included,
    /// switches to Fulling, and Fulling switches to Floating.
    /// </summary>
    private void OnClickViewportButton(GameObject button) {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        
        if (viewport != Viewport.Fulling) {             // floating (飛行視角)  -->  fulling (靜止軸視角)
            viewport = Viewport.Fulling;              // 設定下一個狀態
            viewportText.text = viewportTag[1];         // 秀出目前狀態

            SceneData.SetViewportGlobal(viewport);      // 儲存Global
        }
        else {                                          // fulling (靜止軸視角) -->  floating (飛行視角)
            viewport = Viewport.Floating;               
            viewportText.text = viewportTag[0];         
            
            SceneData.SetViewportGlobal(viewport);      
        }
    }
}
