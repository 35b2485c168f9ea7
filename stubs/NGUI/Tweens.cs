// Stand-in for the NGUI plug-in's tweens (EventDelegate, UITweener, TweenPosition, TweenScale, TweenAlpha):
// they run for their duration in game time and then call their onFinished, in NGUI's order.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) {
		callback = call;
	}

	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate del in list.ToArray()) del.callback();
	}

	public static void Set(List<EventDelegate> list, Callback callback) {
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	// Adds the delegate unless its callback is in the list already.
	public static void Add(List<EventDelegate> list, EventDelegate del) {
		if (!list.Exists(d => d.callback == del.callback)) list.Add(del);
	}
}

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor, direction = 1f;
	bool finishing;

	void Start() {
		Update();
	}

	void Update() {
		// Uses scaled Time.deltaTime here. NGUI tweens ignore the time scale by default, so in
		// NGUI they keep running while the game is paused.
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
		if (duration > 0f && factor >= 0f && factor <= 1f) {
			OnUpdate(factor);
			return;
		}
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor);
		enabled = false;
		if (finishing) return;
		// As NGUI: delegates set while the list runs go into a fresh list; the ones that ran are added back after them.
		finishing = true;
		List<EventDelegate> ran = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(ran);
		foreach (EventDelegate del in ran) EventDelegate.Add(onFinished, del);
		finishing = false;
	}

	public void SetOnFinished(EventDelegate.Callback del) {
		EventDelegate.Set(onFinished, del);
	}

	public void PlayForward() {
		Play(1f);
	}

	public void PlayReverse() {
		Play(-1f);
	}

	// As NGUI: sets the direction, enables the tween and advances it by one frame at once.
	void Play(float to) {
		direction = to;
		enabled = true;
		Update();
	}

	public void ResetToBeginning() {
		factor = direction < 0f ? 1f : 0f;
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	// The widget or panel on this object, else the first in its children.
	protected override void OnUpdate(float factor) {
		UIRect rect = GetComponent<UIRect>();
		if (rect == null) rect = GetComponentInChildren<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}
