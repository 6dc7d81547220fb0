// Stand-in for the Unity engine's physics, plain: colliders are their world bounds (boxes);
// Raycast/Linecast/OverlapSphere test those bounds with layer masks; the fixed step integrates
// rigidbody velocity and gravity, pushes bodies out of solid colliders and sends
// OnTriggerEnter/Stay/Exit and OnCollisionEnter; CharacterController.Move moves, stops on
// colliders and sets isGrounded. No real physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Every collider reduces to the world box around its transformed local shape, and Raycast,
	/// OverlapSphere, Move and the fixed step all test those boxes. Simulate moves each
	/// non-kinematic rigidbody by gravity, drag and velocity, then shifts it out of solids along
	/// the axis of least overlap. Contacts compares the pairs touching now with the sets kept from
	/// the last step to pick Enter, Stay or Exit, and Physics.Reset clears those sets.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
		// strict overlap, so bodies resting on each other do not count as stuck inside
		internal bool Penetrates(Bounds b)
		{
			const float e = 1e-4f;
			return min.x < b.max.x - e && max.x > b.min.x + e && min.y < b.max.y - e && max.y > b.min.y + e && min.z < b.max.z - e && max.z > b.min.z + e;
		}
		public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
		internal bool Surrounds(Vector3 p) { return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z; }
		internal bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			float tmin = 0, tmax = float.MaxValue;
			normal = Vector3.zero; distance = 0;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] <= lo[i] || origin[i] >= hi[i]) return false; // along a face or outside: no hit
					continue;
				}
				float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
				float sign = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1; }
				if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = sign; }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (normal == Vector3.zero) normal = -dir.normalized; // started inside
			distance = tmin;
			return true;
		}
	}

	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table, unlike Unity, where they come from the project's
		/// settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "",
			// the game's own layers
			"Env", "GameplayLight", "Ignore Lightcasts", "crate" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class ControllerColliderHit
	{
		public CharacterController controller;
		public Collider collider;
		public Vector3 point, normal, moveDirection;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// The material here only supplies a name, and nothing in this stub reads friction or
		/// bounciness, unlike Unity, where the physic material sets both for contacts.
		/// </summary>
		public PhysicMaterial sharedMaterial;
		PhysicMaterial instance;
		public PhysicMaterial material
		{
			get { return instance ?? (instance = new PhysicMaterial((sharedMaterial == null ? "Default" : sharedMaterial.name) + " (Instance)")); }
			set { sharedMaterial = value; instance = null; }
		}
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		/// <summary>
		/// Every shape, spheres and capsules included, acts as this axis-aligned box around its
		/// eight transformed corners, unlike Unity, which tests the real shape. A unit cube turned
		/// 45° about y spans about 1.41 in x and z.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 c = LocalCenter, h = LocalSize * 0.5f, lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
					lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2, stepOffset = 0.3f, slopeLimit = 45;
		public bool detectCollisions = true;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }

		/// <summary>
		/// Each axis is applied whole and then pushed back, so a move longer than a thin collider
		/// can pass through it, and slopeLimit is never read. Unity sweeps the capsule along the
		/// motion and stops at slopes steeper than slopeLimit.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			// vertical first, so a body standing on the floor slides along it
			foreach (int axis in new[] { 1, 0, 2 })
			{
				if (motion[axis] == 0) continue;
				Vector3 step = Vector3.zero; step[axis] = motion[axis];
				transform.position += step;
				foreach (Collider c in Physics.Solids(this))
				{
					Bounds me = bounds, other = c.bounds;
					if (!me.Penetrates(other)) continue;
					if (axis != 1 && other.max.y - me.min.y <= stepOffset && other.max.y - me.min.y > 0)
					{
						transform.position += new Vector3(0, other.max.y - me.min.y + 1e-3f, 0); // step up
						continue;
					}
					float back = motion[axis] > 0 ? other.min[axis] - me.max[axis] : other.max[axis] - me.min[axis];
					Vector3 fix = Vector3.zero; fix[axis] = back;
					transform.position += fix;
					Vector3 n = Vector3.zero; n[axis] = -Math.Sign(motion[axis]);
					flags |= axis == 1 ? (motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
					hits.Add(new ControllerColliderHit { controller = this, collider = c, normal = n, moveDirection = motion.normalized, point = transform.position - n * (me.extents[axis]) });
				}
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit h in hits) gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// angularVelocity, angularDrag and freezeRotation are never applied here, so the fixed
		/// step never turns a body, unlike Unity.
		/// </summary>
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic, freezeRotation;
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static readonly HashSet<Tuple<Collider, Collider>> colliding = new HashSet<Tuple<Collider, Collider>>();

		static IEnumerable<Collider> Colliders()
		{
			return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);
		}
		internal static IEnumerable<Collider> Solids(Collider self)
		{
			return Colliders().Where(c => !c.isTrigger && c.gameObject != self.gameObject).ToList();
		}
		static bool InMask(Collider c, int mask) { return ((1 << c.gameObject.layer) & mask) != 0; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				float d; Vector3 n;
				// as in Unity, a collider the ray starts inside is not hit
				if (!InMask(c, layerMask) || c.bounds.Surrounds(origin) || !c.bounds.IntersectRay(origin, dir, out d, out n) || d > distance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = c, distance = d, normal = n, point = origin + dir * d };
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit h;
			return Linecast(start, end, out h, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders().Where(c => InMask(c, layerMask)).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 closest = Vector3.Min(Vector3.Max(position, b.min), b.max);
				return (closest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		/// <summary>One fixed step: bodies move, are pushed out of solids, and contact messages go out.</summary>
		internal static void Simulate(float dt)
		{
			List<Collider> all = Colliders().ToList();
			foreach (Rigidbody body in Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				if (body.drag > 0) body.velocity *= Math.Max(0, 1 - body.drag * dt);
				body.transform.position += body.velocity * dt;
				Collider own = body.GetComponent<Collider>();
				if (own == null || !own.Live || own.isTrigger) continue;
				// Only this body is pushed out, whatever the other's mass, and its velocity into
				// the surface is zeroed with no bounce. Unity's solver shares the correction
				// between two dynamic bodies.
				foreach (Collider c in all.Where(c => !c.isTrigger && c.attachedRigidbody != body))
				{
					Bounds a = own.bounds, b = c.bounds;
					if (!a.Penetrates(b)) continue;
					// push out along the axis of least overlap
					int axis = 0; float push = float.MaxValue;
					for (int i = 0; i < 3; i++)
					{
						float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
						float p = up < down ? up : -down;
						if (Math.Abs(p) < Math.Abs(push)) { push = p; axis = i; }
					}
					Vector3 fix = Vector3.zero; fix[axis] = push;
					body.transform.position += fix;
					Vector3 v = body.velocity;
					if (Math.Sign(v[axis]) == -Math.Sign(push)) { v[axis] = 0; body.velocity = v; }
				}
			}
			Contacts(all);
		}

		static bool Moves(Collider c) { return c.attachedRigidbody != null || c is CharacterController; }

		static void Contacts(List<Collider> all)
		{
			HashSet<Tuple<Collider, Collider>> nowTouching = new HashSet<Tuple<Collider, Collider>>(), nowColliding = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!Moves(a) && !Moves(b)) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
					Bounds ba = a.bounds, bb = b.bounds;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger) { ba.extents += Vector3.one * 0.01f; }
					if (!ba.Intersects(bb)) continue;
					(trigger ? nowTouching : nowColliding).Add(Tuple.Create(a, b));
				}
			foreach (var p in nowTouching)
				Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in touching.Where(p => !nowTouching.Contains(p) && p.Item1.Live && p.Item2.Live).ToList())
				Send(p, "OnTriggerExit");
			// Only OnCollisionEnter goes out here, unlike Unity, which also sends OnCollisionStay
			// and OnCollisionExit.
			foreach (var p in nowColliding.Where(p => !colliding.Contains(p)))
			{
				// a contact with a body is heard on both sides, a static collider's too
				bool body = (p.Item1.attachedRigidbody != null && !(p.Item1 is CharacterController)) || (p.Item2.attachedRigidbody != null && !(p.Item2 is CharacterController));
				if (body && !(p.Item1 is CharacterController))
					p.Item1.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = p.Item2 }, SendMessageOptions.DontRequireReceiver);
				if (body && !(p.Item2 is CharacterController))
					p.Item2.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = p.Item1 }, SendMessageOptions.DontRequireReceiver);
			}
			touching.Clear(); touching.UnionWith(nowTouching);
			colliding.Clear(); colliding.UnionWith(nowColliding);
		}

		static void Send(Tuple<Collider, Collider> p, string message)
		{
			Deliver(p.Item1, p.Item2, message);
			if (p.Item1.Live && p.Item2.Live) Deliver(p.Item2, p.Item1, message);
		}
		static void Deliver(Collider to, Collider other, string message)
		{
			to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = to.attachedRigidbody;
			if (r != null && r.gameObject != to.gameObject && to.Live)
				r.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { touching.Clear(); colliding.Clear(); }
	}
}
