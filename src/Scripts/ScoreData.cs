/*
 * Leaderboard entry ordered by descending score; null compares after any entry.
 */
using System;

public class ScoreData : IComparable<ScoreData>{
	public int No{
		get;
		set;
	}
	public string Name{
		get;
		set;
	}
	public long Score{
		get;
		set;
	}
	public string Date{
		get;
		set;
	}
	public int CompareTo(ScoreData scoreData){
		if(scoreData == null) {
			return -1;
		}
		// Negated so higher scores sort first: 500 against 300 gives -1.
		return -this.Score.CompareTo(scoreData.Score);
	}
}
