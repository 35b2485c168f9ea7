/*
 * Runs a three-step countdown on the label under timingTrans, playing its scale and alpha tweens
 * once per number. TimingStart blocks escape and pause and sets isStarted, and Update then calls
 * Move. Move clears the flag and plays the tweens; their finish callback resets them, counts down,
 * shows the new number and sets the flag again for the next round. At zero, TimingEnd clears the
 * flag, calls onFinished and re-enables escape.
 */
using UnityEngine;

public class UITiming : MonoBehaviour {
	// tiem transform
	public Transform timingTrans;

	// component
	private UILabel timingLabel;
	private TweenScale scaleTween;
	private UITweener alphaTween;

	// variable
	private Vector3 originScale;
	private int round = 3;
	private bool isStarted = false;
	private bool isEnded = false;
	public bool IsStarted { 
		get { 
			return isStarted;
		}
	}

	// delegate action
	public VoidDelegate onFinished;
	public delegate void VoidDelegate();

	// awake
	private void Awake () {
		timingLabel = timingTrans.GetComponent<UILabel> ();
		alphaTween = timingTrans.GetComponent<TweenAlpha>();
		scaleTween = timingTrans.GetComponent<TweenScale> ();

		originScale = timingTrans.transform.localScale;
	}

	// 開始倒數
	public void TimingStart() {
		if (!isStarted) {
			// 強制停止back action
			GameController.EnableEscape(false);
			// 關閉暫停
			GameController.EnablePause(false);
			
			isStarted = true;
			isEnded = false;
			round = 3;
			
			timingLabel.text = "" + round;
			Debuger.Log("extras timing label: " + timingLabel.text);
		}
	}
	// 結束
	public void TimingEnd() {
		isStarted = false;
		isEnded = true;
		if (onFinished != null) {
			onFinished();
		}

		GameController.EnableEscape(true);
	}
	// 檢查是否在倒數狀態
	public bool GetTimingState() {
		return isStarted && !isEnded;
	}
	// 檢查是否已加到獎勵
	public bool GetEndedState() {
		return isEnded;
	}

	private void Reset() {
		isStarted = false;
		isEnded = false;
	}

	private void Update () {
		if (isStarted) {
			Move ();
		}
	}

	private void Move() {//////////////2秒會變小成消失後變大
		isStarted = false;
		scaleTween.PlayForward ();
		alphaTween.PlayForward ();
		
		scaleTween.SetOnFinished (() => {
			timingTrans.localScale = originScale;
			scaleTween.ResetToBeginning();
			alphaTween.ResetToBeginning();
			
			isStarted = true;
			round --;
			timingLabel.text = "" + round;
			
			Debuger.Log("extras timing label: " + timingLabel.text);
			
			// After the third round the label reads 0. TimingEnd then clears the isStarted just
			// set above, so Update starts no fourth round.
			if (round <= 0) {
				TimingEnd();
			}
		});
		
	}
}
