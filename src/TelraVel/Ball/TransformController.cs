/*
 * Freezes and unfreezes the ball and its clones by making their rigidbodies kinematic, saving
 * their velocities so play can go on where it stopped. PauseAll collects the main ball and each
 * active clone from BallController into two parallel static lists. ContinueAll walks those lists
 * to restore physics, and Reset throws the saved state away. The single-body helpers Move and
 * Resume teleport a lost ball while it is hidden, then bring it back with a chosen velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransformController : MonoBehaviour {
	private const int maxNum = 3;		// 最多分身数
	
	/// <summary>
	/// Parallel to mVelocity: index i of both lists belongs to the same body, in the order PauseAll
	/// added them (main ball first, then clones by index).
	/// </summary>
	private static List<Rigidbody> mRigidbody = new List<Rigidbody>(maxNum);
	private static List<Vector3> mVelocity = new List<Vector3>(maxNum);	// 用于暂停时保存速度
	private static GameObject clone;
	private static Rigidbody temp;
	/// <summary>
	/// Set by PauseAll. ContinueAll acts only while it is true and then clears it, so a second
	/// ContinueAll without a new pause does nothing.
	/// </summary>
	private static bool isPause;		// 暂停状态
		
	public static void PauseAll() {
		isPause = true;
		if (mRigidbody.Count != 0) {
			mRigidbody.Clear();
			mVelocity.Clear();
		}
		
		clone = Singleton<BallController>.Instance.Ball;
		if (clone != null && clone.active) {
			Debuger.Log("pause all " + clone.tag);
            temp = clone.rigidbody;
			mRigidbody.Add(temp);	// 保存rigidbody
			mVelocity.Add(temp.velocity);	// 保存速度
			// Interpolation stays off while frozen. ContinueAll, Continue and Resume put back
			// BallController's InterpolationType.
			temp.interpolation = RigidbodyInterpolation.None;
		    if (!temp.isKinematic) {
				temp.isKinematic = true;		// 禁用物理
		    }
		}
		
		for (int i = 0; i < maxNum; i++) {
			clone = Singleton<BallController>.Instance.GetClone(i);
			if (clone != null && clone.active) {
				Debuger.Log("pause clone " + i + ": " + clone.tag);
				temp = clone.rigidbody;
				mRigidbody.Add(temp);	// 保存rigidbody
				mVelocity.Add(temp.velocity);	// 保存速度
				temp.interpolation = RigidbodyInterpolation.None;
				if (!temp.isKinematic) {
					temp.isKinematic = true;		// 禁用物理
				}
		    }
		}
		Debuger.Log("all paused : " + mVelocity.Count);
	}
	
	public static void Reset() {
		isPause = false;
		if (mRigidbody.Count != 0) {
			mRigidbody.Clear();
			mVelocity.Clear();
		}
	}
	
	public static void ContinueAll() {
		ContinueAll(true);
	}
	
	public static void ContinueAll(bool isRecoverVelocity) {
		// Needs both an earlier pause and a live UIExtra instance. Otherwise the saved state is
		// left alone for a later call.
		if (isPause && Singleton<UIExtra>.Instance) {
			isPause = false;
			Debuger.Log("all continued: " + mVelocity.Count);
			for (int i = 0; i < mVelocity.Count; i++)
			{
				// Any StuckDetection on the body is forcibly reset before physics is switched back
				// on.
				StuckDetection stuck = mRigidbody[i].GetComponent<StuckDetection>();
				if (stuck != null)
				{
					stuck.ResetForcely();
				}
				mRigidbody[i].isKinematic = false;
				// With isRecoverVelocity false the bodies restart from rest instead of their saved
				// velocity.
				if (isRecoverVelocity) {
					mRigidbody[i].velocity = mVelocity[i];
				} else {
					mRigidbody[i].velocity = Vector3.zero;
				}
				mRigidbody[i].interpolation = Singleton<BallController>.Instance.InterpolationType;
			}

			if (mRigidbody.Count == 0) {
				mRigidbody.Clear();
				mVelocity.Clear();
			}
		}
	}

	public static void Pause(Rigidbody rb) {
		rb.interpolation = RigidbodyInterpolation.None;
	    // Writes slot 0 of the saved list, so that slot must already exist from PauseAll.
	    // Continue(rb) reads the same slot.
	    mVelocity[0] = rb.velocity;	// 保存速度
		if (!rb.isKinematic) {
			rb.isKinematic = true;		// 禁用物理
		}
	}

	public static void Continue(Rigidbody rb) {
		rb.isKinematic = false;
		rb.velocity = mVelocity[0];
		rb.interpolation = Singleton<BallController>.Instance.InterpolationType;
	}
	
	public static void Continue(Rigidbody rb, Vector3 targetVelocity) {
		rb.isKinematic = false;
		rb.velocity = targetVelocity;
		rb.interpolation = Singleton<BallController>.Instance.InterpolationType;
	}

	/// <summary>
	/// Teleports a body. It is made kinematic and hidden first so the jump is not simulated. Then
	/// any DontGoThroughThings on it takes the new position as its previous position.
	/// </summary>
	public static void Move(Rigidbody rb, Vector3 pos) {
		Debuger.Log("ball moved");
		rb.isKinematic = true;
		rb.interpolation = RigidbodyInterpolation.None;
		SetActive(rb, false);
		rb.transform.position = pos;
		DontGoThroughThings dgtt = rb.GetComponent<DontGoThroughThings>();
		if (dgtt) {
			dgtt.ResetPreviousPosition(pos);
		}
	}
	
	private static void SetActive(Rigidbody rb, bool state) {
		Debuger.Log("enable active: " + rb.name);
        // Toggles the rigidbody's parent and all of its children, so effects under the same parent
        // hide and show with the ball.
        rb.transform.parent.gameObject.SetActiveRecursively(state);	// 部分设成不可见(effect)
	}
	
	private static bool GetActive(Rigidbody rb) {
		if (rb.gameObject.active) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counterpart to Move: shows the body again and restores physics, starting from rest.
	/// </summary>
	public static void Resume(Rigidbody rb) {
		Debuger.Log("ball resumed");
		SetActive(rb, true);
		rb.isKinematic = false;
		rb.velocity = Vector3.zero;
		rb.interpolation = Singleton<BallController>.Instance.InterpolationType;
	}
	
	public static void Resume(Rigidbody rb, Vector3 targetVelocity) {
		Debuger.Log("ball resumed");
		SetActive(rb, true);
		rb.isKinematic = false;
		rb.velocity = targetVelocity;
		rb.interpolation = Singleton<BallController>.Instance.InterpolationType;
	}
}
