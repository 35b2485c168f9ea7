// Stand-in for Unity's rendering, animation and audio components: nothing is drawn or heard.
// Animation and AudioSource play for their clip's length in game time (a clip with no length ends at
// once); Renderer/Material/Mesh hold their values; Camera maps screen and world with a plain pinhole.
using System.Collections.Generic;

namespace UnityEngine {

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState {
		public AnimationClip clip;
		public float speed = 1f;
		public WrapMode wrapMode;
		public bool enabled;
		internal float started = float.NegativeInfinity, startAt;

		public float time {
			get { return enabled ? startAt + (Time.time - started) * speed : startAt; }
			set {
				startAt = value;
				started = Time.time;
			}
		}

		internal bool Playing(WrapMode owner) {
			if (!enabled) return false;
			WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return clip.length > 0f;
			float t = time;
			return speed >= 0f ? t < clip.length : t > 0f;
		}
	}

	public class Animation : Behaviour, IEnumerable<AnimationState> {
		public AnimationClip clip;
		public WrapMode wrapMode;
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] {
			get {
				if (clip != null && GetState(clip.name) == null) State(clip);
				return GetState(name);
			}
		}

		AnimationState GetState(string name) {
			foreach (AnimationState s in states) {
				if (s.clip.name == name) return s;
			}
			return null;
		}

		AnimationState State(AnimationClip c) {
			AnimationState s = GetState(c.name);
			if (s == null) {
				s = new AnimationState { clip = c, wrapMode = c.wrapMode };
				states.Add(s);
			}
			return s;
		}

		public bool isPlaying {
			get { return states.Exists(s => s.Playing(wrapMode)); }
		}

		public bool Play() {
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation) {
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState other in states) other.enabled = false;
			s.enabled = true;
			s.started = Time.time;
			s.startAt = s.speed < 0f && s.startAt <= 0f ? s.clip.length : (s.Playing(wrapMode) ? s.time : (s.speed < 0f ? s.clip.length : 0f));
			return true;
		}

		public void Stop() {
			foreach (AnimationState s in states) Stop(s);
		}

		public void Stop(string name) {
			AnimationState s = this[name];
			if (s != null) Stop(s);
		}

		static void Stop(AnimationState s) {
			s.enabled = false;
			s.startAt = 0f;
		}

		public IEnumerator<AnimationState> GetEnumerator() {
			if (clip != null) State(clip);
			return states.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		float started = float.NegativeInfinity, pausedAt = -1f;

		public bool isPlaying {
			get {
				if (pausedAt >= 0f || clip == null || float.IsNegativeInfinity(started)) return false;
				return loop ? clip.length > 0f : Time.time - started < clip.length;
			}
		}

		public void Play() {
			started = Time.time - (pausedAt >= 0f ? pausedAt : 0f);
			pausedAt = -1f;
		}

		public void Stop() {
			started = float.NegativeInfinity;
			pausedAt = -1f;
		}

		public void Pause() {
			if (isPlaying) pausedAt = Time.time - started;
		}
	}

	public class Shader : Object {}

	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Shader shader;

		public Material(Shader shader) {
			this.shader = shader;
		}

		/// <summary>
		/// The copy takes only name, color, texture offset and shader; Unity's copy constructor
		/// copies every property of the source material.
		/// </summary>
		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			shader = source.shader;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		Material instance;

		/// <summary>Like Unity, the first read makes this renderer's own copy of the shared material.</summary>
		public Material material {
			get {
				if (instance == null && sharedMaterial != null) {
					instance = new Material(sharedMaterial);
					sharedMaterial = instance;
				}
				return instance;
			}
			set {
				instance = value;
				sharedMaterial = value;
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class Mesh : Object {
		/// <summary>
		/// vertices and uv are plain fields here, so a read hands back the stored array itself; in
		/// Unity they are properties whose read returns a copy.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		public int vertexCount {
			get { return vertices.Length; }
		}

	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;

		public Mesh mesh {
			// Reading mesh returns sharedMesh itself, creating an empty one when none is set;
			// Unity instead duplicates an assigned shared mesh on the first read and keeps that
			// copy for this filter.
			get {
				if (sharedMesh == null) sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float HalfHeight(float depth) {
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
		}

		float Aspect {
			get { return (Screen.width * rect.width) / (Screen.height * rect.height); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f) return new Vector3(0f, 0f, local.z);
			float vx = (local.x / (h * Aspect) + 1f) * 0.5f, vy = (local.y / h + 1f) * 0.5f;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float vx = (position.x / Screen.width - rect.x) / rect.width, vy = (position.y / Screen.height - rect.y) / rect.height;
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((vx * 2f - 1f) * h * Aspect, (vy * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

	}
}
