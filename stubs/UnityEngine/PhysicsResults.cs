// Stand-in for Unity 4's physics: what a raycast or a collision reports.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }

		public Vector3 normal { get; set; }

		public float distance { get; set; }

		public Collider collider { get; internal set; }

		/// <summary>
		/// Here the transform is always the collider's own; Unity gives the hit rigidbody's
		/// transform when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }

		public Vector3 normal { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }

		public GameObject gameObject { get; internal set; }

		public Transform transform { get; internal set; }

		public ContactPoint[] contacts { get; internal set; }

		public Vector3 relativeVelocity { get; internal set; }
	}
}
