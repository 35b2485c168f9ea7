/*
 * Grants an extra life the first time the score passes each threshold in stage, up to three lives.
 * index is the next threshold to check. Prize advances it by one per award, and Restore recomputes
 * it from the score.
 */
using UnityEngine;

public class ExtraLife : Singleton<ExtraLife> {
	private const int maxLife = 3;
	private const int num = 6;
	private const string extraLife = "EXTRA LIFE";
	private bool[] flag = new bool[num];
	
	private static readonly long[] stage = new long[] {
		1 * 1000000,
		5 * 1000000,
		10 * 1000000,
		50 * 1000000,
		100 * 1000000,
		500 * 1000000
	};
	
	public void Reset() {
		index = 0;
		for (int i = 0; i < num; i++) {
			flag[i] = false;
		}
	}
	
	/// <summary>
	/// Number of thresholds already passed, so stage[index] is the next one to reach.
	/// </summary>
	private int index;	// active index(counting from 1)
	
	public void Restore() {
		long score = GameController.Score;
		index = SpecialBinarySearch(stage, num, score);
		
		Debuger.Log("extra life index: " + index + ", score: " + GameController.Score);
	}
	
	/// <summary>
	/// Returns how many entries are at or below key. A match at mid gives mid + 1; otherwise left
	/// ends on the first larger entry. For example, 7000000 ends with left 2, and 5000000 also
	/// returns 2.
	/// </summary>
	private int SpecialBinarySearch(long[] arr, int len, long key) {
		int left = 0;
		int right = len - 1;
		int mid;
		while(left <= right) {
			mid = (left + right) / 2;
			if (key == arr[mid]) {
				return mid + 1;
			} else if (key > arr[mid]) {
				left = mid + 1;
			} else {
				right = mid - 1;
			}
		}
		return left;
	}
	
	public void Prize() {
		// Handles at most one threshold per call, so a score that jumps past several thresholds
		// needs several calls.
		if (index < num && flag[index] == false && GameController.Score >= stage[index]) {
			Debuger.Log("extraLife, index: " + index);
			flag[index] = true;				// 设成true 1000000x换成1表示已获得extra life			
			index ++;	// 该检测点true后一定要index++, 这样下个score只需比较下个数字
			
			// At the life cap the threshold is still used up, but no life is given.
			if (GameController.Life < maxLife) {		// if max life not reached
				GameController.Life++;
				Singleton<UIDisplayBoard>.Instance.UpdateLife();
				Singleton<UIDisplayBoard>.Instance.SetAlphaText(extraLife);
			}
			

		}
	}
}
