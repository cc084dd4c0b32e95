// Stand-in for Unity 4's physics: rigidbodies and constant forces (no rotation, no friction, no drag).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public float mass { get; set; } = 1f;

		public bool useGravity { get; set; } = true;

		public bool isKinematic { get; set; }

		public bool freezeRotation { get; set; }

		// AddForce calls waiting for the next physics step, summed by mode.
		Vector3 force;
		Vector3 acceleration;
		Vector3 impulse;
		Vector3 velocityChange;

		// The velocity of the last step before it was stopped by a collider (for Collision.relativeVelocity).
		internal Vector3 stepVelocity;

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force:
					this.force += force;
					break;
				case ForceMode.Acceleration:
					acceleration += force;
					break;
				case ForceMode.Impulse:
					impulse += force;
					break;
				default:
					velocityChange += force;
					break;
			}
		}

		// One physics step: forces change the velocity, then the body moves by it, stopping at static colliders.
		internal void Step(float dt, List<Collider> colliders)
		{
			Vector3 pushed = (force / mass + acceleration) * dt + impulse / mass + velocityChange;
			force = acceleration = impulse = velocityChange = Vector3.zero;
			if (isKinematic)
			{
				stepVelocity = Vector3.zero;
				return;
			}
			Vector3 v = velocity + pushed;
			if (useGravity)
				v += Physics.gravity * dt;
			ConstantForce constant = GetComponent<ConstantForce>();
			if (constant != null && constant.enabled)
				v += constant.force / mass * dt;
			velocity = v;
			stepVelocity = v;
			Vector3 motion = v * dt;

			List<Collider> movers = new List<Collider>();
			foreach (Collider c in colliders)
			{
				if (c && c.enabled && !c.isTrigger && c.Body() == this)
					movers.Add(c);
			}
			if (movers.Count == 0)
			{
				transform.position = transform.position + motion;
				return;
			}
			List<Collider> obstacles = Physics.Obstacles(colliders, gameObject, this);
			List<Collider> hits = new List<Collider>();
			for (int i = 0; i < 3; i++)
			{
				int axis = Physics.AxisOrder[i];
				float d = Physics.Get(motion, axis);
				if (d == 0f)
					continue;
				float moved = Physics.Sweep(movers, obstacles, axis, d, hits);
				transform.position = Physics.Add(transform.position, axis, moved);
				if (hits.Count > 0)
					velocity = Physics.Add(velocity, axis, -Physics.Get(velocity, axis));
			}
		}
	}
}
