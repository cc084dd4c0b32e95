// Stand-in for Unity 4's UnityEngine: the base Object (identity, destroyed-is-null, Destroy, Instantiate) and TrackedReference.
using System;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";

		// Set once the object is really destroyed: from then on it compares equal to null.
		internal bool destroyed;

		public Object()
		{
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// At the end of the frame.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		// After t seconds of game time, at the end of that frame.
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				Scene.DestroyLater(obj, t);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				Scene.DestroyNow(obj);
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}
	}

	// Base of AnimationState: a reference that is true in an if when it is there.
	public class TrackedReference
	{
		protected TrackedReference()
		{
		}

		public static implicit operator bool(TrackedReference exists)
		{
			return !ReferenceEquals(exists, null);
		}
	}
}
