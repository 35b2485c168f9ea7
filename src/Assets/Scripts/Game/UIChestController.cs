/*
 * Owns the four chest slots. It keeps their states, types and source maps in static arrays
 * persisted through PreviewLabs PlayerPrefs. A map finished with enough score fills a free slot
 * through GenerateChest. Slots then move from None to TapToUnlock or Locked, then to Unlocking,
 * OpenNow and Opening, and back to None, with at most one slot unlocking at a time. UIChest
 * instances report taps and expired timers back here through UpdateChestState. OpenChest rolls the
 * reward and hands the visuals to UIChestReward. Each map also has a pending chest type that sets
 * the challenge shown in the chest guide.
 */
using System;
using PreviewLabs;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class UIChestController : Singleton<UIChestController>
{
	public const int HOUR = 3600;
	public const int MINUTE = 60;
	private const int maxNum = 4;
	public GameObject[] chest;
	/// <summary>
	/// The per-slot components below are filled in Awake from the chest and chestBackground arrays,
	/// which need at least maxNum entries.
	/// </summary>
	private UIChest[] mUIChest = new UIChest[maxNum];
	private UISprite[] chestSprite = new UISprite[maxNum];
	/// <summary>
	/// Alpha used to fade the placeholder sprite on empty slots.
	/// </summary>
	private float alphaNull = 0.3137255f;
	/// <summary>
	/// Closed sprites sit at low indexes; OpenChest adds 2 to a Normal or Rare index to reach the
	/// matching open sprite.
	/// </summary>
	public static string[] chestSpriteName = new string[] { "ui_chest_common", "ui_chest_common", "ui_chest_rare", "ui_chest_common_open", "ui_chest_rare_open" };
	public GameObject[] chestBackground;
	private UISprite[] chestBackgroundSprite = new UISprite[maxNum];
	public static string[] chestBackgroundSpriteName = new string[] { "baoxiang_diwen1", "baoxiang_diwen2", "baoxiang_diwen3" };
	public GameObject chestGuide;
	public UISprite chestGuideSprite;
	public UILabel chestGuideLabel;
	public Transform coinTrans;
	public Transform marketTrans;
	public Transform customBallTrans;
	public Transform beginTrans;
	public GameObject coinLabel;
	/// <summary>
	/// The slot most recently tapped to unlock, or -1; persisted under CHEST_CURRENT.
	/// </summary>
	private static int current = -1;
	private int[] chestProbability = new int[] { 80, 20 };
	private static string CHEST_CURRENT = "ctCr";
	/// <summary>
	/// The static slot arrays are shared by every instance and survive scene reloads; the key
	/// prefixes that follow them are combined with the slot or map index.
	/// </summary>
	private static ChestState[] chestState = new ChestState[maxNum];
	private static string CHEST_STATE = "chtSta_";
	private static ChestType[] chestType = new ChestType[maxNum];
	private static string CHEST_TYPE = "cTP_";
	/// <summary>
	/// The map each slot's chest came from, or -1 when empty; it drives ball indexes, extras and
	/// analytics names.
	/// </summary>
	private static int[] chestMap = new int[maxNum];
	private static string CHEST_MAP = "ctMp_";
	/// <summary>
	/// Indexed by map: the chest type waiting to be won on that map, or None.
	/// </summary>
	private static ChestType[] mapChestType = new ChestType[maxNum];
	private static string MAP_CHEST_TYPE = "mCTp_";
	/// <summary>
	/// Indexed by chest type: the unlock duration and the score a map chest needs before
	/// GenerateChest awards it.
	/// </summary>
	private static int[] chestTime = new int[] { 1800, 1800, 3600, 15, 15 };
	public static readonly int[] challengeScore = new int[] { 500000, 500000, 3000000, 0, 0 };
	private static int[] normalChestProbability = new int[] { 60, 40 };
	private static int[] rareChestProbability = new int[] { 20, 45, 35 };
	/// <summary>
	/// Indexed by chest type; GetCoin compares amounts against these entries to choose the particle
	/// count.
	/// </summary>
	private static int[] coinInChest = new int[] { 0, 100, 200 };
	private static int[] coinForReobtainBall = new int[] { 0, 100, 200 };
	
	/// <summary>
	/// Makes LoadData run once per process, because the arrays are static.
	/// </summary>
	private static bool isDataLoaded = false;
	
	public static int Current
	{
		get
		{
			return current;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		
		// Loads the data before the component caches are filled, so later calls can rely on both.
		LoadData();
		
		for (int i = 0; i < maxNum; i++)
		{
			mUIChest[i] = chest[i].GetComponent<UIChest>();
			chestSprite[i] = chest[i].GetComponent<UISprite>();
			chestBackgroundSprite[i] = chestBackground[i].GetComponent<UISprite>();
		}
	}
	
	private static void LoadData()
	{
		if (isDataLoaded)
			return;
		isDataLoaded = true;
		current = PlayerPrefs.GetInt(CHEST_CURRENT, -1);
		for (int i = 0; i < maxNum; i++)
		{
			chestState[i] = (ChestState) PlayerPrefs.GetInt(CHEST_STATE + i, 0);
			// Type and map are read only for occupied slots; empty slots keep their array
			// defaults.
			if (chestState[i] != ChestState.None)
			{
				chestType[i] = (ChestType) PlayerPrefs.GetInt(CHEST_TYPE + i, 0);
				chestMap[i] = PlayerPrefs.GetInt(CHEST_MAP + i, -1);
			}
			
			// Pending map chest types are loaded for indexes 0 to maxNum-1 only, so map indexes
			// are assumed to stay below maxNum.
			mapChestType[i] = (ChestType) PlayerPrefs.GetInt(MAP_CHEST_TYPE + i, 0);
			Debuger.Log("map chest type[" + i + "]= " + mapChestType[i]);
		}
	}
	
	public void Init()
	{
		// Falls back to running Awake by hand when Init is called before Unity has run it.
		if (!isDataLoaded)
			Awake();
		for (int i = 0; i < maxNum; i++)
		{
			UpdateChestData(i);
			UpdateChestSprite(i);
			UpdateChestLabel(i);
		}
	}
	
	private void UpdateChestData(int i)
	{
		// Pushes the slot index, state and the duration for its type into the slot's UIChest
		// before any timing starts.
		mUIChest[i].SetState(i, chestState[i], chestTime[(int)chestType[i]]);
		if (chestState[i] == ChestState.Unlocking)
		{
			// Resumes the countdown, which may move the slot straight to OpenNow if time ran out
			// while the game was closed.
			mUIChest[i].Timing();
		}
		else if (chestState[i] == ChestState.Opening)
		{
			// A slot saved mid-opening is cleared rather than replayed.
			ResetChest(i);
		}
		else if (chestState[i] == ChestState.OpenNow && (chestType[i] == ChestType.None || chestMap[i] < 0))
		{
			// An OpenNow slot without a type or a source map cannot be opened, so it is cleared.
			ResetChest(i);
		}
	}
	
	private void UpdateChestSprite(int i)
	{
		if (chestState[i] != ChestState.None)
		{
			int index = (int)chestType[i];
			// Types above Rare are shifted down by two to reach a closed sprite.
			if (index > (int)ChestType.Rare)
				index -= 2;
			chestSprite[i].spriteName = chestSpriteName[index];
			chestSprite[i].alpha = 1;
		}
		else
		{
			// Empty slots show the Rare sprite faded to alphaNull as a placeholder.
			chestSprite[i].spriteName = chestSpriteName[(int)ChestType.Rare];
			chestSprite[i].alpha = alphaNull;
		}
	}
	
	public void UpdateChestLabel()
	{
		for (int i = 0; i < maxNum; i++)
		{
			UpdateChestLabel(i);
		}
	}
	
	/// <summary>
	/// Background 0 covers empty, waiting and locked slots, 1 covers unlocking and 2 covers
	/// open-ready or opening slots.
	/// </summary>
	public void UpdateChestLabel(int i)
	{
		switch (chestState[i])
		{
		case ChestState.None:
			UpdateChestBackground(i, 0);
			mUIChest[i].stateLabel.text = string.Empty;
			mUIChest[i].timeLeftLabel.text = string.Empty;
			break;
		case ChestState.TapToUnlock:
			UpdateChestBackground(i, 0);
			mUIChest[i].stateLabel.text = "Tap To Unlock";
			Debuger.Log("chest state label: " + mUIChest[i].stateLabel.text);
			mUIChest[i].timeLeftLabel.text = LimitedTime.GetHumanFormatTime(chestTime[(int)chestType[i]]);
			break;
		case ChestState.Locked:
			UpdateChestBackground(i, 0);
			mUIChest[i].stateLabel.text = "Locked";
			Debuger.Log("chest state label: " + mUIChest[i].stateLabel.text);
			mUIChest[i].timeLeftLabel.text = LimitedTime.GetHumanFormatTime(chestTime[(int)chestType[i]]);
			break;
		case ChestState.Unlocking:
			UpdateChestBackground(i, 1);
			// Re-sends the duration so UIChest can count down; its Update writes the time label
			// from then on.
			mUIChest[i].SetState(i, chestState[i], chestTime[(int)chestType[i]]);
			mUIChest[i].stateLabel.text = "Unlocking";
			break;
		case ChestState.OpenNow:
			UpdateChestBackground(i, 2);
			mUIChest[i].stateLabel.text = "Open Now";
			Debuger.Log("chest state label: " + mUIChest[i].stateLabel.text);
			mUIChest[i].timeLeftLabel.text = string.Empty;
			break;
		case ChestState.Opening:
			UpdateChestBackground(i, 2);
			mUIChest[i].stateLabel.text = string.Empty;
			mUIChest[i].timeLeftLabel.text = string.Empty;
			break;
		}
	}
	
	private void UpdateChestBackground(int i, int type)
	{
		chestBackgroundSprite[i].spriteName = chestBackgroundSpriteName[type];
	}

	// update chest state
	public void UpdateChestState(int index)
	{
		// Only TapToUnlock, Unlocking and OpenNow trigger changes; every change is pushed to the
		// slot's UIChest and saved. Starting an unlock locks the other waiting slots, so only one
		// slot counts down.
		if (chestState[index] == ChestState.TapToUnlock)
		{
			for (int i = 0; i < maxNum; i++)
			{
				if (i == index)
				{
					chestState[i] = ChestState.Unlocking;
					mUIChest[i].UpdateState(chestState[i]);
					PlayerPrefs.SetInt(CHEST_STATE + i, (int)chestState[i]);
				}
				else if (chestState[i] == ChestState.TapToUnlock)
				{
					chestState[i] = ChestState.Locked;
					mUIChest[i].UpdateState(chestState[i]);
					PlayerPrefs.SetInt(CHEST_STATE + i, (int)chestState[i]);
				}
			}
		}
		else if (chestState[index] == ChestState.Unlocking)
		{
			// When an unlock finishes, every Locked slot becomes tappable again.
			for (int i = 0; i < maxNum; i++)
			{
				if (i == index)
				{
					chestState[i] = ChestState.OpenNow;
					mUIChest[i].UpdateState(chestState[i]);
					PlayerPrefs.SetInt(CHEST_STATE + i, (int)chestState[i]);
				}
				else if (chestState[i] == ChestState.Locked)
				{
					chestState[i] = ChestState.TapToUnlock;
					mUIChest[i].UpdateState(chestState[i]);
					PlayerPrefs.SetInt(CHEST_STATE + i, (int)chestState[i]);
				}
			}
		}
		else if (chestState[index] == ChestState.OpenNow)
		{
			chestState[index] = ChestState.Opening;
			mUIChest[index].UpdateState(chestState[index]);
			PlayerPrefs.SetInt(CHEST_STATE + index, (int)chestState[index]);
		}
		
		// Flushes even when no state changed.
		PlayerPrefs.Flush();
	}

	/// <summary>
	/// Returns the slot that received the new chest, or -1 when every slot is full, the map has no
	/// pending chest, or the score is below its challenge.
	/// </summary>
	public static int GenerateChest(int mapIndex)
	{
		if (!isDataLoaded)
			LoadData();
		
		if (IsFull())
			return -1;
		
		// The score is compared with the threshold for this map's pending type.
		if (mapChestType[mapIndex] != ChestType.None &&
		    GameController.Score >= challengeScore[(int)mapChestType[mapIndex]])
		{
			for (int i = 0; i < maxNum; i++)
			{
				if (chestState[i] == ChestState.None)
				{
					GenerateChestNow(i, mapIndex);
					return i;
				}
			}
		}
		
		return -1;
	}
	
	private static void GenerateChestNow(int index, int mapIndex)
	{
		int num = 0;
		// Looks for a slot that is already unlocking; num reaches maxNum when there is none.
		for (; num < maxNum; num++)
		{
			if (chestState[num] == ChestState.Unlocking)
				break;
		}
		
		// if no chest is unlocking, set the new generated one to be tap to unlock.
		if (num >= maxNum)
		{
			chestState[index] = ChestState.TapToUnlock;
		}
		else
		{
			chestState[index] = ChestState.Locked;
		}
		
		PlayerPrefs.SetInt(CHEST_STATE + index, (int)chestState[index]);
		// The chest takes the map's pending type, and the slot remembers which map awarded it.
		chestType[index] = mapChestType[mapIndex];
		PlayerPrefs.SetInt(CHEST_TYPE + index, (int)chestType[index]);
		chestMap[index] = mapIndex;
		PlayerPrefs.SetInt(CHEST_MAP + index, chestMap[index]);
		
		if (mapChestType[mapIndex] == ChestType.First)
		{
			SceneData.SetFirstChest();
		}
		else if (mapChestType[mapIndex] == ChestType.Second)
		{
			SceneData.SetSecondChest();
		}
		
		// The map's pending chest is consumed, so UpdateChestGuide or UpdateMapChestType must pick
		// a new one before another chest can be won there.
		mapChestType[mapIndex] = ChestType.None;
		PlayerPrefs.SetInt(MAP_CHEST_TYPE + mapIndex, (int)mapChestType[mapIndex]);
		
		PlayerPrefs.Flush();

		// flurry
		Platform.FlurrySend("chest", "chestReceive", UIMap.mapName[mapIndex]);
	}
	
	/// <summary>
	/// Full means no slot is None; an empty slot returns false at once.
	/// </summary>
	private static bool IsFull()
	{
		bool isFull = true;
		for (int i = 0; i < maxNum; i++)
		{
			if (chestState[i] == ChestState.None)
				return false;
		}
		
		return isFull;
	}

	/// <summary>
	/// Packs map and ball into one id; for example, map 2 and ball 8 give 28. Ball indexes must
	/// stay below 10.
	/// </summary>
	private int GetCustomBallIndex(int mapIndex, int ballIndex)
	{
		return mapIndex * 10 + ballIndex;
	}
	
	/// <summary>
	/// Called after UpdateChestState has set the slot to Opening. It shows the open sprite, grants
	/// one reward by type, saves, and clears the slot after 2 seconds.
	/// </summary>
	public void OpenChest(int i)
	{
		int randomNum = 0;
		int chestTypeIndex = (int)chestType[i];
		// Only Normal and Rare indexes are shifted to their open sprites.
		if (chestTypeIndex <= (int)ChestType.Rare)
			chestTypeIndex += 2;
		chestSprite[i].spriteName = chestSpriteName[chestTypeIndex];
		
		if (chestType[i] == ChestType.Normal)
		{
			// A result of 0 gives a ball material, and any other result gives coins.
			randomNum = Algorithm.GetRandom(normalChestProbability);
			if (randomNum == 0)
			{
				GetCustomBallMat(i);
			}
			else
			{
				string msg = "Congratulations, you receive " + coinInChest[(int)chestType[i]] + " coins";
				GetCoin(i, coinInChest[(int)chestType[i]], msg);
			}
			
			QuestNotify((int)QuestType.NormalChest);
		}
		else if (chestType[i] == ChestType.Rare)
		{
			// Rare chests have three outcomes: a ball for 0, coins for 1, and an extra item
			// otherwise.
			randomNum = Algorithm.GetRandom(rareChestProbability);
			if (randomNum == 0)
			{
				GetCustomBallMat(i);
			}
			else if (randomNum == 1)
			{
				string msg = "Congratulations, you receive " + coinInChest[(int)chestType[i]] + " coins";
				GetCoin(i, coinInChest[(int)chestType[i]], msg);
			}
			else
			{
				GetExtras(i);
			}
			
			QuestNotify((int)QuestType.RareChest);
		}
		else if (chestType[i] == ChestType.First)
		{
			// The first chest on a map always unlocks that map's ball 0.
			int index = GetCustomBallIndex(chestMap[i], 0);
			UICustomBall.SetMatLock(index);
			string msg = "Congratulations, you receive a new ball";
			Notify(msg);
			// add tweener
			Singleton<UIChestReward>.Instance.GenerateBall(beginTrans.position, 
			                                               customBallTrans.position, 
			                                               UICustomBall.GetMatlName(index));
			
			QuestNotify((int)QuestType.NormalChest);
		}
		else if (chestType[i] == ChestType.Second)
		{
			// The second chest pays the Rare coin amount.
			string msg = "Congratulations, you receive " + coinInChest[(int)ChestType.Rare] + " coins";
			GetCoin(i, coinInChest[(int)ChestType.Rare], msg);

			QuestNotify((int)QuestType.RareChest);
		}
		
		// Saves right away, although GetCoin credits coins after its own delay and saves again
		// then.
		SceneData.SaveCommonData();
		Platform.FlurrySend("chest", "chestOpen", UIMap.mapName[chestMap[i]]);

		// The 2 second delay lets the opened sprite and reward animation show before the slot is
		// cleared.
		StartCoroutine(DelayAction.Do(2f, () =>
		{
			ResetChest(i);
		}));
	}
	
	/// <summary>
	/// Empties the slot in memory and in PlayerPrefs, then refreshes its sprite and every label.
	/// </summary>
	private void ResetChest(int i)
	{
		chestType[i] = ChestType.None;
		chestState[i] = ChestState.None;
		chestMap[i] = - 1;
		
		PlayerPrefs.SetInt(CHEST_STATE + i, (int)chestState[i]);
		PlayerPrefs.SetInt(CHEST_TYPE + i, (int)chestType[i]);
		PlayerPrefs.SetInt(CHEST_MAP + i, chestMap[i]);
		
		UpdateChestSprite(i);
		UpdateChestLabel();
		
		PlayerPrefs.Flush();
	}

	#region Notify
	public void Notify(string msg)
	{
		Singleton<UINotifyController>.Instance.Notify(msg);
	}
	#endregion
	
	private void GetCustomBallMat(int i)
	{
		int num = 0;
		if (chestType[i] == ChestType.Normal)
		{
			// Random.Range with integer bounds excludes the maximum, so Normal chests pick balls 0
			// to 7 and Rare chests pick 8 or 9.
			num = UnityEngine.Random.Range(0, 8);
		}
		else if (chestType[i] == ChestType.Rare)
		{
			num = UnityEngine.Random.Range(0, 2) + 8;
		}
		int index = GetCustomBallIndex(chestMap[i], num);

		// The ball is granted only when GetMatLock returns true for it; otherwise the player gets
		// coins instead.
		if (UICustomBall.GetMatLock(index))
		{
			UICustomBall.SetMatLock(index);
			string msg = "Congratulations, you receive a new ball";
			Notify(msg);
			// add tweener
			Singleton<UIChestReward>.Instance.GenerateBall(beginTrans.position, 
			                                               customBallTrans.position, 
			                                               UICustomBall.GetMatlName(index));
		}
		else
		{
			// These amounts match coinInChest, so this payout also gets the larger particle count
			// in GetCoin.
			int coinNum = coinForReobtainBall[(int)chestType[i]];
			string msg = "Congratulations, the ball is already unlocked, you receive " + coinNum + " coins";
			// add tweener
			GetCoin(i, coinForReobtainBall[(int)chestType[i]], msg);
		}
	}
	
	/// <summary>
	/// Plays the coin particles first and adds the coins 1.5 seconds later, so the counter rises as
	/// they land.
	/// </summary>
	private void GetCoin(int i, int coinNum, string msg)
	{
		// add tweener
		int coinTweenNum = 5;
		// The particle count depends on the amount: 10 for the Normal amount, 15 for the Rare
		// amount, and 5 for anything else.
		if (coinNum == coinInChest[(int)ChestType.Normal])
		{
			coinTweenNum = 10;
		}
		else if (coinNum == coinInChest[(int)ChestType.Rare])
		{
			coinTweenNum = 15;
		}

		Notify(msg);
		Singleton<UIChestReward>.Instance.GenerateCoin(beginTrans.position, 
		                                               coinTrans.position, 
		                                               coinTweenNum);

		StartCoroutine(DelayAction.Do(1.5f, () =>
		{
			// The old total is read inside the delayed call, so coins gained during the delay are
			// kept.
			int newNum = GameController.CoinNum + coinNum;
			PlayNumberAnim(GameController.CoinNum, newNum);
			GameController.CoinNum = newNum;
			SceneData.SaveCommonData();
			Singleton<UIMap>.Instance.CheckBuyMapGuide();
		}));
	}

	public void PlayNumberAnim(int oldNum, int newNum)
	{
		PlayNumberAnim(oldNum, newNum, coinLabel);
	}

	private void PlayNumberAnim(int oldNum, int newNum, GameObject target)
	{
		// Adds a UINumberAnim to the target the first time it is needed.
		UINumberAnim anim = target.GetComponent<UINumberAnim>();
		if (anim == null)
			anim = target.gameObject.AddComponent<UINumberAnim>();
		anim.Play(oldNum, newNum);
	}
	
	private void GetExtras(int i)
	{
		string msg = "Congratulations, you receive ";
		// The extra item depends on the source map, for maps 0 to 3; other maps leave the message
		// unfinished and grant nothing.
		switch (chestMap[i])
		{
		case 0:
			GameController.SaverNum += 1;
			msg += "a BallSaver";
			break;
		case 1:
			GameController.ExtraNum += 1;
			msg += "an ExtraBall";
			break;
		case 2:
			GameController.MultiNum += 1;
			msg += "a MultiBall";
			break;
		case 3:
			GameController.DoubleScoreNum += 1;
			msg += "a DoubleScore";
			break;
		default:
			break;
		}
		
		Notify(msg);
		// add tweener
		
		Singleton<UIChestReward>.Instance.GenerateExtra(beginTrans.position, 
		                                                marketTrans.position,
		                                                UISale.spriteName[chestMap[i]]);

		Platform.UpdateExtraNum();
	}
	
	/// <summary>
	/// When GetMapLock returns false, it shows the guide and makes sure the current map has a
	/// pending chest with a challenge to display; otherwise it hides the guide.
	/// </summary>
	public void UpdateChestGuide()
	{
		if (!SceneData.GetMapLock())
		{
			if (!NGUITools.GetActive(chestGuide))
				NGUITools.SetActive(chestGuide, true);

			// A pending type is only chosen while a slot is free, because a full set of slots
			// cannot receive a chest.
			if (!IsFull())
			{
				int mapIndex = UIMap.Current;
				if (mapIndex == 0)
				{
					// Map 0 offers the scripted first chest and then the second chest before
					// falling back to random chests.
					if (SceneData.IsFirstChest)
					{
						if (mapChestType[mapIndex] == ChestType.None)
						{
							mapChestType[mapIndex] = ChestType.First;
							
							PlayerPrefs.SetInt(MAP_CHEST_TYPE + mapIndex, (int)mapChestType[mapIndex]);
							Debuger.Log("generate mapChestType[" + mapIndex + "] = " + mapChestType[mapIndex]);
						}
						chestGuideSprite.spriteName = chestSpriteName[(int)ChestType.Normal];
						chestGuideLabel.text = "Challenge: Finish the game!";
					}
					else if (SceneData.IsSecondChest)
					{
						if (mapChestType[mapIndex] == ChestType.None)
						{
							mapChestType[mapIndex] = ChestType.Second;
							
							PlayerPrefs.SetInt(MAP_CHEST_TYPE + mapIndex, (int)mapChestType[mapIndex]);
							Debuger.Log("mapChestType[" + mapIndex + "] = " + mapChestType[mapIndex]);
						}
						chestGuideSprite.spriteName = chestSpriteName[(int)ChestType.Normal];
						chestGuideLabel.text = "Challenge: Finish the second game!";
					}
					else
					{
						UpdateMapChestType(mapIndex);
					}
				}
				else
				{
					UpdateMapChestType(mapIndex);
				}
				
				// Persists any pending type chosen in the branches above.
				PlayerPrefs.Flush();
			}
			else
			{
				chestGuideLabel.text = "Chest slots are full!";
			}
		}
		else if (NGUITools.GetActive(chestGuide))
		{
			NGUITools.SetActive(chestGuide, false);
		}
	}

	private void UpdateMapChestType(int mapIndex)
	{
		if (mapChestType[mapIndex] == ChestType.None)
		{
			// Adds 1 to the drawn index from the two weights, so types 1 and 2 are chosen; this
			// assumes those are the Normal and Rare values.
			int index = Algorithm.GetRandom(chestProbability) + 1;
			mapChestType[mapIndex] = (ChestType) index;
			
			PlayerPrefs.SetInt(MAP_CHEST_TYPE + mapIndex, (int)mapChestType[mapIndex]);
			Debuger.Log("generate new mapChestType[" + mapIndex + "] = " + mapChestType[mapIndex]);
		}
		
		Debuger.Log("resume mapChestType[" + mapIndex + "] = " + mapChestType[mapIndex]);
		// Uses the raw type value as the sprite index, so this is right only for the random Normal
		// or Rare types.
		chestGuideSprite.spriteName = chestSpriteName[(int)mapChestType[mapIndex]];
		chestGuideLabel.text = "Challenge: " + GameController.GetFormatText(challengeScore[(int)mapChestType[mapIndex]]);
	}
	
	public static string GetChallenge(int index)
	{
		string challenge = string.Empty;
		// A pending chest's text takes priority over the full message; the result is empty when
		// the map has no pending chest and a slot is free.
		if (mapChestType[index] == ChestType.Normal || mapChestType[index] == ChestType.Rare)
		{
			challenge = "Challenge: " + GameController.GetFormatText(challengeScore[(int)mapChestType[index]]);
		}
		else if (mapChestType[index] == ChestType.First)
		{
			challenge = "Challenge: Finish the game!";
		}
		else if (mapChestType[index] == ChestType.Second)
		{
			challenge = "Challenge: Finish the second game!";
		}
		else if (IsFull())
		{
			challenge = "Chest slots are full!";
		}
		return challenge;
	}

	public void QuestNotify(int i)
	{
		// The 1.8 second delay shows the objective message after the reward notice.
		if (UIQuest.Quest(i))
		{
			StartCoroutine(DelayAction.Do(1.8f, () =>
			{
				NotifyQuest();
			}));
		}
	}
	
	public static ChestType GetChestType(int i)
	{
		return chestType[i];
	}

	public static void SetCurrent(int i)
	{
		// Writes to PlayerPrefs only when the value changes.
		if (current != i)
		{
			current = i;
			PlayerPrefs.SetInt(CHEST_CURRENT, current);
			PlayerPrefs.Flush();
		}
	}
	
	public static ChestState GetChestState(int i)
	{
		return chestState[i];
	}

	private static void NotifyQuest()
	{
		Singleton<UINotifyController>.Instance.Notify("Objective Completed!");
	}
}
