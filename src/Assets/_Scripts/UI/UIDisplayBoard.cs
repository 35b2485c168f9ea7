/*
 * Runs the in-game score board: score, centred text, up to three life icons, the pause icon and a
 * pop-up banner. Init sets sprites and colours by map index, shows the score and resets both
 * tweens. SetAlphaText hides the score and lives, plays a chained tween sequence and restores the
 * score when it ends. While the banner is up, Update re-runs Init once maxTime has passed.
 */
using UnityEngine;

public class UIDisplayBoard : Singleton<UIDisplayBoard>
{
    public TweenScale backgroundTween;
    public TweenScale alphaTween;

    public UILabel scoreText;
    public UILabel centerScoreText;
    public UILabel alphaText;

    public UISprite[] lifeSprite;
    public UISprite pauseSprite;

    /// <summary>
    /// Indexed by map index 0 to 3; the colour and pause arrays use the same index.
    /// </summary>
    private static readonly string[] lifeSpriteName =
    {
        "ui_map0_life",
        "ui_map1_life",
        "ui_map2_life",
        "ui_map3_life"
    };

    private static readonly string[] pauseSpriteName =
    {
        "ui_pause_1",
        "ui_pause_2",
        "ui_pause_2",
        "ui_pause_1"
    };

    private static readonly Color[] textColor =
    {
        new Color(255 / 255f, 229 / 255f, 6 / 255f),
        new Color(65 / 255f, 219 / 255f, 1),
        new Color(65 / 255f, 219 / 255f, 1),
        new Color(255 / 255f, 229 / 255f, 6 / 255f)
    };

    public Transform alphaTransform;
    public Transform backgroundTransform;

    private bool isScoreTextSelfDefine;
    private float countTime;

    /// <summary>
    /// Number of life icons SetLife walks; lifeSprite needs at least this many.
    /// </summary>
    private int num = 3;

    private bool isScoreDisplay = true;
    public bool IsScoreDisplay
    {
        get { return isScoreDisplay; }
    }

    /// <summary>
    /// Seconds the score may stay hidden before Update forces Init; 0.6 of it (1.2 s) is the retry
    /// delay for a waiting banner.
    /// </summary>
    private float maxTime = 2f;

    protected UIDisplayBoard()
    {
    }

    public void Init()
    {
        isScoreDisplay = true;
        isScoreTextSelfDefine = false;

        countTime = 0;

        backgroundTransform.localScale = Vector3.one;
        // Zero height hides the banner text until its tween scales it up.
        alphaTransform.localScale = new Vector3(1, 0, 1);

        backgroundTween.ResetToBeginning();
        alphaTween.ResetToBeginning();

        var index = UIMap.Current;

        // A negative map index falls back to the ball controller's index.
        if (index < 0)
            index = Singleton<BallController>.Instance.Current;
        
        foreach (var t in lifeSprite)
            t.spriteName = lifeSpriteName[index];

        pauseSprite.spriteName = pauseSpriteName[index];
        SetLife(GameController.Life);

        scoreText.color = textColor[index];
        centerScoreText.color = textColor[index];

        centerScoreText.text = string.Empty;

        alphaText.text = string.Empty;
        scoreText.text = string.Empty;

        UpdateScoreDisplay();
        alphaText.color = textColor[index];

        Debuger.Log("displayBoard reset.");
    }

    private void Update()
    {
        if (isScoreDisplay == false)
        {
            if (countTime < maxTime)
                countTime += Time.deltaTime;
            else
            {
                Init();
            }
        }
    }

    public void UpdateScoreDisplay()
    {
        // Centred text stays until SetScoreText clears the flag, so score updates cannot overwrite
        // it.
        if (isScoreDisplay && !isScoreTextSelfDefine)
            scoreText.text = GameController.GetScoreText();
    }

    public void SetCenterScoreText(string text)
    {
        if (isScoreDisplay == true)
        {
            isScoreTextSelfDefine = true;

            alphaText.text = string.Empty;
            scoreText.text = string.Empty;
            centerScoreText.text = text;

            SetLife(0);
        }
    }

    public void SetScoreText()
    {
        isScoreTextSelfDefine = false;

        if (isScoreDisplay == true)
        {
            alphaText.text = string.Empty;
            centerScoreText.text = string.Empty;

            scoreText.text = GameController.GetScoreText();
            SetLife(GameController.Life);
        }
    }

    public void UpdateLife()
    {
        SetLife(GameController.Life);
    }

    private void SetLife(int lifeNum)
    {
        // Example: lifeNum 2 turns on icons 0 and 1 and turns off icon 2; 0 turns all of them off.
        for (var i = 0; i < num; ++i)
            if (i < lifeNum)
            {
                if (NGUITools.GetActive(lifeSprite[i]) == false)
                    lifeSprite[i].enabled = true;
            }
            else
            {
                if (NGUITools.GetActive(lifeSprite[i]) == true)
                    lifeSprite[i].enabled = false;
            }
    }

    public void SetAlphaText(string text)
    {
        // A busy banner defers the new text by 1.2 s and retries, repeating until the board is
        // free.
        if (isScoreDisplay == true)
        {
            isScoreDisplay = false;

            isScoreTextSelfDefine = false;
            SetLife(0);

            scoreText.text = string.Empty;
            centerScoreText.text = string.Empty;
            alphaText.text = text;

            countTime = 0;

            backgroundTransform.localScale = Vector3.one;

            backgroundTween.PlayForward();
            // Each finish callback installs the next: background grows, text grows, text resets,
            // background shrinks, then the score returns.
            backgroundTween.SetOnFinished(() =>
            {
                alphaTween.PlayForward();
                alphaTween.SetOnFinished(() =>
                {
                    alphaTween.ResetToBeginning();
                    backgroundTween.PlayReverse();
                    backgroundTween.SetOnFinished(() =>
                    {
                        isScoreDisplay = true;
                        SetScoreText();
                    });
                });
            });
        }
        else
            StartCoroutine(DelayAction.Do(maxTime * 0.6f, () => SetAlphaText(text)));
    }
}
