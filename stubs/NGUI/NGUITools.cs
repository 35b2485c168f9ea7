// Stand-in for the NGUI plug-in's NGUITools: activation (with NGUI's compatibility rule), AddChild, FindInParents.
using UnityEngine;

public static class NGUITools {
	public static bool GetActive(GameObject go) {
		return go && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb) {
		return mb && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state) {
		SetActive(go, state, true);
	}

	// As NGUI: activating also activates the children when all of them are inactive (recursively, by the
	// same rule), which is how Unity 3.5-style hierarchies were switched on.
	public static void SetActive(GameObject go, bool state, bool compatibilityMode) {
		if (!go) return;
		if (state) Activate(go.transform, compatibilityMode);
		else go.SetActive(false);
	}

	static void Activate(Transform t, bool compatibilityMode) {
		t.gameObject.SetActive(true);
		if (!compatibilityMode) return;
		for (int i = 0; i < t.childCount; ++i) {
			if (t.GetChild(i).gameObject.activeSelf) return;
		}
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i), true);
	}

	// A copy of prefab under parent, at its origin with unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component {
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent) {
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
