/*
 * Handles a ball or clone that falls out through this trigger. A clone is destroyed and the ball
 * count drops. The main ball is marked lost and teleported to the start position with
 * TransformController.Move, and WaitForNextTurn later releases it. When no balls remain, a life is
 * spent. While lives are left, the next turn starts after a delay, or a rating prompt is shown
 * instead.
 */
using UnityEngine;

public class TurnController : Singleton<TurnController>
{
	private const string ballTag = "Ball";
	private const string cloneTag = "Clone";
	private const string lostMsg = "BALL LOST";	// 遗失msg
	
	/// <summary>
	/// Rigidbody of the main ball that was moved to initPosition. WaitForNextTurn resumes it, and
	/// Restore sets it again after a game is restored.
	/// </summary>
	private Rigidbody ball;		// 留下的分身
	private Vector3 initPosition;		// 球初始位置
	private float delayTime = 2;		// 等待下一回合时间

	void Start () {
		initPosition = Singleton<BallController>.Instance.InitPosition;
	}
	
	private void OnTriggerEnter(Collider other) {
		// 更新最高纪录
		if (GameController.Score > UIRank.GetRecord()) {
			Singleton<UIExtra>.Instance.QuestNotify(9);
		}
		
		if (other.CompareTag(cloneTag)) {
			Singleton<BallController>.Instance.Num--;		// 按掉分身后 Num -1
			
			GameObject clone;
			for (int i = 0; i < BallController.maxNum; i++) {
				clone = Singleton<BallController>.Instance.GetClone(i);
				if (clone != null && other.gameObject == clone) {
					// Destroys the clone's parent so its grouped children go too, then lets
					// BallController clear slot i. The break stops after the first match.
					Object.Destroy(other.transform.parent.gameObject);
					Singleton<BallController>.Instance.DestroyClone(i);
					break;
				}				
			}
			// 重置视角
			Singleton<CameraController>.Instance.Reset();
		} else if (other.CompareTag(ballTag)) {	// 本体脱出下边界
			// Pausing stays disabled until the delayed turn start turns it back on.
			GameController.EnablePause(false);
			Singleton<BallController>.Instance.Num--;
			Singleton<BallController>.Instance.IsBallLost = true;
			ball = other.rigidbody;
			TransformController.Move(ball, initPosition);
			
			// 重置视角
			Singleton<CameraController>.Instance.Reset();
		}

		// 本体和分身都已经脱出，重新开球 or game over
		if (Singleton<BallController>.Instance.Num <= 0) {
			GameController.Life--;
			Singleton<SoundManager>.Instance.Play(Sound.BALL_LOST);
			GameController.SetGameState(GameState.Lost);	// 变成lost Display亮
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(lostMsg);
			if (GameController.Life > 0) {
				// if first-time user is lost
				if (!SceneData.IsRating && GameController.Life == 1 && SceneData.GetRoundNo() == 1) {
					Singleton<UIExtra>.Instance.Rating();	// ask for a rating
					GameController.EnablePause(true);
				} else {
					WaitForNextTurn();
				}
			}
		}
	}
	
	public void WaitForNextTurn(float mDelayTime)
	{	
		Singleton<UIExtra>.Instance.SetExtrasUIButton(false);	// 禁用extras按钮
		// After the delay, the lost ball drops from initPosition with Vector3.down as its
		// velocity. Num goes back up by one and pausing is allowed again.
		StartCoroutine(DelayAction.Do(mDelayTime, delegate() {
			GameController.SetGameState(GameState.Playing);
			TransformController.Resume(ball, Vector3.down);		
			if (Singleton<UIExtra>.Instance.IsExtrasGuideFinished) {
				Singleton<UIExtra>.Instance.SetExtrasUIButton(true);		// 恢复extras按钮
			}
			Singleton<BallController>.Instance.IsBallLost = false;
			Singleton<BallController>.Instance.Num++;
			GameController.EnablePause(true);
		}));
	}
	
	public void WaitForNextTurn()
	{
		WaitForNextTurn(delayTime);
	}
	
	public void ExtraTurn()
	{
		// Adds a life and resets the display board and saver box. Then it waits 1.2 seconds
		// instead of the default 2.
		GameController.Life++;
		Singleton<UIDisplayBoard>.Instance.Init();
		Singleton<SaverBox>.Instance.Reset();
		WaitForNextTurn(1.2f);
	}
	
	/// <summary>
	/// 游戏重恢复时重设ball
	/// </summary>
	public void Restore()
	{
		ball = Singleton<BallController>.Instance.Ball.rigidbody;
	}
}
