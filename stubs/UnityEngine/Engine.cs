// Stand-in for the Unity player loop: what the console host drives. It keeps the scene's objects,
// runs the messages in Unity's order each frame (fixed steps, Start, Update, coroutines, LateUpdate,
// OnGUI), destroys at the end of the frame and loads the next scene through the host's loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> live = new List<Component>();
		static readonly List<GameObject> pendingNew = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static int suspended;
		static float fixedAccum;
		static string pendingLevel;
		internal static bool inFixed;

		/// <summary>The host's scene builder: called with the scene's name while the scene is loading.</summary>
		public static Action<string> sceneLoader;

		internal static void Register(GameObject go) {
			objects.Add(go);
			if (suspended > 0) pendingNew.Add(go);
		}

		internal static IEnumerable<GameObject> SceneObjects() {
			return objects.ToArray().Where(go => !go.destroyed && !go.isAsset);
		}

		/// <summary>Every object of the scene, active or not (for the host's scene builder).</summary>
		public static GameObject[] AllObjects() {
			return SceneObjects().ToArray();
		}

		/// <summary>Marks a built hierarchy as an asset (a prefab or a resource): outside the scene, never awakened.</summary>
		public static void MakeAsset(GameObject go) {
			go.isAsset = true;
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		internal static void ComponentAdded(Component c) {
			if (c.gameObject.isAsset) return;
			live.Add(c);
			if (suspended > 0 || !c.gameObject.activeInHierarchy) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			Awake(mb);
			if (mb.enabledValue && !mb.destroyed) Send(mb, "OnEnable", null, false);
		}

		static void Awake(MonoBehaviour mb) {
			if (mb.awakeCalled) return;
			mb.awakeCalled = true;
			mb.gameObject.awakeDone = true;
			Send(mb, "Awake", null, false);
		}

		static List<GameObject> Subtree(GameObject go) {
			List<GameObject> list = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(go.transform);
			while (stack.Count > 0) {
				Transform t = stack.Pop();
				list.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
			return list;
		}

		internal static void ChangeActivation(GameObject go, Action change) {
			List<GameObject> tree = Subtree(go);
			bool[] before = tree.Select(o => o.activeInHierarchy).ToArray();
			change();
			if (suspended > 0) return;
			for (int i = 0; i < tree.Count; i++) {
				GameObject o = tree[i];
				bool now = o.activeInHierarchy;
				if (now == before[i] || o.destroyed) continue;
				foreach (Component c in o.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (now) {
						Awake(mb);
						if (mb.enabledValue && o.activeInHierarchy) Send(mb, "OnEnable", null, false);
					} else {
						if (mb.enabledValue && mb.awakeCalled) Send(mb, "OnDisable", null, false);
						mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || suspended > 0 || !mb.gameObject.activeInHierarchy || !mb.awakeCalled) return;
			Send(mb, mb.enabledValue ? "OnEnable" : "OnDisable", null, false);
		}

		static void Resume() {
			if (--suspended > 0) return;
			List<GameObject> built = pendingNew.ToList();
			pendingNew.Clear();
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			foreach (GameObject go in built) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.awakeCalled || mb.destroyed) continue;
					Awake(mb);
					woken.Add(mb);
				}
			}
			foreach (MonoBehaviour mb in woken) {
				if (!mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null, false);
			}
		}

		/// <summary>Loads the first scene (the host calls it once at the start).</summary>
		public static void LoadFirst(string name) {
			pendingLevel = name;
			LoadPending();
		}

		/// <summary>Forgets every object and resets time and input: a new start of the program (tests use it).</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			}
			objects.Clear();
			live.Clear();
			pendingNew.Clear();
			destroyQueue.Clear();
			suspended = 0;
			fixedAccum = 0f;
			pendingLevel = null;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Application.Reset();
			Resources.Reset();
		}

		internal static void RequestLoad(string name) {
			pendingLevel = name;
		}

		static void LoadPending() {
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			objects.RemoveAll(o => o.destroyed);
			Application.loadedLevelName = name;
			suspended++;
			try {
				if (sceneLoader != null) sceneLoader(name);
			} finally {
				Resume();
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return live.ToArray().OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.awakeCalled && mb.enabledValue && mb.gameObject.activeInHierarchy).ToArray();
		}

		static void RunStarts() {
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.startCalled || !mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
				mb.startCalled = true;
				Send(mb, "Start", null, false);
			}
		}

		static void Broadcast(string message) {
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.startCalled && mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, null, false);
			}
		}

		/// <summary>Runs one frame of dt seconds: fixed steps, Start, Update, coroutines, LateUpdate, OnGUI, then destroys and a requested scene load.</summary>
		public static void Frame(float dt) {
			fixedAccum += dt;
			// Catches up with as many fixed steps as the accumulated time holds, with no cap per
			// frame, whereas Unity limits the catch-up through Time.maximumDeltaTime.
			while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f) {
				fixedAccum -= Time.fixedDeltaTime;
				inFixed = true;
				try {
					RunStarts();
					Broadcast("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				} finally {
					inFixed = false;
				}
			}
			Time.frameDelta = dt;
			// Time.time advances only here, after the fixed steps, so FixedUpdate reads the
			// previous frame's time, whereas Unity returns Time.fixedTime inside FixedUpdate.
			Time.time += dt;
			RunStarts();
			Broadcast("Update");
			foreach (MonoBehaviour mb in live.ToArray().OfType<MonoBehaviour>()) {
				foreach (Coroutine co in mb.coroutines.ToArray()) {
					if (!mb.destroyed && mb.gameObject.activeInHierarchy) co.Step();
				}
				mb.coroutines.RemoveAll(co => co.done);
			}
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			Input.EndFrame();
			Physics.EndFrame();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
				if (d.Value <= Time.time) {
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (pendingLevel != null) LoadPending();
		}

		/// <summary>Sends OnApplicationQuit to every script (Application.Quit, or the host's end).</summary>
		public static void Quit() {
			foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnApplicationQuit", null, false);
		}

		internal static void QueueDestroy(Object obj, float at) {
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				List<GameObject> tree = Subtree(go);
				foreach (GameObject o in tree) {
					bool active = o.activeInHierarchy;
					foreach (Component c in o.components.ToArray()) DestroyComponent(c, active);
					o.destroyed = true;
				}
				if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
				objects.RemoveAll(o => o.destroyed);
			} else if (obj is Component) {
				Component c = (Component)obj;
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c, bool active) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awakeCalled) {
				if (active && mb.enabledValue) Send(mb, "OnDisable", null, false);
				Send(mb, "OnDestroy", null, false);
				mb.StopAllCoroutines();
			}
			c.destroyed = true;
			live.Remove(c);
		}

		static MethodInfo[] FindMethods(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
				}
				if (list.Count > 0) break;
			}
			found = list.ToArray();
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the message on the script (found by reflection, any access level); an exception is printed and the frame goes on.</summary>
		internal static bool Send(Component c, string name, object arg, bool withArg) {
			MethodInfo[] found = FindMethods(c.GetType(), name);
			if (found.Length == 0) return false;
			MethodInfo m = found[0];
			foreach (MethodInfo candidate in found) {
				ParameterInfo[] ps = candidate.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)) && (arg != null || withArg)) m = candidate;
			}
			ParameterInfo[] parameters = m.GetParameters();
			object[] args = null;
			if (parameters.Length == 1) {
				if (arg != null && !parameters[0].ParameterType.IsInstanceOfType(arg)) return false;
				args = new object[] { arg ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
			}
			try {
				object result = m.Invoke(c, args);
				// Any message whose method returns an IEnumerator is started as a coroutine,
				// Update and LateUpdate included, whereas Unity runs only some messages, such as
				// Start, as coroutines.
				if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Type FindType(string name) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		internal static GameObject Clone(GameObject original, Component match, out Component matched) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			suspended++;
			GameObject root;
			try {
				root = CloneTree(original, null, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
					if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
				root.name = original.name + "(Clone)";
				root.transform.localPosition = original.transform.position;
				root.transform.localRotation = original.transform.rotation;
			} finally {
				Resume();
			}
			matched = match != null ? (Component)map[match] : null;
			return root;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.activeSelfValue = original.activeSelfValue;
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null) {
				go.transform.parentValue = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in original.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				if (c is Behaviour) ((Behaviour)copy).enabledValue = ((Behaviour)c).enabledValue;
				ComponentAdded(copy);
			}
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Transform) {
				Transform a = (Transform)from, b = (Transform)to;
				b.localPosition = a.localPosition;
				b.localRotation = a.localRotation;
				b.localScale = a.localScale;
				return;
			}
			for (Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType) {
				string assembly = t.Assembly.GetName().Name;
				// Fields declared in assemblies named UnityEngine or NGUI are copied whether they
				// are serialized or not, whereas Unity's Instantiate copies serialized fields
				// only.
				bool plugin = assembly == "UnityEngine" || assembly == "NGUI";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly) continue;
					bool serialized = f.IsPublic ? !f.IsNotSerialized : f.GetCustomAttribute<SerializeField>() != null;
					if (!plugin && !serialized) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array) {
				Array src = (Array)value;
				Array copy = (Array)src.Clone();
				for (int i = 0; i < src.Length; i++) copy.SetValue(Remap(src.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static object CopyAsset(Object original) {
			return original.MemberwiseCopy();
		}
	}
}
