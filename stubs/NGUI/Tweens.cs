// Stand-in for the NGUI plug-in's tweens (EventDelegate, UITweener, TweenPosition, TweenScale, TweenAlpha):
// they run as NGUI 3 runs them, by the frame's delta time, and call their onFinished when done.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();

	Callback mCallback;
	public bool oneShot;

	public EventDelegate() {}

	public EventDelegate(Callback call) {
		mCallback = call;
	}

	public bool isValid {
		get { return mCallback != null; }
	}

	public bool Execute() {
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public override bool Equals(object obj) {
		if (obj == null) return mCallback == null;
		if (obj is Callback) return mCallback != null && mCallback.Equals(obj);
		if (obj is EventDelegate) return mCallback != null && mCallback.Equals(((EventDelegate)obj).mCallback);
		return false;
	}

	public override int GetHashCode() {
		return mCallback != null ? mCallback.GetHashCode() : 0;
	}

	// Runs every delegate in the list; one-shot delegates are taken out after they ran.
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		for (int i = 0; i < list.Count; ) {
			EventDelegate del = list[i];
			if (del != null) {
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) {
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback) {
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del) {
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) {
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot) {
		if (list == null) return null;
		foreach (EventDelegate del in list) {
			if (del != null && del.Equals(callback)) return del;
		}
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) {
		Add(list, ev, ev.oneShot);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot) {
		Add(list, ev.mCallback, oneShot);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback) {
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i) {
			if (list[i] != null && list[i].Equals(callback)) {
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

public abstract class UITweener : MonoBehaviour {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	// The tween whose onFinished is running.
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public bool steeperCurves;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mDelayLeft;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	List<EventDelegate> mTemp;

	public float amountPerDelta {
		get {
			if (mDuration != duration) {
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor {
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	protected virtual void Start() {
		Update();
	}

	protected virtual void OnDisable() {
		mStarted = false;
	}

	protected void Update() {
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f) {
			mDelayLeft -= delta;
			return;
		}

		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) {
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f)) {
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current != this) {
				UITweener before = current;
				current = this;
				if (onFinished != null) {
					// As NGUI: delegates set while the list runs go into a fresh list, and the ones that
					// ran (but one-shots) are added back after them.
					mTemp = onFinished;
					onFinished = new List<EventDelegate>();
					EventDelegate.Execute(mTemp);
					foreach (EventDelegate ed in mTemp) {
						if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
					}
					mTemp = null;
				}
				current = before;
			}
		} else {
			Sample(mFactor, false);
		}
	}

	public void SetOnFinished(EventDelegate.Callback del) {
		EventDelegate.Set(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del) {
		EventDelegate.Set(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback del) {
		EventDelegate.Add(onFinished, del);
	}

	public void RemoveOnFinished(EventDelegate.Callback del) {
		EventDelegate.Remove(onFinished, del);
		EventDelegate.Remove(mTemp, del);
	}

	public void Sample(float factor, bool isFinished) {
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) {
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
			if (steeperCurves) val *= val;
		} else if (method == Method.EaseOut) {
			val = Mathf.Sin(0.5f * Mathf.PI * val);
			if (steeperCurves) {
				val = 1f - val;
				val = 1f - val * val;
			}
		} else if (method == Method.EaseInOut) {
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
			if (steeperCurves) {
				val = val * 2f - 1f;
				float sign = Mathf.Sign(val);
				val = 1f - Mathf.Abs(val);
				val = 1f - val * val;
				val = sign * val * 0.5f + 0.5f;
			}
		} else if (method == Method.BounceIn) {
			val = BounceLogic(val);
		} else if (method == Method.BounceOut) {
			val = 1f - BounceLogic(1f - val);
		}
		OnUpdate(val, isFinished);
	}

	static float BounceLogic(float val) {
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void Play() {
		Play(true);
	}

	public void PlayForward() {
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

	// As NGUI 3: sets the direction, enables the tween and advances it by one frame at once.
	public void Play(bool forward) {
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle() {
		if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
		else mAmountPerDelta = Mathf.Abs(amountPerDelta);
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// What the editor does when the tween is added: from and to take the current value.
	public virtual void SetStartToCurrentValue() {}
	public virtual void SetEndToCurrentValue() {}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	public Vector3 value {
		get { return worldSpace ? transform.position : transform.localPosition; }
		set {
			if (worldSpace) transform.position = value;
			else transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		value = from * (1f - factor) + to * factor;
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value {
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		value = from * (1f - factor) + to * factor;
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	UIRect mRect;

	// The widget or panel on this object, else the first in its children.
	UIRect cachedRect {
		get {
			if (mRect == null) {
				mRect = GetComponent<UIRect>();
				if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			}
			return mRect;
		}
	}

	public float value {
		get { return cachedRect != null ? cachedRect.alpha : 1f; }
		set { if (cachedRect != null) cachedRect.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) {
		value = Mathf.Lerp(from, to, factor);
	}

	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}
