// Stand-in for Unity 4's UnityEngine: Transform (hierarchy, local and world position and rotation; no scale) and Space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = Quaternion.Normalize(value); }
		}

		/// <summary>
		/// Because the world position goes through the parent's TransformPoint, no parent's scale
		/// ever changes it here, unlike in Unity.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = Quaternion.Normalize(parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Transform newParent = IsNull(value) ? null : value;
				if (ReferenceEquals(newParent, parentTransform) || destroyed)
				{
					return;
				}
				for (Transform t = newParent; t != null; t = t.parentTransform)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
						return;
					}
				}
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParentRaw(newParent);
				position = worldPosition;
				rotation = worldRotation;
				Scene.RefreshTree(owner);
			}
		}

		internal void SetParentRaw(Transform newParent)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
				{
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		// A child by name, or by path "a/b" below this transform; inactive children count.
		public Transform Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			return parts.Length == 0 ? this : FindPath(parts, 0);
		}

		Transform FindPath(string[] parts, int index)
		{
			foreach (Transform child in children)
			{
				if (child.owner.name == parts[index])
				{
					Transform found = index == parts.Length - 1 ? child : child.FindPath(parts, index + 1);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>
		/// This stub applies only position and rotation, since it has no scale; Unity's
		/// TransformPoint also applies the transform's lossy scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 position)
		{
			return this.position + rotation * position;
		}

		/// <summary>
		/// This stub undoes only position and rotation, unlike Unity, which also undoes the scale.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return Quaternion.Inverse(rotation) * (position - this.position);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Around an axis of this transform, in degrees.
		public void Rotate(Vector3 axis, float angle)
		{
			localRot = localRot * Quaternion.AngleAxis(angle, axis);
		}

		// Around an axis of this transform, in radians.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRot = localRot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f)
			{
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}
	}
}
