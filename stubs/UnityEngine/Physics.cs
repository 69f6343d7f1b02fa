// Stands in for Unity's physics: Rigidbody moved by its velocity each fixed step, box colliders
// whose overlapping bounds send trigger/collision messages, raycasts against collider bounds
// (a ray starting inside a collider does not hit it, as in Unity), and WheelCollider settings kept as set.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;
		public Vector3 center { get { return (min + max) * 0.5f; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, inertiaTensor = Vector3.one;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		public float mass = 1f;
		public bool isKinematic;
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// A force applied over one fixed step; only its linear part: the stand-in does not turn bodies.
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			if (!isKinematic) velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}

		/// <summary>
		/// Only velocity moves the body here: no gravity or drag acts on it, unlike Unity, where a
		/// Rigidbody falls under gravity by default.
		/// </summary>
		internal void Move(float dt)
		{
			if (isKinematic) return;
			transform.position = transform.position + velocity * dt;
			if (angularVelocity.magnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * 57.29578f, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		// World-space box the stand-in tests; false for colliders it does not shape.
		internal virtual bool GetBounds(out Bounds b) { b = new Bounds(); return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override bool GetBounds(out Bounds b)
		{
			b = new Bounds();
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = center + Transform.Mul(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = transform.TransformPoint(c);
				if (i == 0) { b.min = w; b.max = w; continue; }
				b.min = new Vector3(Math.Min(b.min.x, w.x), Math.Min(b.min.y, w.y), Math.Min(b.min.z, w.z));
				b.max = new Vector3(Math.Max(b.max.x, w.x), Math.Max(b.max.y, w.y), Math.Max(b.max.z, w.z));
			}
			return true;
		}
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	/// <summary>
	/// Empty here; Unity's JointSpring has spring, damper and targetPosition fields.
	/// </summary>
	public struct JointSpring
	{
	}

	public class WheelCollider : Collider
	{
		public float steerAngle, motorTorque, suspensionDistance = 0.1f;
		public WheelFrictionCurve sidewaysFriction, forwardFriction;
		public JointSpring suspensionSpring;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	/// <summary>
	/// Only point and distance exist here; Unity's RaycastHit also gives the collider hit, the
	/// surface normal and more.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		internal static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Colliders()
		{
			List<Collider> res = new List<Collider>();
			foreach (GameObject go in Host.Scene())
				foreach (Component c in go.m_comps) if (c is Collider && ((Collider)c).enabled && !c.m_destroyed) res.Add((Collider)c);
			return res;
		}

		// One fixed step: each pair overlapping where it stands as the step starts, with a body between
		// them, gets Enter on the first step it overlaps and Stay on the later ones; then bodies move.
		internal static void Simulate(float dt)
		{
			List<Collider> all = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Collider c in Colliders()) { Bounds box; if (c.GetBounds(out box)) { all.Add(c); boxes.Add(box); } }
			List<Rigidbody> bodies = all.ConvertAll(c => c.attachedRigidbody);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					Bounds ba = boxes[i], bb = boxes[j];
					if ((!ra && !rb) || ra == rb && ra || !ba.Intersects(bb)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool enter = !s_touching.Contains(pair);
					if (a.isTrigger || b.isTrigger)
					{
						string m = enter ? "OnTriggerEnter" : "OnTriggerStay";
						Send(a, m, b);
						Send(b, m, a);
					}
					else
					{
						// Overlapping colliders are never pushed apart here, whereas Unity's
						// solver separates non-trigger colliders.
						string m = enter ? "OnCollisionEnter" : "OnCollisionStay";
						Send(a, m, Contact(a, b, ba, bb, ra, rb));
						Send(b, m, Contact(b, a, bb, ba, rb, ra));
					}
				}
			// A pair that stops overlapping just drops out of the set: no OnTriggerExit or
			// OnCollisionExit is ever sent, unlike Unity.
			s_touching = now;
			foreach (GameObject go in Host.Scene()) { Rigidbody r = go.rigidbody; if (r) r.Move(dt); }
		}

		static void Send(Collider to, string message, object arg)
		{
			if (to.m_destroyed) return;
			foreach (Component c in to.gameObject.m_comps.ToArray()) if (c is MonoBehaviour) Host.Call(c, message, new object[] { arg });
			Rigidbody r = to.attachedRigidbody;
			if (r && r.gameObject != to.gameObject)
				foreach (Component c in r.gameObject.m_comps.ToArray()) if (c is MonoBehaviour) Host.Call(c, message, new object[] { arg });
		}

		// The collision as `self` sees it: the point is the middle of the overlap, the normal the
		// axis of least overlap pointing from the other collider towards this one.
		static Collision Contact(Collider self, Collider other, Bounds bs, Bounds bo, Rigidbody rs, Rigidbody ro)
		{
			Vector3 lo = new Vector3(Math.Max(bs.min.x, bo.min.x), Math.Max(bs.min.y, bo.min.y), Math.Max(bs.min.z, bo.min.z));
			Vector3 hi = new Vector3(Math.Min(bs.max.x, bo.max.x), Math.Min(bs.max.y, bo.max.y), Math.Min(bs.max.z, bo.max.z));
			Vector3 d = hi - lo, dir = bs.center - bo.center, n;
			if (d.x <= d.y && d.x <= d.z) n = new Vector3(dir.x < 0 ? -1 : 1, 0, 0);
			else if (d.y <= d.z) n = new Vector3(0, dir.y < 0 ? -1 : 1, 0);
			else n = new Vector3(0, 0, dir.z < 0 ? -1 : 1);
			ContactPoint cp = new ContactPoint { point = (lo + hi) * 0.5f, normal = n };
			return new Collision { collider = other, contacts = new ContactPoint[] { cp } };
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			ray.direction = ray.direction.normalized;
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				Bounds b;
				if (!c.GetBounds(out b)) continue;
				float near = 0f, far = distance;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					float o = k == 0 ? ray.origin.x : k == 1 ? ray.origin.y : ray.origin.z;
					float v = k == 0 ? ray.direction.x : k == 1 ? ray.direction.y : ray.direction.z;
					float lo = k == 0 ? b.min.x : k == 1 ? b.min.y : b.min.z, hi = k == 0 ? b.max.x : k == 1 ? b.max.y : b.max.z;
					if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) near = t1;
					if (t2 < far) far = t2;
					miss = near > far;
				}
				if (miss || near <= 0f || (hit && near >= hitInfo.distance)) continue;
				hit = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near };
			}
			return hit;
		}
	}
}
