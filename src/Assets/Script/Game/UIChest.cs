/*
 * Drives one chest slot button: a tap acts on the slot's current state, and while unlocking the
 * unlock deadline is tracked and shown as a countdown. UIChestController pushes the slot index,
 * state and unlock duration in through SetState and UpdateState. This class asks the controller to
 * change state when the player taps or when the countdown runs out. The deadline is stored in
 * PreviewLabs PlayerPrefs under a per-slot key, so the countdown carries on after the game
 * restarts.
 */
using System;
using UnityEngine;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class UIChest : MonoBehaviour
{
	/// <summary>
	/// Set by InitFirst so the PlayerPrefs key strings are built only once.
	/// </summary>
	private bool isInit;
	private bool isFirst;
	private long limitedTime;
	/// <summary>
	/// Unlock duration, in the unit that LimitedTime.TICKS_UNIT converts to ticks; SetState
	/// replaces this default.
	/// </summary>
	private int time = 3600;
	private string IS_FIRST;
	private string LIMITED_TIME;
	public UILabel timeLeftLabel;
	public UILabel stateLabel;
	private int timeLeft;
	private int index;
	private ChestState state;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += OnClickChestButtton;
	}
	
	void OnClickChestButtton(GameObject go)
	{
		Singleton<SoundManager>.Instance.Play (Sound.BUTTON);
		UpdateChest();
	}
	
	/// <summary>
	/// Reacts to a tap according to the state last pushed by the controller; the Unlocking and
	/// Opening states ignore taps.
	/// </summary>
	void UpdateChest()
	{
		switch(state)
		{
		case ChestState.None:
			Singleton<UIChestController>.Instance.Notify(GameData.msg [4]);
			break;
		case ChestState.TapToUnlock:
			// Timing must run while the state is still TapToUnlock so that it writes a fresh
			// deadline; once the state changes to Unlocking, Timing would only read the stored
			// deadline.
			Timing();
			UIChestController.SetCurrent(index);
			// Moves this slot to Unlocking and locks any other slot still waiting to be tapped, so
			// only one chest counts down at a time.
			Singleton<UIChestController>.Instance.UpdateChestState(index);
			Singleton<UIChestController>.Instance.UpdateChestLabel();
			break;
		case ChestState.Locked:
			Singleton<UIChestController>.Instance.Notify(GameData.msg [3]);
			break;
		case ChestState.Unlocking:
			break;
		case ChestState.OpenNow:
			// Moves the slot to Opening before OpenChest grants the reward, so a second tap falls
			// into the ignored Opening case.
			Singleton<UIChestController>.Instance.UpdateChestState(index);
			Singleton<UIChestController>.Instance.UpdateChestLabel(index);
			Singleton<UIChestController>.Instance.OpenChest(index);
			break;
		case ChestState.Opening:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// The keys come from the index passed on the first call, so SetState must supply the slot
	/// index before Timing first runs.
	/// </summary>
	void InitFirst(int index)
	{
		if (isInit)
			return;

		isInit = true;

		IS_FIRST = "isChestFirst_" + index;
		LIMITED_TIME = "chestLimitedTime_" + index;
	}

	/// <summary>
	/// In TapToUnlock it starts a new deadline. In Unlocking it resumes the stored deadline, and if
	/// that deadline has already passed, the slot moves on to OpenNow.
	/// </summary>
	public void Timing()
	{
		InitFirst(index);

		if (state == ChestState.TapToUnlock)
		{
			SetLimitedTime();
		}
		else if (state == ChestState.Unlocking)
		{
			if (!GetLimitedTime())
			{
				// No deadline was saved for an unlocking slot, so the countdown restarts from the
				// full duration.
				SetLimitedTime();
				return;
			}

			timeLeft = GetTimeLeft();
			if (timeLeft <= 0)
			{
				Singleton<UIChestController>.Instance.UpdateChestState(index);
				Singleton<UIChestController>.Instance.UpdateChestLabel();
			}
		}
	}

	public void SetState(int index, ChestState state, int time)
	{
		this.index = index;
		this.state = state;
		this.time = time;
	}

	public void UpdateState(ChestState state)
	{
		this.state = state;
	}

	private bool GetLimitedTime()
	{
		// A value of -1 marks a slot that has no stored deadline.
		limitedTime = PlayerPrefs.GetLong(LIMITED_TIME, -1);
		if (limitedTime < 0)
		{
			return false;
		}
		return true;
	}

	private void SetLimitedTime()
	{
		// The deadline is an absolute tick count, now plus the duration scaled by TICKS_UNIT, so
		// it stays valid after a restart.
		limitedTime = DateTime.Now.Ticks + time * LimitedTime.TICKS_UNIT;
		PlayerPrefs.SetLong(LIMITED_TIME, limitedTime);
		if (isFirst)
		{
			isFirst = false;
			PlayerPrefs.SetBool(IS_FIRST, isFirst);
		}
		PlayerPrefs.Flush();
	}

	public int GetTimeLeft()
	{
		// Gives the remaining time in the same unit as time; the result is zero or negative once
		// the deadline has passed.
		return (int) ((limitedTime - DateTime.Now.Ticks) / LimitedTime.TICKS_UNIT);
	}

	void Update()
	{
		// Polls every frame while unlocking. After the controller moves the slot on to OpenNow,
		// this branch stops running, so the expiry handling fires once.
		if (state == ChestState.Unlocking)
		{
			timeLeft = GetTimeLeft();
			if (timeLeft > 0)
			{
				timeLeftLabel.text = LimitedTime.GetHumanFormatTime(timeLeft);
			}
			else
			{
				Singleton<UIChestController>.Instance.UpdateChestState(index);
				Singleton<UIChestController>.Instance.UpdateChestLabel();
				// chest guide
				if (!SceneData.GetGuideFinished(GuideType.OpenChest) && SceneData.GetGuideFinished(GuideType.FirstGuide) &&
				    SceneData.GetGuideFinished(GuideType.ClickPlayAgain) &&UIChestController.GetChestState(0) == ChestState.OpenNow)
				{
					// Starts the open-chest guide only when the earlier guides are finished and
					// slot 0 has become ready to open.
					Singleton<UIGuideController>.Instance.GuideStart(GuideType.OpenChest);
				}
			}
		}
	}
}
