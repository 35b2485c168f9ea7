// The host: what the Unity player did on the phone. It loads the scenes, runs the frames and passes
// the player's input in, one command a line from stdin (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The command-line host. Main runs Start once, then one Run per stdin line, and quits the engine
/// at the end.
/// </summary>
public static class Program {
	/// <summary>
	/// The simulated time of one frame. Wait uses it to turn seconds into frames: "wait 0.5" runs
	/// Round(0.5 / (1/60)) = 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	public static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit" && !Application.isQuitting) Run(line);
		Engine.Quit();
	}

	/// <summary>Registers the scene builder and loads the first scene.</summary>
	public static void Start() {
		Engine.Reset();
		Time.fixedDeltaTime = 0.02f;
		// The loader must be set, and the resources registered, before the first scene loads,
		// since loading calls Scenes.Load and the scene's scripts use Resources.Load.
		Engine.sceneLoader = Scenes.Load;
		Scenes.RegisterResources();
		Engine.LoadFirst("Main");
		Engine.Frame(FrameTime);
	}

	/// <summary>Runs one command; every one but wait and show is followed by one frame.</summary>
	public static void Run(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0]) {
		case "wait":
			for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i > 0 && !Application.isQuitting; i--) Engine.Frame(FrameTime);
			return;
		case "show":
			Show();
			return;
		case "click":
			// A name that matches no object is taken as on-screen GUI text, with all the words
			// after "click" joined. For example, "click Play Again" clicks "Play Again".
			if (Find(words[1]) != null) UICamera.Click(Find(words[1]));
			else GUILayout.HostClick(string.Join(" ", words.Skip(1)));
			break;
		case "press":
			// Find may return null here, and the null is passed on as it is.
			UICamera.Press(Find(words[1]), true);
			break;
		case "release":
			UICamera.Press(Find(words[1]), false);
			break;
		case "type":
			UICamera.Type(Find(words[1]), string.Join(" ", words.Skip(2)));
			break;
		case "key":
			Input.HostKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			break;
		case "touch":
			// Words come in triples of touch id, x and y, and leftover words are ignored. "touch 0
			// 10 20 1 30 40" presses two touches.
			for (int i = 1; i + 2 < words.Length; i += 3) Input.HostTouch(int.Parse(words[i]), Number(words[i + 1]), Number(words[i + 2]));
			break;
		case "lift":
			Input.HostLift(int.Parse(words[1]));
			break;
		case "tilt":
			Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
			break;
		case "hit":
			Hit(words);
			break;
		default:
			// An unknown command returns without running a frame.
			return;
		}
		Engine.Frame(FrameTime);
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>The active object with this name, or at the end of this a/b/c path.</summary>
	public static GameObject Find(string path) {
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			// The first match in FindObjectsOfType's order wins. The "/" keeps suffix matches to
			// whole names: "play" matches "UI Root/UIMain/play" but not ".../replay".
			if (Path(go) == path || Path(go).EndsWith("/" + path)) return go;
		}
		return null;
	}

	static string Path(GameObject go) {
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	static void Hit(string[] words) {
		GameObject ball = GameObject.FindWithTag("Ball") ?? GameObject.FindWithTag("Clone");
		GameObject other = Find(words[1]);
		if (ball == null || other == null) return;
		// A velocity is set only when all three numbers are given and the ball has a Rigidbody.
		if (words.Length >= 5 && ball.GetComponent<Rigidbody>() != null) ball.GetComponent<Rigidbody>().velocity = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
		Physics.HostContact(ball, other);
	}

	static void Show() {
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine("label " + Path(go) + ": " + label.text);
		}
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
			if (go.tag != "Ball" && go.tag != "Clone") continue;
			Renderer r = go.GetComponent<Renderer>();
			Vector3 p = go.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ball {0}: {1} at {2:0.##} {3:0.##} {4:0.##}", Path(go), r != null && r.sharedMaterial != null ? r.sharedMaterial.name : "none", p.x, p.y, p.z));
		}
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>()) {
			if (a.isPlaying) Console.WriteLine("audio " + Path(a.gameObject) + ": " + a.clip.name);
		}
	}
}
