/*
 * Keeps up to 15 scores for each of 4 maps in PlayerPrefs, under keys of the form
 * rank_{map}_{slot}_field with a rank_{map}_count entry per map. LoadData reads everything once
 * per process, and every public entry point calls it first. AddNewItem adds a score for the
 * current map, sorts that map's entries and writes all of them back. UpdateRank fills the label
 * rows whenever the panel is enabled. A per-map record is kept alongside, so GetRecord does not
 * need to scan the list.
 */
using UnityEngine;
using System;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

// Rank application
public class UIRank : Singleton<UIRank>
{	
	private const int mapNum = 4;
	private const int maxNum = 15;

	private static int[] count = new int[mapNum];

	/// <summary>
	/// Scratch key rebuilt for each map by SetCount and GetCount.
	/// </summary>
	private static string COUNT;

	private static ScoreData[][] scoreRank = new ScoreData[mapNum][];

	public UILabel[] noLabel = new UILabel[maxNum];

	public UILabel[] nameLabel = new UILabel[maxNum];

	public UILabel[] scoreLabel = new UILabel[maxNum];

	public UILabel[] dateLabel = new UILabel[maxNum];
	
	private static string player = "player";
	
	private static string PLAYER = "player";

	/// <summary>
	/// Scratch key rebuilt for each entry while loading or saving.
	/// </summary>
	private static string RANK;
	
	private static bool isInit = false;
	
	// record
	private static long[] record = new long[mapNum];

	public override void Awake()
	{
		base.Awake();
		LoadData();
	}
	
	private static void LoadData()
	{
		if (isInit) return;
		isInit = true;

		// player
		GetPlayer();
		// scoreschallengeMmode
		for (int i = 0; i < mapNum; i++)
		{
			GetCount(i);
			if (count[i] > 0)
			{
				// The array always gets 15 slots so later additions can fill it; only the first
				// count entries are read.
				scoreRank[i] = new ScoreData[maxNum];
				for (int j = 0; j < count[i]; j++)
				{
					RANK = "rank_" + i + "_" + j;
					scoreRank[i][j] = GetScoreData(RANK);
				}
				// The entry stored at position 0 is taken as the map's record.
				record[i] = scoreRank[i][0].Score;
			}
		}
	}

	public static void AddNewItem(string userName)
	{
		LoadData();

		// username
		if (string.IsNullOrEmpty(userName))
		{
			GetPlayer();
		}
		else 
		{
			player = userName;
			SetPlayer();
		}
		
		// variables
		long score = GameController.Score;
		string date;
		int map;
		int i;

		// date
		date = DateTime.Now.ToString("dd-MM-yy");
		
		// map
		map = UIMap.Current;
		// A negative map index falls back to the ball controller's current map when it exists.
		if (map < 0 && Singleton<BallController>.Instance) map = Singleton<BallController>.Instance.Current;
		if (score > record[map]) record[map] = score;

		// new score
		if (scoreRank[map] == null)
		{
			scoreRank[map] = new ScoreData[maxNum];
		}
		count[map]++;
		

		// Below the limit the score is appended; once full, the count stays at 15 and the score
		// replaces entry 14 only if it is higher. For example, a new 5000 replaces a last entry of
		// 4000, while 3000 is dropped.
		if (count[map] <= maxNum)
		{
			scoreRank[map][count[map] - 1] = new ScoreData {Name = player, Score = score, Date = date};
		}
		else
		{
			count[map] = maxNum;
			if (score > scoreRank[map][maxNum - 1].Score)
			{
				scoreRank[map][maxNum - 1] = new ScoreData {Name = player, Score = score, Date = date};
			}
		}

		// save
		SetCount(map);
		// Sorting only the first count entries keeps any empty slots at the end out of the
		// comparison.
		Array.Sort(scoreRank[map], 0, count[map]);
		for (i = 0; i < count[map]; i++)
		{
			RANK = "rank_" + map + "_" + i; 
			SetScoreData(RANK, scoreRank[map][i]);
		}
		PlayerPrefs.Flush();
	}
	
	public static long GetRecord()
	{
		LoadData();
		int map = UIMap.Current;
		// Same map fallback as AddNewItem, but without checking that the ball controller exists.
		if (UIMap.Current < 0) map = Singleton<BallController>.Instance.Current;
		return record[map];
	}

	private static void SetPlayer()
	{
		PlayerPrefs.SetString(PLAYER, player);
	}

	private static void GetPlayer()
	{
		player = PlayerPrefs.GetString(PLAYER, "Player");
	}

	public static string GetUserName()
	{
		GetPlayer();
		return player;
	}

	private static void SetCount(int i)
	{
		COUNT = "rank_" + i + "_count";
		PlayerPrefs.SetInt(COUNT, count[i]);
	}
	
	private static void GetCount(int i)
	{
		COUNT = "rank_" + i + "_count";
		// Called for every map in LoadData; its result decides whether that map's entries are
		// read.
		count[i] = PlayerPrefs.GetInt(COUNT);
	}
	
	private void OnEnable()
	{
		UpdateRank();
	}
	
	// tag:
	// index 	=> Map index
	// count 	~> decided by map index
	//
	// show 	=> The ui label we need to update
	// val 		~> count
	// 			if it is 0, clear the label
	// 			if it is not 0, update the label
	private void UpdateRank()
	{
		LoadData();
		// UIMap.Current is used directly here, so it must be 0 to 3 when the panel is enabled.
		int map = UIMap.Current;
		Debuger.Log("map: " + map + ", count: " + count[map]);
		if (count[map] > 0)
		{
			for (int i = 0; i < count[map]; i++)
			{
				// Rank numbers are assigned at display time from the sorted position, starting at
				// 1.
				scoreRank[map][i].No = i + 1;
				noLabel[i].text = scoreRank[map][i].No + "";
				nameLabel[i].text = scoreRank[map][i].Name;
				scoreLabel[i].text = GameController.GetFormatText(scoreRank[map][i].Score);
				dateLabel[i].text = scoreRank[map][i].Date;
			}
			ClearRank(count[map]);
		}
		else
		{
			ClearRank(0);
		}
	}
	
	/// <summary>
	/// Blanks rows ind..14; the label arrays must hold 15 entries each.
	/// </summary>
	private void ClearRank(int ind)
	{
		// clear
		for (int i = ind; i < maxNum; i++)
		{
			noLabel[i].text = string.Empty;
			nameLabel[i].text = string.Empty;
			scoreLabel[i].text = string.Empty;
			dateLabel[i].text = string.Empty;
		}
	}
	
	private static void SetScoreData(string name, ScoreData scoreData)
	{
		PlayerPrefs.SetInt(name + "_no", scoreData.No);
		PlayerPrefs.SetString(name + "_name", scoreData.Name);
		PlayerPrefs.SetLong(name + "_score", scoreData.Score);
		PlayerPrefs.SetString(name + "_data", scoreData.Date);
	}
	
	private static ScoreData GetScoreData(string name)
	{
		return new ScoreData
		{
			No = PlayerPrefs.GetInt(name + "_no"),
			Name = PlayerPrefs.GetString(name + "_name"),
			Score = PlayerPrefs.GetLong(name + "_score"),
			Date = PlayerPrefs.GetString(name + "_data"),
		};
	}
	
	/// <summary>
	/// Only flushes pending PlayerPrefs writes to storage.
	/// </summary>
	public static void CreateFile()
	{
		PlayerPrefs.Flush();
	}
}
