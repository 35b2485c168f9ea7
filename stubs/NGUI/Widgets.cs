// Stand-in for the NGUI plug-in's widgets (UIRect, UIWidget, UILabel, UISprite, UIPanel, UIButton, UIInput,
// UIAnchor): plain holders of text, sprite names, colour, alpha, depth and size; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
	public Color color = Color.white;
	public int depth;
	int mWidth = 100;
	int mHeight = 100;

	public override float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public int width {
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; }
	}

	public int height {
		get { return mHeight; }
		set { mHeight = value < 2 ? 2 : value; }
	}
}

public class UILabel : UIWidget {
	public int fontSize = 16;
	string mText = "";

	// A null text becomes "", as in NGUI.
	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// The size the text would print at: about half the font size per character, one font size per line.
	public Vector2 printedSize {
		get {
			if (mText.Length == 0) return Vector2.zero;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) {
				if (line.Length > longest) longest = line.Length;
			}
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
		}
	}
}

public class UISprite : UIWidget {
	string mSpriteName = "";

	public string spriteName {
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}
}

public class UIPanel : UIRect {
	public int depth;
	float mAlpha = 1f;

	public override float alpha {
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}

public class UIButton : MonoBehaviour {
	// Enabled while the component is enabled and its collider (if any) is; setting it switches the collider,
	// or the component itself when there is no collider.
	public bool isEnabled {
		get {
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set {
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}
}

public class UIInput : MonoBehaviour {
	public UILabel label;
	string mValue = "";
	string mDefaultText = "";

	// What the player typed ("" until something is typed); the label shows it, or the default text.
	public string value {
		get { return mValue; }
		set {
			mValue = value ?? "";
			UpdateLabel();
		}
	}

	public string defaultText {
		get { return mDefaultText; }
		set {
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	void UpdateLabel() {
		if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
	}
}

public class UIAnchor : MonoBehaviour {
	public Vector2 relativeOffset = Vector2.zero;
}
