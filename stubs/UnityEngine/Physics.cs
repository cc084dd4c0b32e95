// Stand-in for Unity 4's physics: gravity, raycasts, ignored pairs and the physics step with its messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but "Ignore Raycast" (2).
		const int DefaultRaycastLayers = ~(1 << 2);

		// Float tolerance of the box sweeps: a box this close to a face touches it.
		const float Touch = 0.001f;

		// Colliders this close count as touching for the collision messages.
		const float ContactOffset = 0.01f;

		// Moves are resolved along y, then x, then z.
		internal static readonly int[] AxisOrder = { 1, 0, 2 };

		static HashSet<ColliderPair> ignored = new HashSet<ColliderPair>();

		static Dictionary<ColliderPair, Touching> touching = new Dictionary<ColliderPair, Touching>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null)
				return;
			if (ignore)
				ignored.Add(new ColliderPair(collider1, collider2));
			else
				ignored.Remove(new ColliderPair(collider1, collider2));
		}

		internal static bool IsIgnored(Collider a, Collider b)
		{
			return ignored.Count > 0 && ignored.Contains(new ColliderPair(a, b));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Cast(origin, 0f, direction, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Cast(origin, 0f, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, 0f, direction, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, radius, direction, out hitInfo, distance, layerMask);
		}

		// A ray (radius 0) or a sphere, taken as a box of that half size, against the solid colliders in the mask;
		// colliders it starts in are not hit, as in Unity.
		static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float length = direction.magnitude;
			if (length == 0f || distance < 0f)
				return false;
			Vector3 dir = direction / length;
			Vector3 grow = new Vector3(radius, radius, radius);
			bool found = false;
			float nearest = distance;
			foreach (Collider c in Scene.Live<Collider>())
			{
				if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				Vector3 min, max, normal;
				float t;
				c.Box(out min, out max);
				if (!RayBox(origin, dir, min - grow, max + grow, out t, out normal) || t > nearest)
					continue;
				found = true;
				nearest = t;
				hit = new RaycastHit();
				hit.point = Clamp(origin + dir * t - normal * radius, min, max);
				hit.normal = normal;
				hit.distance = t;
				hit.collider = c;
			}
			return found;
		}

		// Slab test: the distance to where the ray enters the box and the normal of that face.
		static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = Get(origin, axis);
				float d = Get(dir, axis);
				float lo = Get(min, axis);
				float hi = Get(max, axis);
				if (d == 0f)
				{
					if (o < lo || o > hi)
						return false;
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float side = -1f;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
					side = 1f;
				}
				if (t1 > near)
				{
					near = t1;
					normal = Add(Vector3.zero, axis, side);
				}
				if (t2 < far)
					far = t2;
			}
			if (near > far || near < 0f)
				return false;
			t = near;
			return true;
		}

		// The physics step (called by the frame loop once per fixed step).
		internal static void Simulate(float dt)
		{
			ignored.RemoveWhere(p => !p.a || !p.b);
			List<Collider> colliders = new List<Collider>(Scene.Live<Collider>());
			foreach (Rigidbody body in new List<Rigidbody>(Scene.Live<Rigidbody>()))
			{
				if (body)
					body.Step(dt, colliders);
			}
			SendContacts(colliders);
		}

		// Finds the touching pairs, compares them with the last step's and sends Enter, Stay and Exit.
		static void SendContacts(List<Collider> colliders)
		{
			List<Collider> live = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Vector3> mins = new List<Vector3>();
			List<Vector3> maxs = new List<Vector3>();
			foreach (Collider c in colliders)
			{
				if (c && c.enabled)
				{
					Vector3 min, max;
					c.Box(out min, out max);
					live.Add(c);
					bodies.Add(c.Body());
					mins.Add(min);
					maxs.Add(max);
				}
			}
			Dictionary<ColliderPair, Touching> now = new Dictionary<ColliderPair, Touching>();
			List<Message> messages = new List<Message>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i];
					Collider b = live[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!Overlap(mins[i], maxs[i], mins[j], maxs[j], trigger ? 0f : ContactOffset))
						continue;
					if (!trigger && bodies[i] == null && bodies[j] == null && !(a is CharacterController) && !(b is CharacterController))
						continue;
					if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]) || IsIgnored(a, b))
						continue;
					Touching pair = new Touching(a, b, trigger);
					ColliderPair key = new ColliderPair(a, b);
					now[key] = pair;
					Touching before;
					string phase = "Enter";
					if (touching.TryGetValue(key, out before))
					{
						if (before.trigger == trigger)
							phase = "Stay";
						else
							Report(before, "Exit", messages);
					}
					Report(pair, phase, messages);
				}
			}
			foreach (KeyValuePair<ColliderPair, Touching> old in touching)
			{
				if (!now.ContainsKey(old.Key))
					Report(old.Value, "Exit", messages);
			}
			touching = now;
			foreach (Message m in messages)
			{
				if (m.receiver && m.receiver.activeInHierarchy)
					m.receiver.SendMessage(m.name, m.value);
			}
		}

		static void Report(Touching pair, string phase, List<Message> messages)
		{
			if (pair.trigger)
			{
				messages.Add(new Message(pair.aObject, "OnTrigger" + phase, pair.b));
				messages.Add(new Message(pair.bObject, "OnTrigger" + phase, pair.a));
				return;
			}
			bool contact = phase != "Exit";
			messages.Add(new Message(pair.aObject, "OnCollision" + phase, MakeCollision(pair.a, pair.b, pair.bObject, pair.bTransform, contact)));
			messages.Add(new Message(pair.bObject, "OnCollision" + phase, MakeCollision(pair.b, pair.a, pair.aObject, pair.aTransform, contact)));
		}

		// What self is told about touching other; the contact normal points from other to self.
		static Collision MakeCollision(Collider self, Collider other, GameObject otherObject, Transform otherTransform, bool contact)
		{
			Collision collision = new Collision();
			collision.collider = other;
			// as in Unity, the object hit is the one holding the other collider's rigidbody, where it has one
			Rigidbody otherBody = other ? other.Body() : null;
			collision.gameObject = otherBody != null ? otherBody.gameObject : otherObject;
			collision.transform = otherBody != null ? otherBody.transform : otherTransform;
			collision.relativeVelocity = Velocity(other) - Velocity(self);
			collision.contacts = new ContactPoint[contact ? 1 : 0];
			if (contact)
			{
				Vector3 amin, amax, bmin, bmax;
				self.Box(out amin, out amax);
				other.Box(out bmin, out bmax);
				int axis = 0;
				float least = float.PositiveInfinity;
				for (int k = 0; k < 3; k++)
				{
					float overlap = Math.Min(Get(amax, k), Get(bmax, k)) - Math.Max(Get(amin, k), Get(bmin, k));
					if (overlap < least)
					{
						least = overlap;
						axis = k;
					}
				}
				float side = Get(amin, axis) + Get(amax, axis) >= Get(bmin, axis) + Get(bmax, axis) ? 1f : -1f;
				ContactPoint point = new ContactPoint();
				point.point = Middle(amin, amax, bmin, bmax);
				point.normal = Add(Vector3.zero, axis, side);
				collision.contacts[0] = point;
			}
			return collision;
		}

		static Vector3 Velocity(Collider c)
		{
			if (!c)
				return Vector3.zero;
			Rigidbody body = c.Body();
			if (body != null)
				return body.isKinematic ? Vector3.zero : body.stepVelocity;
			CharacterController controller = c as CharacterController;
			return controller != null ? controller.moveVelocity : Vector3.zero;
		}

		// The enabled solid colliders a mover on self (with body, if a rigidbody) stops at: not its own,
		// and for a rigidbody none that moves with a rigidbody of its own.
		internal static List<Collider> Obstacles(IEnumerable<Collider> colliders, GameObject self, Rigidbody body)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in colliders)
			{
				if (!c || !c.enabled || c.isTrigger || c.gameObject == self)
					continue;
				if (body != null)
				{
					Rigidbody other = c.Body();
					if (other != null && (other == body || !other.isKinematic))
						continue;
				}
				list.Add(c);
			}
			return list;
		}

		// How far the movers may go by d along the axis (signed); hits gets the obstacles they meet.
		// An obstacle is in the way when it overlaps a mover on the other two axes and the mover's center has not
		// passed its near face; a mover already sunk into it stays where it is, one whose center is inside it
		// is let out.
		internal static float Sweep(List<Collider> movers, List<Collider> obstacles, int axis, float d, List<Collider> hits)
		{
			hits.Clear();
			float reach = Math.Abs(d);
			List<Collider> found = new List<Collider>();
			List<float> gaps = new List<float>();
			foreach (Collider m in movers)
			{
				Vector3 amin, amax;
				m.Box(out amin, out amax);
				float middle = (Get(amin, axis) + Get(amax, axis)) * 0.5f;
				foreach (Collider o in obstacles)
				{
					if (IsIgnored(m, o))
						continue;
					Vector3 bmin, bmax;
					o.Box(out bmin, out bmax);
					if (!Beside(amin, amax, bmin, bmax, axis))
						continue;
					float gap;
					if (d > 0f)
					{
						if (middle > Get(bmin, axis))
							continue;
						gap = Get(bmin, axis) - Get(amax, axis);
					}
					else
					{
						if (middle < Get(bmax, axis))
							continue;
						gap = Get(amin, axis) - Get(bmax, axis);
					}
					if (gap > reach + Touch)
						continue;
					if (gap < 0f)
						gap = 0f;
					found.Add(o);
					gaps.Add(gap);
				}
			}
			float allowed = reach;
			foreach (float gap in gaps)
				allowed = Math.Min(allowed, gap);
			for (int i = 0; i < found.Count; i++)
			{
				if (gaps[i] <= allowed + Touch && !hits.Contains(found[i]))
					hits.Add(found[i]);
			}
			return d > 0f ? allowed : -allowed;
		}

		// Whether the boxes overlap (by more than the tolerance) on the two axes other than axis.
		static bool Beside(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, int axis)
		{
			for (int k = 0; k < 3; k++)
			{
				if (k != axis && Math.Min(Get(amax, k), Get(bmax, k)) - Math.Max(Get(amin, k), Get(bmin, k)) <= Touch)
					return false;
			}
			return true;
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float margin)
		{
			return amin.x < bmax.x + margin && bmin.x < amax.x + margin
				&& amin.y < bmax.y + margin && bmin.y < amax.y + margin
				&& amin.z < bmax.z + margin && bmin.z < amax.z + margin;
		}

		// The middle of where two boxes meet.
		internal static Vector3 Middle(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return new Vector3(
				(Math.Max(amin.x, bmin.x) + Math.Min(amax.x, bmax.x)) * 0.5f,
				(Math.Max(amin.y, bmin.y) + Math.Min(amax.y, bmax.y)) * 0.5f,
				(Math.Max(amin.z, bmin.z) + Math.Min(amax.z, bmax.z)) * 0.5f);
		}

		static Vector3 Clamp(Vector3 v, Vector3 min, Vector3 max)
		{
			return new Vector3(Math.Clamp(v.x, min.x, max.x), Math.Clamp(v.y, min.y, max.y), Math.Clamp(v.z, min.z, max.z));
		}

		internal static float Get(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		// v with amount added on one axis.
		internal static Vector3 Add(Vector3 v, int axis, float amount)
		{
			if (axis == 0)
				v.x += amount;
			else if (axis == 1)
				v.y += amount;
			else
				v.z += amount;
			return v;
		}

		// Two colliders, either way round, compared by reference.
		struct ColliderPair : IEquatable<ColliderPair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public ColliderPair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(ColliderPair other)
			{
				return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b))
					|| (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
			}

			public override bool Equals(object obj)
			{
				return obj is ColliderPair && Equals((ColliderPair)obj);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}

		// A pair found touching in a step, with the objects kept for its Exit.
		class Touching
		{
			public readonly Collider a;
			public readonly Collider b;
			public readonly GameObject aObject;
			public readonly GameObject bObject;
			public readonly Transform aTransform;
			public readonly Transform bTransform;
			public readonly bool trigger;

			public Touching(Collider a, Collider b, bool trigger)
			{
				this.a = a;
				this.b = b;
				aObject = a.gameObject;
				bObject = b.gameObject;
				aTransform = a.transform;
				bTransform = b.transform;
				this.trigger = trigger;
			}
		}

		struct Message
		{
			public readonly GameObject receiver;
			public readonly string name;
			public readonly object value;

			public Message(GameObject receiver, string name, object value)
			{
				this.receiver = receiver;
				this.name = name;
				this.value = value;
			}
		}
	}
}
