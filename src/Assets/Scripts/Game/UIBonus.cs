/*
 * Runs the seven-day daily bonus panel. Platform reports which day can be claimed now and how many
 * days were already claimed. Init shows check marks and highlights today's slot. A click on
 * today's button grants that day's reward, saves it, schedules the next reminder notification and
 * sends an analytics event.
 */
using PreviewLabs;
using UnityEngine;

public class UIBonus : MonoBehaviour
{
	/// <summary>
	/// The number of days shown; claimButton, claimSprite and claimCheck each need at least this
	/// many entries.
	/// </summary>
	private const int maxNum = 7;
	public GameObject[] claimButton;
	public UISprite[] claimSprite;
	public GameObject[] claimCheck;

	private int day;
	/// <summary>
	/// Amount per day index: coins for days 0 and 1, item counts for days 2 to 5; day 6 uses the
	/// fixed bundle in SetReward.
	/// </summary>
	private static readonly int[] reward = { 500, 750, 3, 2, 2, 2, 1 };
	private readonly string[] spriteName = { "ui_bonus_bg", "ui_bonus_current" };
	/// <summary>
	/// The day index that can be claimed now, or -1 when nothing can be claimed.
	/// </summary>
	private int bonusDay = -1;
	
	/// <summary>
	/// Ready only when Platform has both a server time and a bonus day count, each of which is -1
	/// while unknown.
	/// </summary>
	public static bool IsBonusReady()
	{
		bool ready = false;
		if ((Platform.GetServerTime() != -1) && (Platform.GetBonusDayCount() != -1))
			ready = true;
		return ready;
	}
	
	void Awake()
	{
		for (int i = 0; i < maxNum; i++)
		{
			UIEventListener.Get(claimButton[i]).onClick += OnClickClaimButton;
		}
	}

	public void Init()
	{
		// get data from Platform
		bonusDay = Platform.GetBonusDayCount();
		day = Platform.GetBonusAlreadyGet();
		Debuger.Log("bonus day: " + bonusDay + " already got: " + day);

		if (bonusDay != -1)
		{
			for (int i = 0; i < maxNum; i++)
			{
				// Days before the claimable one are marked as already claimed.
				if (i < bonusDay)
					NGUITools.SetActive(claimCheck[i], true);
				else
					NGUITools.SetActive(claimCheck[i], false);
			}

			// Highlights the claimable day; bonusDay must be below maxNum or this indexing throws.
			claimSprite[bonusDay].spriteName = spriteName[1];
		}
		else
		{
			for (int i = 0; i < maxNum; i++)
			{
				// Nothing can be claimed, so the days claimed so far in the cycle are checked; for
				// example, day 9 gives 9 % 7 = 2, which checks slots 0 to 2.
				if (i <= day % maxNum)
					NGUITools.SetActive(claimCheck[i], true);
				else
					NGUITools.SetActive(claimCheck[i], false);
			}
		}
	}
	
	void OnClickClaimButton(GameObject button)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		string text = button.name;
		// The day index comes from the last character of the button's name, so a button named with
		// a trailing 3 claims day 3; names must end in a single digit.
		int index = text[text.Length - 1] - '0';

		// set bonus day to Platform
		if (index == bonusDay)
		{
			// Reached only for today's button; other buttons do nothing.
			Platform.SetBonusDay();
			NGUITools.SetActive(claimCheck[bonusDay], true);
			claimSprite[bonusDay].spriteName = spriteName[0];
			SetReward();
			
			SceneData.SaveCommonData();
			Platform.SetNotification(Notification.DailyBonus, true, 0, Notification.DailyBonus + string.Empty, Platform.notification[0]);
			Platform.FlurrySend("dailyBonus", "dailyBonus", bonusDay.ToString());
			// Clearing bonusDay makes further clicks do nothing until Init runs again.
			bonusDay = -1;
		}
	}

	// add reward according to the get days
	private void SetReward()
	{
		// Grants the reward for bonusDay, so this must run before bonusDay is cleared.
		switch (bonusDay)
		{
		case 0:
			GameController.CoinNum += reward[bonusDay];
			break;
		case 1:
			GameController.CoinNum += reward[bonusDay];
			break;
		case 2:
			GameController.SaverNum += reward[bonusDay];
			break;
		case 3:
			GameController.MultiNum += reward[bonusDay];
			break;
		case 4:
			GameController.ExtraNum += reward[bonusDay];
			break;
		case 5:
			GameController.DoubleScoreNum += reward[bonusDay];
			break;
		case 6:
			// The last day grants a bundle of several item types.
			GameController.SaverNum += 8;
			GameController.ExtraNum += 5;
			GameController.MultiNum += 5;
			GameController.DoubleScoreNum += 5;
			break;
		default:
			break;
		}
	}
}
