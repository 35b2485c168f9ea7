// The host's scene tools: objects named after the fields that point at them, and a generic filler
// that gives every unset inspector field of the game's scripts a blank placeholder, as the editor's
// saved scene would have held one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build {
	/// <summary>A new object under parent (or at the root).</summary>
	public static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>A new object under parent holding a T.</summary>
	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component {
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A child of parent named after owner's field, put in that field (the object, its transform, or a component of the field's type added to it).</summary>
	public static GameObject Put(Component owner, string field, GameObject parent, bool active = true) {
		FieldInfo f = owner.GetType().GetField(field);
		GameObject go = Obj(field, parent, active);
		f.SetValue(owner, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : (object)go.AddComponent(f.FieldType));
		return go;
	}

	/// <summary>Children of parent named after these fields of owner, each put in its field.</summary>
	public static void Set(Component owner, GameObject parent, params string[] fields) {
		foreach (string field in fields) Put(owner, field, parent);
	}

	/// <summary>A SoundManager under parent (or at the root) with one source a Sound, each with a clip named after it.</summary>
	public static void Sounds(GameObject parent) {
		SoundManager sounds = Add<SoundManager>("SoundManager", parent);
		sounds.sound = new AudioSource[Enum.GetValues(typeof(Sound)).Length];
		for (int i = 0; i < sounds.sound.Length; i++) (sounds.sound[i] = Add<AudioSource>("sound" + i, sounds.gameObject)).clip = Clip<AudioClip>(((Sound)i).ToString(), 0.5f);
	}

	/// <summary>A placeholder clip that lasts this long.</summary>
	public static T Clip<T>(string name, float length) where T : Object, new() {
		T clip = new T();
		clip.name = name;
		FieldInfo f = typeof(T).GetField("length");
		if (f != null) f.SetValue(clip, length);
		return clip;
	}

	static bool IsGame(Type t) {
		return t.Assembly.GetName().Name == "Assembly-CSharp";
	}

	static bool IsSingleton(Type t) {
		for (; t != null; t = t.BaseType) {
			if (t.IsGenericType && t.Name.StartsWith("Singleton")) return true;
		}
		return false;
	}

	static IEnumerable<FieldInfo> Inspector(Type type) {
		for (Type t = type; t != null && IsGame(t); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsInitOnly || f.IsNotSerialized || f.GetCustomAttribute<HideInInspector>() != null) continue;
				if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
			}
		}
	}

	static readonly HashSet<(Component, string)> left = new HashSet<(Component, string)>();

	/// <summary>Leaves this field of c unset, as the editor's scene had it (Fill skips it).</summary>
	public static void Leave(Component c, string field) {
		left.Add((c, field));
	}

	/// <summary>Fills every unset inspector field of the game's scripts in the scene with a blank placeholder.</summary>
	public static void Fill() {
		Queue<Component> queue = new Queue<Component>();
		foreach (GameObject go in Engine.AllObjects()) {
			foreach (Component c in go.GetComponents<Component>()) {
				if (IsGame(c.GetType())) queue.Enqueue(c);
			}
		}
		HashSet<Component> done = new HashSet<Component>();
		while (queue.Count > 0) {
			Component c = queue.Dequeue();
			if (!done.Add(c)) continue;
			foreach (FieldInfo f in Inspector(c.GetType())) {
				if (left.Contains((c, f.Name))) continue;
				object value = f.GetValue(c);
				if (f.FieldType.IsArray) {
					Type item = f.FieldType.GetElementType();
					if (value == null) {
						value = Array.CreateInstance(item, 0);
						f.SetValue(c, value);
					}
					Array array = (Array)value;
					for (int i = 0; i < array.Length; i++) {
						if (IsUnset(array.GetValue(i))) array.SetValue(Placeholder(item, f.Name + i, c.gameObject, queue), i);
					}
				} else if (IsUnset(value)) {
					object made = Placeholder(f.FieldType, f.Name, c.gameObject, queue);
					if (made != null) f.SetValue(c, made);
				}
			}
		}
	}

	static bool IsUnset(object value) {
		return value == null || (value is Object && !(Object)value);
	}

	static object Placeholder(Type type, string name, GameObject owner, Queue<Component> queue) {
		if (type == typeof(GameObject)) return Obj(name, owner);
		if (typeof(Component).IsAssignableFrom(type)) {
			if (type.IsAbstract) return null;
			if (IsSingleton(type)) {
				Object existing = Engine.AllObjects().SelectMany(go => go.GetComponents<Component>()).FirstOrDefault(x => type.IsInstanceOfType(x));
				if (existing != null) return existing;
			}
			if (type == typeof(Transform)) return Obj(name, owner).transform;
			Component made = Obj(name, owner).AddComponent(type);
			if (IsGame(type)) queue.Enqueue(made);
			return made;
		}
		if (typeof(Object).IsAssignableFrom(type)) {
			if (type == typeof(Object)) type = typeof(GameObject);
			if (type == typeof(GameObject)) {
				GameObject asset = Obj(name);
				Engine.MakeAsset(asset);
				return asset;
			}
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
		if (type.IsClass && type != typeof(string) && type.GetCustomAttribute<SerializableAttribute>() != null && type.GetConstructor(Type.EmptyTypes) != null) {
			return Activator.CreateInstance(type);
		}
		if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) return Activator.CreateInstance(type);
		return null;
	}
}
