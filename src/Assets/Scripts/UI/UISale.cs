/*
 * Limited-time sale that offers one of five extras per period, in a shuffled order. Static index,
 * sequence and purchase flags are persisted through PlayerPrefs and SceneData. The deadline and
 * first-run keys belong to the LimitedTime base. Init loads or rebuilds the data once; Update
 * shows the countdown and, after expiry, advances to the next offer and refreshes the UI. Buying
 * charges through UIMarket and marks that extra purchased until the next reshuffle.
 */
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class UISale : LimitedTime
{
	private const int maxNum = 5;
	private static int index = 0;
	private static int[] sequence = new int[maxNum];
	// 0 (make shield)
	// 1 (make extraball)
	// 2 (make doublescore)
	private static bool[] isPurchased = new bool[maxNum];

	public static readonly string[] spriteName = {"ui_saver", "ui_extraball", "ui_multiball", "ui_doublescore", "ui_gift"};

	private const string INDEX = "indexSale";
	private const string SEQUENCE = "sequenceSale";
	private const string IS_PURCHASED = "isPurchased";
	
	public GameObject buyButton;

	public UIButton buyUIButton;

	public UILabel buyLabel; 

	public UISprite extraSprite;

	public UILabel numLabel;

	public UILabel priceLabel;

	public UILabel halfLabel;

	public UILabel descriptionLabel;
	
	public UILabel timeLeftLabel;

	private const string buyTag = "Buy";
	
	private const string purchasedTag = "Purchased";

	private static int current;

	private static int timeLeft;
	
	private void Awake()
	{
		UIEventListener.Get(buyButton).onClick += OnClickBuyButton;
	}

	protected override void InitFirst()
	{
		// These keys are static on LimitedTime, so they must be set before Init reads the
		// first-run flag, and any other subclass assigning them shares the same fields.
		LimitedTime.IS_FIRST = "isFirstSale";
		LimitedTime.LIMITED_TIME = "saleTime";
		Debuger.Log("quest init");
	}

	public override void Init()
	{
		if (LimitedTime.isInit) return;
		LimitedTime.isInit = true;
		InitFirst();
		LimitedTime.isFirst = PlayerPrefs.GetBool(LimitedTime.IS_FIRST, true);

		if (LimitedTime.isFirst)
		{
			SetInitData();
		}
		else if (GetLimitedTime())
		{
			Debuger.Log("sale data resumed...");
			index = PlayerPrefs.GetInt(INDEX, 0);
			SceneData.GetIntArray(SEQUENCE, sequence, -1);
			SceneData.GetBoolArray(IS_PURCHASED, isPurchased, false);
			for (int i = 0; i < maxNum; i++)
			{
				// A -1 entry means the saved sequence is incomplete, so the data is rebuilt.
				if (sequence[i] < 0)
				{
					SetInitData();
					break;
				}
			}
			UpdateIndex();
		}
		else
		{
			SetInitData();
		}
		
	}

	private void SetInitData()
	{
		index = 0;
		PlayerPrefs.SetInt(INDEX, index);
		sequence = Algorithm.GetShuffle(maxNum);
		SceneData.SetIntArray(SEQUENCE, sequence);
		for (int i = 0; i < maxNum; i++)
		{
			isPurchased[i] = false;
		}
		SceneData.SetBoolArray(IS_PURCHASED, isPurchased);

		SetLimitedTime();

		Debuger.Log("quest first");
	}

	public void UpdateIndex()
	{
		// Advances one offer per expiry; past the fifth it reshuffles and starts over at 0, then
		// pushes the deadline forward until it is no longer past.
		if (LimitedTime.GetTimeLeft() < 0)
		{
			index++;
			PlayerPrefs.SetInt(INDEX, index);
			if (index >= maxNum) SetInitData();

			while(LimitedTime.GetTimeLeft() < 0)
			{
				AddLimitedTime();
			}
			
			PlayerPrefs.Flush();
		}
	}

	public void UpdateUI()
	{
		// current is the extra id on offer, used by both the display and the buy handler.
		current = sequence[index];
		if (isPurchased[current])
		{
			buyLabel.text = purchasedTag;
			buyUIButton.isEnabled = false;
		}
		else
		{
			buyLabel.text = buyTag;
			buyUIButton.isEnabled = true;
		}
		// index
		extraSprite.spriteName = spriteName[current];
		// normal price
		priceLabel.text = UIMarket.extraPrice[current].ToString();
		numLabel.text = "X" + UIMarket.extraNum[current];
		// half price
		halfLabel.text = (UIMarket.extraPrice[current] / 2).ToString();
		// description
		descriptionLabel.text = UIMarket.description[current];
	}
	
	private void Update()
	{
		timeLeft = GetTimeLeft();
		if (timeLeft > 0)
		{
			timeLeftLabel.text = GetClockFormatTime(timeLeft);
		}
		else
		{
			UpdateIndex();
			UpdateUI();
		}
	}

	private void OnClickBuyButton(GameObject go)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		// A purchase is allowed only while the offer's time remains and the extra is not yet
		// bought.
		if (!isPurchased[current] && GetTimeLeft() > 0)
		{
			Platform.FlurrySend("LTO", "LTOBuy", UIMarket.extraName[current]);
			bool success = UIMarket.BuyExtra(current, true);
			if (success)
			{
				isPurchased[current] = true;
				buyLabel.text = purchasedTag;
				buyUIButton.isEnabled = false;
				// save purchase
				PlayerPrefs.SetBool(IS_PURCHASED + "_" + current, isPurchased[current]);
				PlayerPrefs.Flush();
				// flurry purchase succeeded
				Platform.FlurrySend("LTO", "LTOSuccess", UIMarket.extraName[current]);
				// Reports the highest-numbered unlocked map, scanning down from map 3.
				for (int i = 3; i >= 0; i--)
				{
					if (!SceneData.GetMapLock(i))
					{
						Platform.FlurrySend("LTO", "LTOLevel", i + "");
						break;
					}
				}
			}
		}
	}
}
