/*
 * Runs a pair of quests drawn from twelve quest ids. sequence holds a shuffled order of ids and
 * index holds the two positions in it that are shown. Finished and rewarded flags are kept per
 * slot, and all of this sits in static fields persisted through PlayerPrefs and SceneData.
 * Gameplay code reports events through the static Quest method, which marks a matching unfinished
 * slot; confirming a slot pays its coins and moves that slot past both current positions. A
 * six-hour deadline, renewed in steps from Update, allows one quest swap per period. Init must run
 * before UpdateUI, which reads the loaded sequence and indexes.
 */
using UnityEngine;
using System;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class UIQuest : MonoBehaviour
{
	public const string dailyChallengeMsg = "Objective Completed!";

	/// <summary>
	/// Six hours in ticks (6 × 3600 × 10,000,000 = 216,000,000,000): the length of one swap period.
	/// </summary>
	private const long FIXED_POINT = 6 * 3600 * TimeSpan.TicksPerSecond;
	/// <summary>
	/// Deadline of the current swap period in DateTime ticks; -1 after loading means none was
	/// stored.
	/// </summary>
	private static long limitedTime;
	
	private static bool isInit = false;

	private static bool isFirst = false;
	private static string IS_FIRST = "isFirstQuest";

	private static string LIMITED_TIME = "questTime";

	private const int maxNum = 12;
	/// <summary>
	/// Positions in sequence of the quests shown in slots 0 and 1, not quest ids themselves.
	/// </summary>
	private static int[] index = { 0, 1 };

	private const string INDEX = "indexQuest";

	/// <summary>
	/// Order in which quest ids are offered; a negative entry after loading marks incomplete saved
	/// data.
	/// </summary>
	private static int[] sequence = new int[maxNum];
	// 0(4 BallSaver)
	// 1(4 Extraball)
	// 2(4 Multi)
	// 3(4 Doublescore)
	// 4(0 Pirate)
	// 5(1 Frozen)
	// 6(2 Magic)
	// 7(3 WestBar)
	// 8(>500000)
	// 9(>highscore)
	// 10(normal chest)
	// 11(rare chest)

	private static readonly int[] reward = { 200, 200, 200, 200, 160, 160, 160, 160, 160, 200, 160, 200 };
	/// <summary>
	/// Indexed by quest id like reward, so entry k describes id k in the list above.
	/// </summary>
	private static readonly string[] description = { "Use item BallSaver once.", "Use item ExtraBall once.", "Use item Mutiball once.", "Use item Doublescore once.", "Play the table PIRATE once.", "Play the table FROZEN once.", "Play the table MAGIC once.", "Play the table WESTBAR once.", "Obtain 500,000 points in one game.", "Break a record of any table.", "Open one normal chest successfully.", "Open one rare chest successfully."};
	
	private const string SEQUENCE = "sequenceQuest";

	private const int questNum = 2;
	/// <summary>
	/// Per slot, not per quest id: whether the quest shown in that slot has been achieved.
	/// </summary>
	private static bool[] isFinished = new bool[questNum];
	private static string IS_FINISHED = "isQuestFinished";

	/// <summary>
	/// Per slot: whether the coins of that slot's finished quest have been paid.
	/// </summary>
	private static bool[] isReward = new bool[questNum];
	private static string IS_REWARD = "isQuestReward";

	/// <summary>
	/// Whether the one swap allowed in the current six-hour period is still unused.
	/// </summary>
	private static bool isChangeable = false;
	private static string IS_CHANGEABLE = "isQuestChange";

	private const string IS_NOTIFY = "isQuestNotify";
	/// <summary>
	/// Read by UIQuestNotify to decide whether the quest marker stays visible.
	/// </summary>
	public static bool isNotify = false;

	private static int count = 0;

	public UILabel[] awardLabel;

	public UILabel[] descriptionLabel;

	public GameObject[] confirmButton;
	
	public UIButton[] confirmUIButton;

	public UILabel[] confirmLabel;

	public GameObject guideBackground;

	public TweenPosition[] questTweenPos;

	public GameObject[] questGO;

	private Transform[] questTrans = new Transform[questNum];

	private Vector3[] centerPos = {new Vector3(0, 65, 0),
								   new Vector3(0, -140, 0)};
	/// <summary>
	/// Cards slide out to rightPos and come back in from leftPos, 500 units to either side of
	/// centerPos.
	/// </summary>
	private Vector3[] leftPos = {new Vector3(-500, 65, 0),
								 new Vector3(-500, -140, 0)};
	private Vector3[] rightPos = {new Vector3(500, 65, 0),
								  new Vector3(500, -140, 0)};

	/// <summary>
	/// Slot whose card is animating, read again by OnFinshed when the delay ends.
	/// </summary>
	private int curTween;

	public GameObject[] changeableButton;
	
	public UIButton[] changeableUIButton;

	private void Awake()
	{
		questTrans[0] = questGO[0].transform;
		questTrans[1] = questGO[1].transform;
		UIEventListener.Get(confirmButton[0]).onClick += OnClickConfirmZeroButton;
		UIEventListener.Get(confirmButton[1]).onClick += OnClickConfirmOneButton;
		UIEventListener.Get(changeableButton[0]).onClick += OnClickChangeableZeroButton;
		UIEventListener.Get(changeableButton[1]).onClick += OnClickChangeableOneButton;
	}
	
	public void Init()
	{
		// Static guard, so stored state is loaded once per process even across several instances.
		if (isInit) return;
		isInit = true;

		isFirst = PlayerPrefs.GetBool(IS_FIRST, true);

		if (isFirst)
		{
			// A first launch builds fresh data and also forces ids 2 and 4 into the first two
			// positions.
			SetInitData(true);
		}
		else
		{	
			// The stored swap flag is used only if a deadline was stored too; otherwise swapping
			// stays off until AddLimitedTime renews the period.
			if (GetLimitedTime())
			{
				isChangeable = PlayerPrefs.GetBool(IS_CHANGEABLE, true);
			}
			else
			{
				isChangeable = false;
				PlayerPrefs.SetBool(IS_CHANGEABLE, isChangeable);
			}
			index[0] = PlayerPrefs.GetInt(INDEX + "_0", 0);
			index[1] = PlayerPrefs.GetInt(INDEX + "_1", 1);
			CheckForSameQuest();
			// Moving an expired deadline forward also re-enables swapping.
			if (GetTimeLeft() <= 0) AddLimitedTime();
			isNotify = PlayerPrefs.GetBool(IS_NOTIFY, true);
			
			SceneData.GetBoolArray(IS_FINISHED, isFinished, false);
			SceneData.GetBoolArray(IS_REWARD, isReward, false);
			SceneData.GetIntArray(SEQUENCE, sequence, -1);	
			// Any entry left at -1 means the sequence was not fully saved, so everything is
			// rebuilt.
			for (int i = 0; i < maxNum; i++)
			{
				if (sequence[i] < 0)
				{
					SetInitData(false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only equal positions are handled: slot 1 moves one past slot 0, so 3 and 3 become 3 and 4;
	/// if that passes 11, all quest data is rebuilt.
	/// </summary>
	private void CheckForSameQuest()
	{
		// check index[0], index[1] is the same or not
		if (index[0] == index[1])
		{
			int max = Max(index[0], index[1]);
			max++;
			if (max >= maxNum)
			{
				// maxNum or shuffe it
				SetInitData(false);
				return;
			}
			else
			{
				index[1] = max;
			}
		}
	}
	
	public void UpdateUI()
	{
		NGUITools.SetActive(guideBackground, false);

		for (int i = 0; i < questNum; i++)
		{
			// fix location
			if (questTrans[i].localPosition != centerPos[i])
				questTrans[i].localPosition = centerPos[i];
		}
		for (int i = 0; i < questNum; i++)
		{
			UpdateUI(i);
		}
		// changeable UpdateUI
		changeableUIButton[0].isEnabled = isChangeable;
		changeableUIButton[1].isEnabled = isChangeable;
	}
	
	/// <summary>
	/// The button is enabled only when finished but unpaid, and the text reads Completed only once
	/// paid. Award and description come from the quest id at this slot's position.
	/// </summary>
	private void UpdateUI(int i)
	{
		if (!isFinished[i])
		{
			// disable the button and change the text
			confirmUIButton[i].isEnabled = false;
			confirmLabel[i].text = "Complete";
		}
		else
		{	
			if (!isReward[i])
			{
				// enable the button and change the text
				confirmUIButton[i].isEnabled = true;
				confirmLabel[i].text = "Complete";
			}
			else
			{
				// disable the button and change the text
				confirmUIButton[i].isEnabled = false;
				confirmLabel[i].text = "Completed";
			}
		}
		// update text
		awardLabel[i].text = "x" + reward[sequence[index[i]]];
		descriptionLabel[i].text = description[sequence[index[i]]];
	}

	/// <summary>
	/// Resets both slots to positions 0 and 1 over a new shuffle, clears their flags, starts a new
	/// period with swapping on, and flushes. The parameter hides the static isFirst, so setting it
	/// false here only changes what is stored.
	/// </summary>
	private void SetInitData(bool isFirst)
	{
		index[0] = 0;
		index[1] = 1;
		SceneData.SetIntArray(INDEX, index);

		sequence = Algorithm.GetShuffle(maxNum);
		AdjustSequenceOrder();
		if (isFirst)
		{
			isFirst = false;
			PlayerPrefs.SetBool(IS_FIRST, isFirst);
			// make sure the quest No.0 and quest No.1 are 2, 4
			FixFrontTwoOrder();
		}
		SceneData.SetIntArray(SEQUENCE, sequence);

		// resolve the notify
		isNotify = true;
		PlayerPrefs.SetBool(IS_NOTIFY, isNotify);

		SetQuestAndRewardState(0, false);
		SetQuestAndRewardState(1, false);
		
		// set limited time
		SetLimitedTime();
		isChangeable = true;
		PlayerPrefs.SetBool(IS_CHANGEABLE, isChangeable);

		PlayerPrefs.Flush();
	}
	
	private void SetQuestAndRewardState(int i, bool state)
	{
		isFinished[i] = state;
		PlayerPrefs.SetBool(IS_FINISHED + "_" + i, isFinished[i]);
		isReward[i] = state;
		PlayerPrefs.SetBool(IS_REWARD + "_" + i, isReward[i]);
	}

	/// <summary>
	/// Hole-based partition over positions min(index)..11. Quests that GetLockState reports locked
	/// are moved toward position 11 and unlocked ones toward the front, so slots advancing through
	/// sequence reach playable quests first. The value saved from position 11 fills the last hole.
	/// </summary>
	private void AdjustSequenceOrder()
	{
		int i = Min(index[0], index[1]);
		int j = 11;
		// set current quest to the end
		int temp = sequence[j];
		// outside loop begins
		while (i < j)
		{
			while (i < j && !GetLockState(i))
			{
				i++;
			}
			sequence[j] = sequence[i];
			while (i < j && GetLockState(j))
			{
				j--;
			}
			sequence[i] = sequence[j];
		}
		// set cursor to the quest which is locked
		sequence[i] = temp;
	}
	
	/// <summary>
	/// Swaps id 2 into position 0 and id 4 into position 1 wherever they sit; it runs after
	/// AdjustSequenceOrder.
	/// </summary>
	private void FixFrontTwoOrder()
	{
		for (int i = 0; i < maxNum; i++)
		{
			if (sequence[i] == 2)
			{
				Algorithm.Swap(ref sequence[i], ref sequence[0]);
			}
			else if (sequence[i] == 4)
			{
				Algorithm.Swap(ref sequence[i], ref sequence[1]);
			}
		}
	}

	/// <summary>
	/// Only ids 5, 6 and 7 can be locked, each checking the map lock of id minus 4; for example, id
	/// 6 checks map 2.
	/// </summary>
	private bool GetLockState(int i)
	{
		bool state = false;
		if (sequence[i] > 4 && sequence[i] < 8 && SceneData.GetMapLock(sequence[i] - 4))
		{
			return true;
		}
		return state;
	}
	
	/// <summary>
	/// Slots are checked in order 0 then 1. The return value is false when the id is not shown or
	/// its slot is already finished.
	/// </summary>
	public static bool Quest(int i)
	{
		for (int j = 0; j < questNum; j++)
		{
			if (sequence[index[j]] == i)
			{
				if (!isFinished[j])
				{
					SetQuestState(j);
					return true;
				}
			}
		}
		return false;
	}

	private static void SetQuestState(int i)
	{
		isFinished[i] = true;
		PlayerPrefs.SetBool(IS_FINISHED + "_" + i, isFinished[i]);
		
		// set notify
		isNotify = true;
		PlayerPrefs.SetBool(IS_NOTIFY, isNotify);

		PlayerPrefs.Flush();
	}
	
	private void OnClickConfirmZeroButton(GameObject button)
	{
		SetRewardState(0);
		UpdateIndex(0);
		DisableQuestNotify(1);
	}
	
	private void OnClickConfirmOneButton(GameObject button)
	{
		SetRewardState(1);
		UpdateIndex(1);
		DisableQuestNotify(0);
	}
	
	/// <summary>
	/// The paid flag is set only in memory here; UpdateIndex, called right after, resets and stores
	/// the slot's flags in both of its branches.
	/// </summary>
	private void SetRewardState(int i)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		if (isFinished[i] && !isReward[i])
		{
			confirmUIButton[i].isEnabled = false;
			confirmLabel[i].text = "Completed";
			RewardNotify(sequence[index[i]]);
			isReward[i] = true;
		}
	}
	
	/// <summary>
	/// Max + 1 picks the first position past both slots: with slots at 3 and 4, confirming slot 0
	/// moves it to 5. A position past 11 or a locked quest triggers a full rebuild that resets both
	/// slots.
	/// </summary>
	private void UpdateIndex(int i)
	{
		// change index, set quest data, reset quest UI
		PlayTween(i);
		index[i] = Max(index[0], index[1]) + 1;

		CheckForSameQuest();

		AdjustSequenceOrder();

		// new index out of range or locked
		if (index[i] >= maxNum || GetLockState(index[i]))
		{
			SetInitData(false);
		}
		else
		{
			Debuger.Log("after quest index: " + index);
			PlayerPrefs.SetInt(INDEX + "_" + i, index[i]);
			SceneData.SetIntArray(SEQUENCE, sequence);
			
			// resolve the notify
			isNotify = true;
			PlayerPrefs.SetBool(IS_NOTIFY, isNotify);

			// reset UI
			SetQuestAndRewardState(i, false);

			PlayerPrefs.Flush();
		}

		UpdateUI(i);
	}
	
	/// <summary>
	/// Slides the card from center to the right; after the tween's duration, OnFinshed brings it
	/// back in from the left.
	/// </summary>
	private void PlayTween(int i)
	{
		curTween = i;
		SetPosition(true);
		questTweenPos[curTween].PlayForward();
		StartCoroutine(DelayAction.Do(questTweenPos[curTween].duration, OnFinshed));
	}
	
	private void SetPosition(bool isOut)
	{
		if (isOut)
		{
			questTweenPos[curTween].from = centerPos[curTween];
			questTweenPos[curTween].to = rightPos[curTween];
		}
		else
		{
			questTweenPos[curTween].from = leftPos[curTween];
			questTweenPos[curTween].to = centerPos[curTween];
		}
	}

	private void OnFinshed()
	{
		SetPosition(false);
		questTweenPos[curTween].ResetToBeginning();
		questTweenPos[curTween].PlayForward();
		confirmUIButton[curTween].isEnabled = false;
		confirmLabel[curTween].text = "Complete";
	}
	
	/// <summary>
	/// Turns the notify flag off unless the other slot still holds an unpaid finished quest.
	/// </summary>
	private void DisableQuestNotify(int i)
	{
		// if the other quest has no reward
		// waiting to be collected
		if (!(isFinished[i] && !isReward[i]))
		{
			isNotify = false;
			PlayerPrefs.SetBool(IS_NOTIFY, isNotify);
			PlayerPrefs.Flush();
		}
	}

	/// <summary>
	/// i is a quest id. The coin counting animation plays only when the previous screen was the map
	/// and the chest controller exists.
	/// </summary>
	private static void RewardNotify(int i)
	{
		int coin = GameController.CoinNum + reward[i];
		if (UIController.PrevState == UIState.Map && Singleton<UIChestController>.Instance) 
        {
			Singleton<UIChestController>.Instance.PlayNumberAnim(GameController.CoinNum, coin);
        }
		GameController.CoinNum = coin;
		SceneData.SaveCommonData();
		
		Platform.FlurrySend("QuestCompleted", "QuestCompleted", i.ToString());

		string msg = "Objective complete, you receive " + reward[i] + " coins!";
		Singleton<UINotifyController>.Instance.Notify(msg);
	}

	public void SetNotify()
	{
		// The flag is cleared before UIQuestNotify.Init runs, so that call sees it off and hides
		// the marker; if either slot is finished, nothing changes.
		if (isNotify && !isFinished[0] && !isFinished[1])
		{
			isNotify = false;
			Singleton<UIQuestNotify>.Instance.Init();
			PlayerPrefs.SetBool(IS_NOTIFY, isNotify);
			PlayerPrefs.Flush();
		}
	}

	// To check quest if it is all finished
	public bool IsAllFinished()
	{
		// True only when both slots are finished and neither has been paid.
		bool isAllFinished = (isFinished[0] && !isReward[0] && isFinished[1] && !isReward[1]);
		return isAllFinished;
	}
	
	// Util
	private int Max(int a, int b)
	{
		return a > b ? a : b;
	}
	
	private int Min(int a, int b)
	{
		return a < b ? a : b;
	}

	// for limited time changeable
	private int timeLeft;
	
	private void Update()
	{
		// Checked every frame, so an expired period renews while the panel is active.
		timeLeft = GetTimeLeft();
		if (timeLeft <= 0) AddLimitedTime();
	}
	
	private void OnClickChangeableZeroButton(GameObject button)
	{
		ClickChangeableButton(0);
	}
	
	private void OnClickChangeableOneButton(GameObject button)
	{
		ClickChangeableButton(1);
	}

	/// <summary>
	/// Replaces slot i's quest without paying anything, then uses up the period's swap until
	/// AddLimitedTime renews it.
	/// </summary>
	private void ClickChangeableButton(int i)
	{
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		if (isChangeable)
		{
			UpdateIndex(i);
			changeableUIButton[0].isEnabled = false;
			changeableUIButton[1].isEnabled = false;
			isChangeable = false;
			PlayerPrefs.SetBool(IS_CHANGEABLE, isChangeable);
			PlayerPrefs.Flush();
		}
	}

	private void AddLimitedTime()
	{
		// Steps stay on a six-hour grid: a deadline 13 hours past moves to 7 hours past, then 1
		// hour past, then 5 hours ahead.
		while (GetTimeLeft() < 0)
		{
			limitedTime += FIXED_POINT;
		}
		if (!isChangeable)
		{
			changeableUIButton[0].isEnabled = true;
			changeableUIButton[1].isEnabled = true;
			isChangeable = true;
			PlayerPrefs.SetBool(IS_CHANGEABLE, isChangeable);
			PlayerPrefs.Flush();
		}
		PlayerPrefs.SetLong(LIMITED_TIME, limitedTime);
		PlayerPrefs.Flush();
	}
	
	private int GetTimeLeft()
	{
		// Whole seconds until the deadline, negative once past, clamped to the int range so a
		// far-off deadline cannot overflow the cast.
		return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, (limitedTime - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond));
	}
	
	private void SetLimitedTime()
	{
		// A deadline six hours from now normally leaves positive time, so the else branch stores
		// it and re-enables swapping.
		limitedTime = DateTime.Now.Ticks + FIXED_POINT;
		if (GetTimeLeft() <= 0)
		{
			AddLimitedTime();
			return;
		}
		else
		{
			if (!isChangeable)
			{
				changeableUIButton[0].isEnabled = true;
				changeableUIButton[1].isEnabled = true;
				isChangeable = true;
				PlayerPrefs.SetBool(IS_CHANGEABLE, isChangeable);
				PlayerPrefs.Flush();
			}
			PlayerPrefs.SetLong(LIMITED_TIME, limitedTime);
			PlayerPrefs.Flush();
		}
	}
	
	private bool GetLimitedTime()
	{
		// Loads the stored deadline; the -1 default signals that none was saved.
		limitedTime = PlayerPrefs.GetLong(LIMITED_TIME, -1);
		if (limitedTime < 0)
		{
			return false;
		}
		return true;
	}
}
