// Stand-in for Unity 4's UnityEngine: GameObject (scene search, tag, layer, activation, components, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		// Set while the object is being destroyed: it counts as inactive from then on.
		internal bool destroying;
		readonly Transform ownTransform;
		string ownTag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Scene.objects.Add(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public string tag
		{
			get { return ownTag; }
			set { ownTag = value ?? "Untagged"; }
		}

		public int layer { get; set; }

		// Unity 4's deprecated 'active': reads as active in hierarchy, sets the object's own state.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || destroying || !activeSelf)
				{
					return false;
				}
				Transform parent = ownTransform.parentTransform;
				return parent == null || parent.owner.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelf == value)
			{
				return;
			}
			activeSelf = value;
			Scene.RefreshTree(this);
		}

		public void SetActiveRecursively(bool state)
		{
			if (destroyed)
			{
				return;
			}
			foreach (GameObject go in Scene.Tree(this))
			{
				go.activeSelf = state;
			}
			Scene.RefreshTree(this);
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (destroyed)
			{
				throw new InvalidOperationException("AddComponent on a destroyed GameObject '" + name + "'.");
			}
			if (componentType == typeof(Transform))
			{
				return ownTransform;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type needed = require.m_Type0;
				// A base type whose concrete kind the editor would have asked for (abstract, Collider) is not added.
				if (needed != null && !needed.IsAbstract && needed != typeof(Collider) && GetComponent(needed) == null)
				{
					AddComponent(needed);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.owner = this;
			components.Add(component);
			Serialization.FillDefaults(component);
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				Scene.behaviours.Add(script);
				script.Refresh();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		// Depth first, this object first; only objects active in hierarchy (as Unity 4).
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
			{
				return default(T);
			}
			T own = GetComponent<T>();
			if (own != null)
			{
				return own;
			}
			foreach (Transform child in ownTransform.children.ToArray())
			{
				T found = child.owner.GetComponentInChildren<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		// Unity's default: inactive objects are left out.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Scene.Tree(this))
			{
				if (go.activeInHierarchy)
				{
					found.AddRange(go.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessageInternal(methodName, value);
		}

		// Calls methodName (with value, or without where it takes no parameter) on every script of the object,
		// enabled or not; an inactive object gets no message (as in Unity).
		internal void SendMessageInternal(string methodName, object value)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					Messages.Send(c, methodName, value);
				}
			}
		}

		// Active objects only. "a/b" finds b whose parent is a; "/a/b" also wants a to be a root.
		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return null;
			}
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.activeInHierarchy && MatchesPath(go.ownTransform, parts, rooted))
				{
					return go;
				}
			}
			return null;
		}

		static bool MatchesPath(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.owner.name != parts[i])
				{
					return false;
				}
				t = t.parentTransform;
			}
			return !rooted || t == null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.activeInHierarchy && go.ownTag == tag)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.activeInHierarchy && go.ownTag == tag)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
