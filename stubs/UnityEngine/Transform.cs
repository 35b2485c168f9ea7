// Stand-in for Unity's Transform: a plain position/rotation/scale hierarchy.
using System.Collections.Generic;

namespace UnityEngine {

	public enum Space { World, Self }

	public class Transform : Component {
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// Setting the parent here keeps only the world position and rotation while localScale
		/// stays as it was, unlike Unity, which also keeps the world scale.
		/// </summary>
		public Transform parent {
			get { return parentValue; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				Engine.ChangeActivation(gameObject, delegate {
					if (parentValue != null) parentValue.children.Remove(this);
					parentValue = value;
					if (value != null) value.children.Add(this);
				});
				position = pos;
				rotation = rot;
			}
		}

		public Transform root {
			get { return parentValue == null ? this : parentValue.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			// An index out of range throws the List's ArgumentOutOfRangeException in this stub,
			// whereas Unity throws its own exception.
			return children[index];
		}

		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform found = null;
				foreach (Transform child in t.children) {
					if (child.name == part) { found = child; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 lossyScale {
			get {
				Vector3 s = parentValue == null ? Vector3.one : parentValue.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles {
			// This stub gives only a getter, unlike Unity, where eulerAngles can also be set.
			get { return rotation.eulerAngles; }
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		static float Div(float a, float b) {
			return b == 0f ? 0f : a / b;
		}

		public void Translate(Vector3 translation) {
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Translate(float x, float y, float z) {
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Rotate(Vector3 eulerAngles) {
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo) {
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(Vector3 axis, float angle) {
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			Quaternion q = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? rotation * axis : axis);
			rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
