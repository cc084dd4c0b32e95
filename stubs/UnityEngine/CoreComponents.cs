// Stand-in for Unity 4's UnityEngine: Component, Behaviour, MonoBehaviour (life cycle, coroutines) and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Animation animation
		{
			get { return owner.GetComponent<Animation>(); }
		}

		public Collider collider
		{
			get { return owner.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return owner.GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return owner.GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		// Called on each component of a clone by Instantiate, after its fields were copied.
		internal virtual void AfterCloned()
		{
		}

		// Called when the component (or its object) is destroyed, before it reads as null.
		internal virtual void OnComponentDestroyed()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script != null && !script.destroyed)
				{
					script.Refresh();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableSent;
		internal bool destroying;

		// Brings the script's callbacks in line with its state: Awake the first time its object is active
		// (not while a level is being built), then OnEnable / OnDisable as it becomes live or not.
		internal void Refresh()
		{
			bool active = !destroying && !destroyed && owner.activeInHierarchy;
			if (active && !awoken && !Scene.Loading)
			{
				awoken = true;
				Messages.Call(this, "Awake");
				active = !destroying && !destroyed && owner.activeInHierarchy;
			}
			bool live = active && awoken && enabled;
			if (live && !enableSent)
			{
				enableSent = true;
				Messages.Call(this, "OnEnable");
			}
			else if (!live && enableSent)
			{
				enableSent = false;
				Messages.Call(this, "OnDisable");
			}
			if (!active)
			{
				Coroutines.StopAll(this);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			bool found;
			object result = Messages.CallWith(this, methodName, value, out found);
			IEnumerator routine = result as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		// Stops the coroutines of this script that were started by that name.
		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, methodName);
		}
	}

	public class ScriptableObject : Object
	{
		internal bool enableSent;

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			Serialization.FillDefaults(instance);
			instance.Wake();
			return instance;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		internal void Wake()
		{
			Messages.Call(this, "Awake");
			if (!destroyed)
			{
				enableSent = true;
				Messages.Call(this, "OnEnable");
			}
		}
	}
}
