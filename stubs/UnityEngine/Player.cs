// Stand-in for the Unity player's services: Time, Input, Application, Debug, Screen, QualitySettings,
// SystemInfo, Handheld, Resources, LayerMask and the immediate-mode GUI (which draws nothing).
// Time and Input advance with the host's frames; the host sets the input through the Host* calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		internal static float frameDelta;
		public static float time;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime {
			get { return Engine.inFixed ? fixedDeltaTime : frameDelta; }
		}

		internal static void Reset() {
			frameDelta = time = 0f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Home = 278 }

	public static class Input {
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector3 acceleration;

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysDown.Contains(key);
		}

		public static bool GetButton(string buttonName) {
			// Always false, since no buttons are defined, unlike Unity, which reads the buttons
			// set in the input manager.
			return false;
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && touches.Count > 0 && touches[0].phase != TouchPhase.Ended;
		}

		public static Vector3 mousePosition {
			get { return touches.Count > 0 ? (Vector3)touches[0].position : Vector3.zero; }
		}

		/// <summary>The host: finger id goes down at, or moves to, a screen pixel.</summary>
		public static void HostTouch(int id, float x, float y) {
			int i = touches.FindIndex(t => t.fingerId == id);
			Vector2 pos = new Vector2(x, y);
			if (i < 0) {
				touches.Add(new Touch { fingerId = id, position = pos, phase = TouchPhase.Began });
				return;
			}
			Touch t = touches[i];
			t.deltaPosition = pos - t.position;
			t.position = pos;
			t.phase = t.phase == TouchPhase.Began && t.deltaPosition == Vector2.zero ? TouchPhase.Began : TouchPhase.Moved;
			touches[i] = t;
		}

		/// <summary>The host: finger id lifts; the touch reports Ended for this frame.</summary>
		public static void HostLift(int id) {
			int i = touches.FindIndex(t => t.fingerId == id);
			if (i < 0) return;
			Touch t = touches[i];
			t.deltaPosition = Vector2.zero;
			t.phase = TouchPhase.Ended;
			touches[i] = t;
		}

		/// <summary>The host: the key is pressed this frame.</summary>
		public static void HostKey(KeyCode key) {
			keysDown.Add(key);
		}

		internal static void EndFrame() {
			keysDown.Clear();
			GUILayout.clicked = null;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++) {
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touches[i] = t;
			}
		}

		internal static void Reset() {
			touches.Clear();
			keysDown.Clear();
			acceleration = Vector3.zero;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application {
		public static string loadedLevelName = "";
		public static bool isQuitting;

		public static RuntimePlatform platform {
			// Always Android, whatever machine runs the host.
			get { return RuntimePlatform.Android; }
		}

		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pinball");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) {
			Engine.RequestLoad(name);
		}

		public static void Quit() {
			if (isQuitting) return;
			isQuitting = true;
			Engine.Quit();
		}

		internal static void Reset() {
			loadedLevelName = "";
			isQuitting = false;
		}
	}

	public static class Debug {
		public static bool isDebugBuild {
			// Always false, whatever the build.
			get { return false; }
		}

		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void Log(object message, Object context) {
			Log(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message, Object context) {
			LogWarning(message);
		}

		public static void LogError(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message, Object context) {
			LogError(message);
		}

		public static void LogException(Exception exception) {
			Console.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}

	}

	public static class Screen {
		public static int width = 480;
		public static int height = 800;
	}

	public static class QualitySettings {
		static int level = 2;

		public static string[] names {
			get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}

		public static void SetQualityLevel(int index) {
			level = index;
		}

	}

	// The phone: the same model the activity's getModel answers.
	public static class SystemInfo {
		public static int systemMemorySize {
			get { return 4096; }
		}

		public static string deviceModel {
			get { return "Generic Android Phone"; }
		}

	}

	public static class Handheld {
		/// <summary>
		/// Does nothing.
		/// </summary>
		public static void Vibrate() {}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

		/// <summary>The host registers what Resources.Load finds under the path (a prefab is made an asset).</summary>
		public static void Register(string path, Object asset) {
			if (asset is GameObject) Engine.MakeAsset((GameObject)asset);
			registry[path] = asset;
		}

		public static Object Load(string path) {
			Object found;
			return registry.TryGetValue(path, out found) ? found : null;
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Object found = Load(path);
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static void UnloadAsset(Object assetToUnload) {}

		public static AsyncOperation UnloadUnusedAssets() {
			return new AsyncOperation();
		}

		internal static void Reset() {
			registry.Clear();
		}
	}

	public class AsyncOperation : YieldInstruction {
	}

	public struct LayerMask {
		int mask;

		public int value {
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask mask) {
			return mask.mask;
		}

		public static implicit operator LayerMask(int intVal) {
			LayerMask m = new LayerMask();
			m.mask = intVal;
			return m;
		}

		public static int NameToLayer(string layerName) {
			// Only the Default layer is known and every other name gives -1, whereas Unity also
			// resolves the project's named layers.
			return layerName == "Default" ? 0 : -1;
		}
	}

	public static class GUI {
		public static void Label(Rect position, string text) {}
	}

	public static class GUILayout {
		internal static string clicked;

		/// <summary>True in the frame the host clicked the button with this text.</summary>
		public static bool Button(string text, params object[] options) {
			return text == clicked;
		}

		/// <summary>The host: the player taps the immediate-mode button with this text this frame.</summary>
		public static void HostClick(string text) {
			clicked = text;
		}
	}
}
