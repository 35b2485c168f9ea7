// Stand-in for Unity's physics: rigidbodies, colliders and the hinge joint as plain data. Nothing is
// simulated but velocity: a non-kinematic Rigidbody moves by its velocity each fixed step (no gravity),
// Raycast finds nothing, and contacts come from the host (Physics.HostContact).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float drag;
		public float maxAngularVelocity = 7f;
		public RigidbodyInterpolation interpolation;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		// Every body has unit mass: a force acts as an acceleration, an impulse as a velocity change.
		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) return;
			switch (mode) {
			case ForceMode.Force:
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse:
			case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		// Bodies never sleep here: nothing to wake.
		public void WakeUp() {}

		public bool IsSleeping() {
			return velocity == Vector3.zero && angularVelocity == Vector3.zero;
		}

		/// <summary>
		/// This stub ignores drag and maxAngularVelocity. In Unity, drag slows the body each step
		/// and the angular speed is capped.
		/// </summary>
		internal void Step(float dt) {
			if (isKinematic || !gameObject.activeInHierarchy) return;
			transform.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 0f) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 min {
			get { return center - extents; }
		}

		public Vector3 max {
			get { return center + extents; }
		}

		public bool Contains(Vector3 point) {
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// A unit box, scaled by the transform.
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider {}

	public class SphereCollider : Collider {}

	public struct ContactPoint {
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts = new ContactPoint[0];

		public GameObject gameObject {
			get { return collider != null ? collider.gameObject : null; }
		}

		public Transform transform {
			get { return collider != null ? collider.transform : null; }
		}

		public Rigidbody rigidbody {
			get { return collider != null ? collider.attachedRigidbody : null; }
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct JointSpring {
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct JointLimits {
		public float min;
		public float max;
	}

	public class HingeJoint : Component {
		public JointSpring spring;
		public bool useSpring;
		public JointLimits limits;
		public bool useLimits;
	}

	public static class Physics {
		static List<Action> exits = new List<Action>(), due = new List<Action>();
		static readonly List<Action> stays = new List<Action>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			return false;
		}

		internal static void Step(float dt) {
			foreach (Action stay in stays.ToArray()) stay();
			foreach (GameObject go in Engine.SceneObjects()) {
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null) body.Step(dt);
			}
		}

		/// <summary>
		/// The host: the two objects meet. When either collider is a trigger both get OnTriggerEnter(other
		/// collider), else OnCollisionEnter(Collision); the Exit follows next frame, or once a ball that met at rest moves.
		/// </summary>
		public static void HostContact(GameObject a, GameObject b) {
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			if (trigger) {
				Touch(a, b, "OnTrigger", cb, ca);
				return;
			}
			Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
			Vector3 normal = (a.transform.position - b.transform.position).normalized;
			Collision forA = MakeCollision(cb, point, normal);
			Collision forB = MakeCollision(ca, point, -normal);
			Touch(a, b, "OnCollision", forA, forB);
		}

		// Enter now, Stay each fixed step while they touch, Exit the next frame; a ball (a) that meets at rest,
		// as on the plunger, touches until it moves.
		static void Touch(GameObject a, GameObject b, string message, object forA, object forB) {
			Action<string> send = delegate(string phase) {
				if (a) a.SendMessage(message + phase, forA, SendMessageOptions.DontRequireReceiver);
				if (b) b.SendMessage(message + phase, forB, SendMessageOptions.DontRequireReceiver);
			};
			Action stay = delegate { send("Stay"); };
			Rigidbody body = a.GetComponent<Rigidbody>();
			Vector3 at = a.transform.position;
			Action exit = null;
			exit = delegate {
				if (a && body != null && body.velocity == Vector3.zero && a.transform.position == at) {
					due.Add(exit);
					return;
				}
				stays.Remove(stay);
				send("Exit");
			};
			send("Enter");
			stays.Add(stay);
			exits.Add(exit);
		}

		static Collision MakeCollision(Collider other, Vector3 point, Vector3 normal) {
			Collision c = new Collision();
			c.collider = other;
			c.contacts = new ContactPoint[] { new ContactPoint { point = point, normal = normal } };
			return c;
		}

		internal static void Reset() {
			exits.Clear();
			due.Clear();
			stays.Clear();
		}

		internal static void EndFrame() {
			Action[] pending = due.ToArray();
			due = exits;
			exits = new List<Action>();
			foreach (Action exit in pending) exit();
		}
	}
}
