// Stand-in for Unity 4's physics: the colliders and the character controller (axis-aligned boxes, no rotation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		/// <summary>
		/// Unity's bounds apply the object's rotation and scale; here, as in Box below, the center
		/// offset is simply added to the position and the extents are never scaled.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 center, extents;
				Shape(out center, out extents);
				return new Bounds(transform.position + center, extents * 2f);
			}
		}

		// The box's center and half size relative to the object's position.
		internal virtual void Shape(out Vector3 center, out Vector3 extents)
		{
			center = Vector3.zero;
			extents = Vector3.zero;
		}

		// The box in world space.
		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 center, extents;
			Shape(out center, out extents);
			center = transform.position + center;
			min = center - extents;
			max = center + extents;
		}

		// The rigidbody this collider moves with: on its object or a parent (Unity's attachedRigidbody).
		internal Rigidbody Body()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Rigidbody body = t.GetComponent<Rigidbody>();
				if (body != null)
					return body;
			}
			return null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

		internal override void Shape(out Vector3 center, out Vector3 extents)
		{
			center = this.center;
			extents = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		internal override void Shape(out Vector3 center, out Vector3 extents)
		{
			float r = Math.Abs(radius);
			center = this.center;
			extents = new Vector3(r, r, r);
		}
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }

		public float radius { get; set; } = 0.5f;

		public float height { get; set; } = 2f;

		public bool isGrounded { get; private set; }

		// What the last Move did, per second (Unity's velocity; used for Collision.relativeVelocity).
		internal Vector3 moveVelocity;

		internal override void Shape(out Vector3 center, out Vector3 extents)
		{
			float r = Math.Abs(radius);
			center = this.center;
			extents = new Vector3(r, Math.Max(Math.Abs(height) * 0.5f, r), r);
		}

		// Moves along the motion, y first, then x, then z, stopping at the solid colliders in the way.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			if (!enabled || !gameObject.activeInHierarchy)
				return flags;
			List<Collider> movers = new List<Collider> { this };
			List<Collider> obstacles = Physics.Obstacles(Scene.Live<Collider>(), gameObject, null);
			List<Collider> hits = new List<Collider>();
			List<Collider> touched = new List<Collider>();
			List<ControllerColliderHit> reports = new List<ControllerColliderHit>();
			Vector3 start = transform.position;
			Vector3 direction = motion.normalized;
			// Unity's controller also climbs ledges up to its step offset and slides along slopes
			// within its slope limit; this stub has neither, so a hit on an axis only cuts that
			// axis's motion short.
			for (int i = 0; i < 3; i++)
			{
				int axis = Physics.AxisOrder[i];
				float d = Physics.Get(motion, axis);
				if (d == 0f)
					continue;
				float moved = Physics.Sweep(movers, obstacles, axis, d, hits);
				transform.position = Physics.Add(transform.position, axis, moved);
				if (hits.Count == 0)
					continue;
				if (axis != 1)
					flags |= CollisionFlags.Sides;
				else if (d < 0f)
					flags |= CollisionFlags.Below;
				else
					flags |= CollisionFlags.Above;
				Vector3 min, max;
				Box(out min, out max);
				foreach (Collider c in hits)
				{
					if (touched.Contains(c))
						continue;
					touched.Add(c);
					Vector3 cmin, cmax;
					c.Box(out cmin, out cmax);
					ControllerColliderHit hit = new ControllerColliderHit();
					hit.controller = this;
					hit.collider = c;
					hit.gameObject = c.gameObject;
					hit.transform = c.transform;
					hit.point = Physics.Middle(min, max, cmin, cmax);
					// the box stays axis-aligned, but a tilted object's top face reports its tilt (a slope)
					hit.normal = axis == 1 && d < 0f ? c.transform.up : Physics.Add(Vector3.zero, axis, d < 0f ? 1f : -1f);
					hit.moveDirection = direction;
					reports.Add(hit);
				}
			}
			isGrounded = (flags & CollisionFlags.Below) != 0;
			moveVelocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit hit in reports)
			{
				if (!this || !gameObject.activeInHierarchy)
					break;
				gameObject.SendMessage("OnControllerColliderHit", hit);
			}
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }

		public Collider collider { get; internal set; }

		public GameObject gameObject { get; internal set; }

		public Transform transform { get; internal set; }

		public Vector3 point { get; internal set; }

		public Vector3 normal { get; internal set; }

		public Vector3 moveDirection { get; internal set; }
	}
}
