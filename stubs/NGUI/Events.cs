// Stand-in for the NGUI plug-in's event side (UIEventListener, UICamera): no raycasts; the host names the
// object the player touches and UICamera's static helpers send it NGUI's messages (OnPress, OnClick).
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() {
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed) {
		if (onPress != null) onPress(gameObject, isPressed);
	}

	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour {
	static readonly List<UICamera> list = new List<UICamera>();
	static Camera mCurrentCamera;

	// The camera of the last event; before any, the camera of the first UICamera.
	public static Camera currentCamera {
		get {
			if (mCurrentCamera != null) return mCurrentCamera;
			foreach (UICamera uc in list) {
				if (uc != null && uc.enabled && uc.gameObject.activeInHierarchy) return uc.GetComponent<Camera>();
			}
			return null;
		}
		set { mCurrentCamera = value; }
	}

	void OnEnable() {
		list.Add(this);
	}

	void OnDisable() {
		list.Remove(this);
	}

	// Whether NGUI would let go take events: active, collider (if any) enabled, UIButton (if any) enabled.
	public static bool IsInteractive(GameObject go) {
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return false;
		return true;
	}

	static void Notify(GameObject go, string funcName, object obj) {
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A tap on go, as NGUI delivers it: OnPress(true), OnPress(false), then OnClick (each to the
	// components of go, UIEventListener's onPress/onClick among them). False when go takes no events.
	public static bool Click(GameObject go) {
		if (!IsInteractive(go)) return false;
		Press(go, true);
		Press(go, false);
		Notify(go, "OnClick", null);
		return true;
	}

	// The finger goes down on go (pressed) or lifts from it: OnPress(pressed).
	public static bool Press(GameObject go, bool pressed) {
		if (pressed && !IsInteractive(go)) return false;
		Notify(go, "OnPress", pressed);
		return true;
	}

	// The player types text into the UIInput on go (or below it): it becomes the input's value.
	public static bool Type(GameObject go, string text) {
		if (!IsInteractive(go)) return false;
		UIInput input = go.GetComponent<UIInput>();
		if (input == null) input = go.GetComponentInChildren<UIInput>();
		if (input == null || !input.enabled) return false;
		input.value = text;
		return true;
	}
}
