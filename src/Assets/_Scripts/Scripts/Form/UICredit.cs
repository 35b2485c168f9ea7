using UnityEngine;

/// <summary>
/// 	Control the Credit Window.
/// 	Closing the window.
/// </summary>
public class UICredit : MonoBehaviour
{
    public GameObject creditWindow;
    public GameObject creditCloseButton;

    private void Start()
    {
        UIEventListener.Get(creditCloseButton).onClick += OnClickCreditCloseButton;
    }


    /// <summary>
    /// 	If credit close button is pressed, close the window and go back to Setting. 
    /// </summary>
    /// <param name="button">GameObject: Credit close button. </param>
    private void OnClickCreditCloseButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);

        NGUITools.SetActive(creditWindow, false);
        // Always goes back to Setting, not to PrevState.
        UIController.SetState(UIState.Setting);
    }

    private void Update()
    {
        // Pressing "Esc" do as back button.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (GameController.IsEscapeEnable)
                if (UIController.CurState == UIState.Credit)
                    OnClickCreditCloseButton(creditCloseButton);
    }
}
