// Stand-in for the NGUI plug-in's layout parts (UIGrid, UIScrollView, UICenterOnChild): children laid out in
// cells, a scroll view that is never dragged, centring snaps at once (no spring animation, no clipping).
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	protected virtual void Start() {
		Reposition();
	}

	protected virtual void Update() {
		if (repositionNow) {
			repositionNow = false;
			Reposition();
		}
	}

	// Puts the children in a row (Horizontal) or column (Vertical), maxPerLine to a line (0: one line).
	public void Reposition() {
		int x = 0, y = 0;
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i) {
			Transform t = myTrans.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) {
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour {
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;

	bool mOriginSet;
	Vector3 mOrigin;

	// The host has no drag command: the view is never dragged.
	public bool isDragging {
		// Always false here; in NGUI it is true while the view is being dragged.
		get { return false; }
	}

	public bool canMoveHorizontally {
		get { return movement != Movement.Vertical; }
	}

	public bool canMoveVertically {
		get { return movement != Movement.Horizontal; }
	}

	// Where the view's centre is, in the scroll view's own space (the view stays put as the content moves).
	public Vector3 viewCenter {
		get {
			EnsureOrigin();
			return mOrigin - transform.localPosition;
		}
	}

	void EnsureOrigin() {
		if (mOriginSet) return;
		mOriginSet = true;
		mOrigin = transform.localPosition;
	}

	// Moves the content so that the scroll-view-space point p is in the view's centre.
	public void MoveToCenter(Vector3 p) {
		Vector3 offset = p - viewCenter;
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		transform.localPosition = transform.localPosition - offset;
	}
}

public class UICenterOnChild : MonoBehaviour {
	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject {
		get { return mCenteredObject; }
	}

	void OnEnable() {
		Recenter();
	}

	UIScrollView FindScrollView() {
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return mScrollView;
	}

	// Centres on the active child nearest to the view's centre.
	public void Recenter() {
		UIScrollView sv = FindScrollView();
		if (sv == null) return;
		Vector3 center = sv.viewCenter;
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i) {
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (sv.transform.InverseTransformPoint(t.position) - center).sqrMagnitude;
			if (d < min) {
				min = d;
				closest = t;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	public void CenterOn(Transform target) {
		if (target == null) return;
		mCenteredObject = target.gameObject;
		UIScrollView sv = FindScrollView();
		if (sv != null) sv.MoveToCenter(sv.transform.InverseTransformPoint(target.position));
	}
}
