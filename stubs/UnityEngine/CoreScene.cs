// Stand-in for Unity 4's UnityEngine: the scene registry, destruction, the script passes and level loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scene
	{
		// Every live GameObject and MonoBehaviour, in creation order.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		struct PendingDestroy
		{
			public Object target;
			public double due;
		}

		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();

		struct PendingLoad
		{
			public int index;
			public bool additive;
			public AsyncOperation operation;
		}

		static readonly List<PendingLoad> asyncLoads = new List<PendingLoad>();
		static int syncLoad = -1;
		static int loadingDepth;

		internal static readonly List<string> levelNames = new List<string>();
		internal static readonly List<Action> levelBuilders = new List<Action>();
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";

		// While a level is being built, Awake waits until the whole level exists (as Unity's scene load).
		internal static bool Loading
		{
			get { return loadingDepth > 0; }
		}

		// Every component of type T on live objects active in hierarchy (enabled or not).
		public static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					T match = c as T;
					if (match != null && !c.destroyed)
					{
						yield return match;
					}
				}
			}
		}

		// The object and all below it, parents first.
		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(root.transform, list);
			return list;
		}

		static void AddTree(Transform t, List<GameObject> list)
		{
			list.Add(t.owner);
			foreach (Transform child in t.children)
			{
				AddTree(child, list);
			}
		}

		// After a change of activation, sends Awake / OnEnable / OnDisable where the state changed.
		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script != null && !script.destroyed)
					{
						script.Refresh();
					}
				}
			}
		}

		// ---- destruction ----

		internal static void DestroyLater(Object target, float delay)
		{
			PendingDestroy entry;
			entry.target = target;
			entry.due = Time.gameTime + Math.Max(0f, delay);
			pendingDestroys.Add(entry);
		}

		// End of frame: destroys what is due.
		internal static void RunDestroys()
		{
			List<Object> due = new List<Object>();
			for (int i = 0; i < pendingDestroys.Count; i++)
			{
				if (pendingDestroys[i].due <= Time.gameTime + 1e-6)
				{
					due.Add(pendingDestroys[i].target);
					pendingDestroys.RemoveAt(i);
					i--;
				}
			}
			foreach (Object target in due)
			{
				DestroyNow(target);
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (Object.IsNull(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component component = target as Component;
			if (component != null)
			{
				DestroyComponent(component);
				return;
			}
			ScriptableObject asset = target as ScriptableObject;
			if (asset != null)
			{
				if (asset.enableSent)
				{
					asset.enableSent = false;
					Messages.Call(asset, "OnDisable");
				}
				Messages.Call(asset, "OnDestroy");
			}
			target.destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.destroying)
			{
				return;
			}
			go.destroying = true;
			// OnDisable everywhere below first, then OnDestroy on scripts that were awake.
			RefreshTree(go);
			List<GameObject> tree = Tree(go);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script != null && script.awoken && !script.destroyed)
					{
						script.destroying = true;
						Messages.Call(script, "OnDestroy");
					}
				}
			}
			foreach (GameObject g in tree)
			{
				if (g.destroyed)
				{
					continue;
				}
				foreach (Component c in g.components.ToArray())
				{
					if (c.destroyed)
					{
						continue;
					}
					c.OnComponentDestroyed();
					c.destroyed = true;
					MonoBehaviour script = c as MonoBehaviour;
					if (script != null)
					{
						Coroutines.StopAll(script);
						behaviours.Remove(script);
					}
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			go.transform.SetParentRaw(null);
		}

		static void DestroyComponent(Component component)
		{
			if (component is Transform)
			{
				Debug.LogError("Can't destroy the Transform of '" + component.name + "'; destroy the GameObject instead.");
				return;
			}
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				if (script.destroying)
				{
					return;
				}
				script.destroying = true;
				script.Refresh();
				if (script.awoken)
				{
					Messages.Call(script, "OnDestroy");
				}
				Coroutines.StopAll(script);
				behaviours.Remove(script);
			}
			if (component.destroyed)
			{
				return;
			}
			component.OnComponentDestroyed();
			component.destroyed = true;
			component.gameObject.components.Remove(component);
		}

		// ---- the script passes of a frame ----

		internal static void RunStarts()
		{
			foreach (MonoBehaviour script in behaviours.ToArray())
			{
				if (!script.started && script.awoken && !script.destroyed && script.enabled && script.gameObject.activeInHierarchy)
				{
					script.started = true;
					Messages.Call(script, "Start");
				}
			}
		}

		// FixedUpdate, Update or LateUpdate of every enabled, started script of an active object.
		internal static void RunPass(string method)
		{
			foreach (MonoBehaviour script in behaviours.ToArray())
			{
				if (script.started && !script.destroyed && script.enabled && script.gameObject.activeInHierarchy)
				{
					Messages.Call(script, method);
				}
			}
		}

		// ---- levels ----

		internal static int LevelIndex(string name)
		{
			return levelNames.IndexOf(name);
		}

		internal static void RequestLoad(int index)
		{
			if (Host.InFrame)
			{
				syncLoad = index;
			}
			else
			{
				LoadNow(index, false);
			}
		}

		internal static AsyncOperation RequestLoadAsync(int index, bool additive)
		{
			PendingLoad load;
			load.index = index;
			load.additive = additive;
			load.operation = new AsyncOperation();
			asyncLoads.Add(load);
			return load.operation;
		}

		// Start of frame: the loads asked for before it.
		internal static void RunAsyncLoads()
		{
			PendingLoad[] loads = asyncLoads.ToArray();
			asyncLoads.Clear();
			foreach (PendingLoad load in loads)
			{
				LoadNow(load.index, load.additive);
				load.operation.isDone = true;
			}
		}

		// End of frame: a LoadLevel asked for during the frame.
		internal static void RunSyncLoad()
		{
			if (syncLoad >= 0)
			{
				int index = syncLoad;
				syncLoad = -1;
				LoadNow(index, false);
			}
		}

		static void LoadNow(int index, bool additive)
		{
			if (!additive)
			{
				DestroyAll();
				loadedLevel = index;
				loadedLevelName = levelNames[index];
			}
			Build(levelBuilders[index]);
		}

		// Runs a level's builder; the scripts it adds wake (Awake, OnEnable) once it is done.
		static void Build(Action builder)
		{
			loadingDepth++;
			try
			{
				if (builder != null)
				{
					builder();
				}
			}
			finally
			{
				loadingDepth--;
				if (loadingDepth == 0)
				{
					foreach (MonoBehaviour script in behaviours.ToArray())
					{
						if (!script.awoken && !script.destroyed)
						{
							script.Refresh();
						}
					}
				}
			}
		}

		// Runs a builder of an asset (a prefab): what it makes is kept out of the scene, so it gets no messages,
		// is not found and stays when a level loads; its clones are scene objects.
		internal static GameObject BuildAsset(Func<GameObject> builder)
		{
			int firstObject = objects.Count;
			int firstBehaviour = behaviours.Count;
			GameObject asset;
			loadingDepth++;
			try
			{
				asset = builder();
			}
			finally
			{
				loadingDepth--;
				objects.RemoveRange(firstObject, objects.Count - firstObject);
				behaviours.RemoveRange(firstBehaviour, behaviours.Count - firstBehaviour);
			}
			return asset;
		}

		internal static void DestroyAll()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					DestroyGameObject(go);
				}
			}
		}

		internal static void Reset()
		{
			DestroyAll();
			objects.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
			asyncLoads.Clear();
			syncLoad = -1;
			loadingDepth = 0;
			loadedLevel = -1;
			loadedLevelName = "";
			Coroutines.Clear();
		}
	}
}
