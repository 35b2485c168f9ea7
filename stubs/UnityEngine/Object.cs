// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): null-equal destroyed objects, activation down the hierarchy, messages found by
// reflection, Destroy at the end of the frame, Instantiate cloning a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName = "";

		public string name {
			get { return this is Component && ((Component)this).gameObject != null ? ((Component)this).gameObject.name : objectName; }
			set { if (this is Component && ((Component)this).gameObject != null) ((Component)this).gameObject.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Object ? this == (Object)o : (o == null && IsNull(this));
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name + " (" + GetType().Name + ")";
		}

		internal object MemberwiseCopy() {
			return MemberwiseClone();
		}

		public int GetInstanceID() {
			return base.GetHashCode();
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// A child object or its component marks its whole root hierarchy as kept, whereas
			// Unity only accepts root objects here.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) {
			Component matched;
			if (original is GameObject) return Engine.Clone((GameObject)original, null, out matched);
			if (original is Component) {
				Engine.Clone(((Component)original).gameObject, (Component)original, out matched);
				return matched;
			}
			return (Object)Engine.CopyAsset(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return o;
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) { found.Add(go); continue; }
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
				}
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return (T[])FindObjectsOfType(typeof(T));
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		internal bool awakeDone;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) {
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] types) : this(name) {
			foreach (Type type in types) AddComponent(type);
		}

		public Transform transform {
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					if (!t.gameObject.activeSelfValue) return false;
				}
				return !isAsset;
			}
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			Engine.ChangeActivation(this, delegate { activeSelfValue = value; });
		}

		public void SetActiveRecursively(bool state) {
			Engine.ChangeActivation(this, delegate { SetSelfRecursively(transform, state); });
		}

		static void SetSelfRecursively(Transform t, bool state) {
			t.gameObject.activeSelfValue = state;
			foreach (Transform child in t.children) SetSelfRecursively(child, state);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component AddComponent(string className) {
			return AddComponent(Engine.FindType(className));
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public Component GetComponent(string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type && !c.destroyed) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T && !c.destroyed) list.Add((T)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return (T)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type type) {
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in transform.children) {
				c = child.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			List<T> list = new List<T>();
			CollectInChildren(transform, includeInactive, list);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type) {
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			List<Component> list = new List<Component>();
			CollectInChildren(transform, includeInactive, list);
			return list.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list) {
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) {
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			}
			foreach (Transform child in t.children) CollectInChildren(child, includeInactive, list);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Send(c, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject go in Engine.SceneObjects()) {
					if (go.transform.parent != null || go.name != parts[0]) continue;
					Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			}
			return list.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}

	public class Component : Object {
		GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag) {
			// Compares the text only, so a tag that is not defined simply gives false, whereas
			// Unity logs an error for an undefined tag.
			return owner.tag == tag;
		}

		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public HingeJoint hingeJoint { get { return owner.hingeJoint; } }
	}

	public class Behaviour : Component {
		internal bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value) return;
				enabledValue = value;
				Engine.EnabledChanged(this);
			}
		}

	}

	public class MonoBehaviour : Behaviour {
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal bool awakeCalled, startCalled;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			// Runs the first step at once even on an inactive object, where Unity refuses with an
			// error; later steps wait, because Frame only steps coroutines of active objects.
			co.Step();
			return co;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction {
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float waitUntil = -1f;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Step() {
			if (done) return;
			if (waitFor != null && !waitFor.done) return;
			if (waitUntil >= 0f && Time.time < waitUntil) return;
			waitFor = null;
			waitUntil = -1f;
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					done = true;
					return;
				}
				if (done) return;
				if (!more) {
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) {
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)current).seconds;
				// Any other yielded value, an AsyncOperation included, waits only for the next
				// frame's coroutine pass, whereas Unity waits for an AsyncOperation until it
				// completes.
				if (current is Coroutine) waitFor = (Coroutine)current;
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		/// <summary>
		/// The required types are ignored, so AddComponent adds nothing extra, unlike Unity, which
		/// first adds any missing required component.
		/// </summary>
		public RequireComponent(Type requiredComponent) {}
		public RequireComponent(Type requiredComponent, Type requiredComponent2) {}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}
}
