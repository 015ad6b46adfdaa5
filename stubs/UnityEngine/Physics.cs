// Stand-in for the Unity engine: colliders, the character controller, rigid bodies, joints and
// the physics queries. No simulation: every collider is an axis-aligned box; rays, lines and
// sphere casts test those boxes; each fixed step sends the trigger and collision messages of the
// pairs that overlap; CharacterController.Move stops at solid colliders. Rigid bodies and joints
// keep their values and move nothing by themselves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Collider boxes come from Box, which turns the local centre and half size through the
	/// transform into a world-aligned box. Physics.All gathers the live colliders of the host
	/// scene, and CharacterController.Move, the casts and Physics.Step all test those boxes, with
	/// Step keeping the touching pairs between calls to pick Enter, Stay or Exit.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
	public enum ConfigurableJointMotion { Locked, Limited, Free }
	public enum JointProjectionMode { None, PositionAndRotation, PositionOnly }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public abstract class Collider : Component
	{
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }
		protected Collider() { enabled = true; }

		// Half size and centre in the object's own space.
		internal abstract Vector3 LocalCenter { get; }
		internal abstract Vector3 LocalHalf { get; }

		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(LocalCenter);
			Vector3 h = Vector3.Scale(LocalHalf, transform.lossyScale);
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			Quaternion r = transform.rotation;
			Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
			Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e; max = c + e;
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && Host.InScene(gameObject); } }
		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody b = t.GetComponent<Rigidbody>();
					if (b != null) return b;
				}
				return null;
			}
		}
	}

	/// <summary>A box collider (host: scenes give it a size and centre).</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalHalf { get { return size / 2f; } }
	}

	/// <summary>A sphere collider (host), tested as its bounding box.</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return Vector3.zero; } }
		internal override Vector3 LocalHalf { get { return Vector3.one * radius; } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override Vector3 LocalCenter { get { Vector3 a, b; Bounds(out a, out b); return (a + b) / 2f; } }
		internal override Vector3 LocalHalf { get { Vector3 a, b; Bounds(out a, out b); return (b - a) / 2f; } }
		void Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			if (sharedMesh == null || sharedMesh.vertices.Length == 0) return;
			min = max = sharedMesh.vertices[0];
			foreach (Vector3 v in sharedMesh.vertices)
				for (int i = 0; i < 3; i++) { min[i] = Math.Min(min[i], v[i]); max[i] = Math.Max(max[i], v[i]); }
		}
	}

	public class CharacterController : Collider
	{
		public float height { get; set; }
		public float radius { get; set; }
		public bool isGrounded { get; private set; }
		const float skinWidth = 0.01f;
		public CharacterController() { height = 2f; radius = 0.5f; }
		internal override Vector3 LocalCenter { get { return Vector3.zero; } }
		internal override Vector3 LocalHalf { get { return new Vector3(radius, height / 2f, radius); } }

		// Axis by axis; a move that would enter a solid collider stops at its face.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			isGrounded = false;
			List<Collider> solids = Physics.All().FindAll(c => !c.isTrigger && !c.transform.IsChildOf(transform));
			for (int axis = 0; axis < 3; axis++)
			{
				float d = motion[axis];
				if (d == 0f) continue;
				Vector3 min, max;
				Box(out min, out max);
				Collider blocker = null;
				float allowed = d;
				foreach (Collider c in solids)
				{
					Vector3 cmin, cmax;
					c.Box(out cmin, out cmax);
					bool overlapOthers = true;
					for (int o = 0; o < 3; o++)
						if (o != axis && (max[o] <= cmin[o] + Physics.skin || min[o] >= cmax[o] - Physics.skin)) overlapOthers = false;
					if (!overlapOthers) continue;
					float gap = d > 0 ? cmin[axis] - max[axis] : cmax[axis] - min[axis];
					if (d > 0 ? (gap >= -Physics.skin && gap < allowed) : (gap <= Physics.skin && gap > allowed))
					{
						allowed = Math.Abs(gap) < Physics.skin ? 0f : gap;
						blocker = c;
					}
				}
				Vector3 step = Vector3.zero;
				step[axis] = allowed;
				transform.position = transform.position + step;
				if (blocker != null)
				{
					Vector3 normal = Vector3.zero;
					normal[axis] = d > 0 ? -1f : 1f;
					if (axis == 1) flags |= d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
					else flags |= CollisionFlags.Sides;
					if (axis == 1 && d < 0) isGrounded = true;
					Host.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = blocker.gameObject, normal = normal });
				}
			}
			// Still touching the ground within the controller's skin counts as grounded, as in Unity.
			if (!isGrounded)
			{
				Vector3 min, max;
				Box(out min, out max);
				foreach (Collider c in solids)
				{
					Vector3 cmin, cmax;
					c.Box(out cmin, out cmax);
					if (max.x > cmin.x && min.x < cmax.x && max.z > cmin.z && min.z < cmax.z && cmax.y <= min.y + Physics.skin && cmax.y >= min.y - skinWidth) isGrounded = true;
				}
			}
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public float mass { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public Rigidbody() { mass = 1f; angularDrag = 0.05f; useGravity = true; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				// The velocity changes at once here, while Unity applies added forces during the
				// next physics step.
				case ForceMode.Force: velocity += force * (Time.step / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.step; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		// Pushes away from the centre (up from a centre at the body's own position), weaker towards the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			float fall = explosionRadius > 0f ? Mathf.Clamp01(1f - d.magnitude / explosionRadius) : 1f;
			AddForce((d.sqrMagnitude > 0f ? d.normalized : Vector3.up) * explosionForce * fall);
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public float breakForce { get; set; }
		public float breakTorque { get; set; }
		public Joint() { breakForce = float.PositiveInfinity; breakTorque = float.PositiveInfinity; }
	}

	public class SpringJoint : Joint
	{
		public float spring { get; set; }
		public float damper { get; set; }
		public float minDistance { get; set; }
		public float maxDistance { get; set; }
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion { get; set; }
		public ConfigurableJointMotion yMotion { get; set; }
		public ConfigurableJointMotion zMotion { get; set; }
		public ConfigurableJointMotion angularXMotion { get; set; }
		public ConfigurableJointMotion angularYMotion { get; set; }
		public ConfigurableJointMotion angularZMotion { get; set; }
		public JointProjectionMode projectionMode { get; set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		internal Collider collider;
		/// <summary>
		/// Unity exposes the hit collider and distance as public properties; in this stub scripts
		/// cannot read them.
		/// </summary>
		internal float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class Physics
	{
		internal const float skin = 0.001f;
		const int defaultMask = ~(1 << 2);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { touching = new HashSet<KeyValuePair<Collider, Collider>>(); }

		internal static List<Collider> All()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
			return list;
		}

		// The nearest box that the ray (grown by radius) enters within distance; rays starting
		// inside a box do not hit it.
		static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hit, float distance, int mask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = distance;
			foreach (Collider c in All())
			{
				if ((mask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				c.Box(out min, out max);
				min -= Vector3.one * radius; max += Vector3.one * radius;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(dir[i]) < 1e-8f) { if (origin[i] < min[i] || origin[i] > max[i]) miss = true; continue; }
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) miss = true;
				}
				if (miss || axis < 0 || tmin < 0f || tmin > best) continue;
				best = tmin;
				Vector3 normal = Vector3.zero;
				normal[axis] = dir[axis] > 0 ? -1f : 1f;
				hit = new RaycastHit { point = origin + dir * tmin - normal * radius, normal = normal, collider = c, distance = tmin };
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Cast(origin, direction, 0f, out hitInfo, Mathf.Infinity, defaultMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Cast(origin, direction, 0f, out hitInfo, distance, defaultMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(origin, direction, 0f, out hitInfo, distance, layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { return Cast(origin, direction, radius, out hitInfo, distance, defaultMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Cast(origin, direction, radius, out hitInfo, distance, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, defaultMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Cast(start, end - start, 0f, out hitInfo, (end - start).magnitude, layerMask); }

		// One fixed step's trigger and collision messages, to both objects of each pair.
		internal static void Step()
		{
			List<Collider> all = All();
			Vector3[] min = new Vector3[all.Count], max = new Vector3[all.Count];
			Rigidbody[] body = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) { all[i].Box(out min[i], out max[i]); body[i] = all[i].Body; }
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (body[i] == body[j] && body[i] != null) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Trigger pairs get messages here even when neither collider has a rigidbody
					// or character controller, while Unity sends trigger messages only when one of
					// the pair has one.
					if (!trigger && body[i] == null && body[j] == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					bool overlap = true;
					for (int k = 0; k < 3 && overlap; k++)
						if (max[i][k] <= min[j][k] + skin || min[i][k] >= max[j][k] - skin) overlap = false;
					if (overlap) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in now) Message(p, touching.Contains(p) ? "Stay" : "Enter");
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && p.Key && p.Value) Message(p, "Exit");
			touching = now;
		}

		static void Message(KeyValuePair<Collider, Collider> p, string phase)
		{
			Collider a = p.Key, b = p.Value;
			if (a.isTrigger || b.isTrigger)
			{
				Host.SendToObject(a.gameObject, "OnTrigger" + phase, b);
				Host.SendToObject(b.gameObject, "OnTrigger" + phase, a);
				return;
			}
			Host.SendToObject(a.gameObject, "OnCollision" + phase, Contact(a, b));
			Host.SendToObject(b.gameObject, "OnCollision" + phase, Contact(b, a));
		}

		static Collision Contact(Collider self, Collider other)
		{
			Vector3 smin, smax, omin, omax;
			self.Box(out smin, out smax);
			other.Box(out omin, out omax);
			Vector3 point = Vector3.zero;
			for (int i = 0; i < 3; i++) point[i] = (Math.Max(smin[i], omin[i]) + Math.Min(smax[i], omax[i])) / 2f;
			Vector3 v = self.Body != null ? self.Body.velocity : Vector3.zero, w = other.Body != null ? other.Body.velocity : Vector3.zero;
			return new Collision { gameObject = other.gameObject, relativeVelocity = w - v, contacts = new[] { new ContactPoint { point = point } } };
		}
	}
}
