/*
 * Runs the coin shop window. Start hooks the close button and six buy buttons, and writes each
 * amount from coinNum into the matching price label. Every buy button passes a fixed index from 0
 * to 5 to BuyCoin, which plays the click sound and hands that index to Platform.Billing. Closing
 * the window clears any notice, hides the window and returns UIController to the previous state,
 * then adjusts that state for the Market, extras and map screens. NotifyCoin and DestroyNotify
 * show and clear messages on the notice label.
 */
using UnityEngine;

public class UICoin : Singleton<UICoin>
{
    public GameObject coinCloseButton;
    /// <summary>
    /// Start reads indices 0 to 5 directly, so at least six buttons must be assigned.
    /// </summary>
    public GameObject[] coinBuyButton;
    /// <summary>
    /// Filled in order from coinNum in Start, so it needs at least as many labels as coinNum has
    /// amounts (six).
    /// </summary>
    public UILabel[] coinPriceLabel;

    private GameObject coinWindow;

    /// <summary>
    /// Amount at index i is written to label i; the buy handlers pass the same indices 0 to 5 to
    /// Platform.Billing.
    /// </summary>
    private static readonly int[] coinNum =
    {
        5000,
        13000,
        30000,
        65000,
        170000,
        350000
    };

    public GameObject notify;
    public UINotifyLabel notifyLabel;

    private void Start()
    {
        // processing button press events
        UIEventListener.Get(coinCloseButton).onClick += OnClickCoinCloseButton;

        UIEventListener.Get(coinBuyButton[0]).onClick += OnClickCoinBuyZeroButton;
        UIEventListener.Get(coinBuyButton[1]).onClick += OnClickCoinBuyOneButton;
        UIEventListener.Get(coinBuyButton[2]).onClick += OnClickCoinBuyTwoButton;
        UIEventListener.Get(coinBuyButton[3]).onClick += OnClickCoinBuyThreeButton;
        UIEventListener.Get(coinBuyButton[4]).onClick += OnClickCoinBuyFourButton;
        UIEventListener.Get(coinBuyButton[5]).onClick += OnClickCoinBuyFiveButton;
        // init

        coinWindow = gameObject;

        // For example, index 0 writes "5000" and index 5 writes "350000".
        for (var i = 0; i < coinNum.Length; i++)
            coinPriceLabel[i].text = coinNum[i].ToString();
    }

    private void Update()
    {
        // Escape closes the window only while the coin screen is the current UI state.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (UIController.CurState == UIState.Coin)
                CoinCloseWindow();
    }

    public void Init()
    {
        NGUITools.SetActive(notify, false);
    }

    private void OnClickCoinCloseButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        CoinCloseWindow();
    }

    /// <summary>
    /// SetState runs first so CurState names the screen being returned to, and the checks below
    /// depend on that. Example: cur Coin, prev Market; SetState makes cur Market and prev Coin, so
    /// ResetPrevState puts back the prevState that GetPrevState saved earlier.
    /// </summary>
    public void CoinCloseWindow()
    {
        DestroyNotify();
        NGUITools.SetActive(coinWindow, false);
        
        UIController.SetState(UIController.PrevState);

        if (UIController.CurState == UIState.Market)
            UIController.ResetPrevState();
        
        // The Unity object test skips the call when no UIExtra instance exists.
        if (Singleton<UIExtra>.Instance)
            Singleton<UIExtra>.Instance.SetExtrasContinue();

        if (UIController.CurState == UIState.Map)
            Platform.ShowFeatureView();
    }

    private void OnClickCoinBuyZeroButton(GameObject go)
    {
        BuyCoin(0);
    }

    private void OnClickCoinBuyOneButton(GameObject go)
    {
        BuyCoin(1);
    }

    private void OnClickCoinBuyTwoButton(GameObject go)
    {
        BuyCoin(2);
    }

    private void OnClickCoinBuyThreeButton(GameObject go)
    {
        BuyCoin(3);
    }

    private void OnClickCoinBuyFourButton(GameObject go)
    {
        BuyCoin(4);
    }

    private void OnClickCoinBuyFiveButton(GameObject go)
    {
        BuyCoin(5);
    }

    /// <summary>
    /// Index comes from one of the six buy handlers, so it is always 0 to 5.
    /// </summary>
    private void BuyCoin(int index)
    {
        Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
        Platform.Billing(index);
    }

    public void NotifyCoin(string msg)
    {
        // The notice container is turned on before the label receives the message, or the text
        // would not be seen.
        if (!NGUITools.GetActive(notify))
            NGUITools.SetActive(notify, true);

        notifyLabel.Notify(msg);
    }

    /// <summary>
    /// Clears the label's message before hiding the container; CoinCloseWindow calls this so no
    /// stale notice is left when the window reopens.
    /// </summary>
    public void DestroyNotify()
    {
        notifyLabel.DestroyNotify();
        if (NGUITools.GetActive(notify))
            NGUITools.SetActive(notify, false);
    }
}
