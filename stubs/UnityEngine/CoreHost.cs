// Stand-in for Unity 4's UnityEngine: the frame loop a host drives (Host), Time and the Input device (with the mouse
// and its messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<Exception> exceptions = new List<Exception>();
		static double fixedAccumulator;

		// Real seconds a frame takes (fixed; default 0.02).
		public static float FrameTime { get; set; } = 0.02f;

		public static int FrameCount { get; private set; }

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// Exceptions the game's scripts threw (each was also written to standard error); cleared by Reset.
		public static IReadOnlyList<Exception> Exceptions
		{
			get { return exceptions; }
		}

		internal static bool InFrame { get; private set; }

		internal static bool InFixedStep { get; private set; }

		// Levels in build order: the index is Application.loadedLevel. A name registered again gets the new builder.
		public static void RegisterLevel(string name, Action build)
		{
			int index = Scene.LevelIndex(name);
			if (index >= 0)
			{
				Scene.levelBuilders[index] = build;
			}
			else
			{
				Scene.levelNames.Add(name);
				Scene.levelBuilders.Add(build);
			}
		}

		// A GameObject asset (a prefab in the project's Resources folder) at a Resources path ("folder/name"), made
		// by build when Resources.LoadAll first asks for its folder; a path registered again gets the new builder.
		public static void RegisterResource(string path, Func<GameObject> build)
		{
			Resources.prefabBuilders[path] = build;
			Resources.prefabs.Remove(path);
		}

		// One frame: loads asked for asynchronously, fixed steps (FixedUpdate, physics), the mouse's messages, Start,
		// Update, coroutines, animation, LateUpdate, rendering (the cameras' and renderers' messages), end-of-frame
		// coroutines, delayed destroys, a LoadLevel asked for.
		public static void Frame()
		{
			if (InFrame)
			{
				throw new InvalidOperationException("Host.Frame() called from inside a frame.");
			}
			InFrame = true;
			try
			{
				FrameCount++;
				Time.BeginFrame(FrameTime);
				Scene.RunAsyncLoads();
				fixedAccumulator += Time.deltaTime;
				float step = Time.fixedDeltaTime;
				while (step > 0f && fixedAccumulator + 1e-6 >= step)
				{
					fixedAccumulator -= step;
					Scene.RunStarts();
					InFixedStep = true;
					try
					{
						Scene.RunPass("FixedUpdate");
						Physics.Simulate(step);
					}
					finally
					{
						InFixedStep = false;
					}
				}
				Input.SendMouseEvents();
				Scene.RunStarts();
				Scene.RunPass("Update");
				Coroutines.Run(false);
				Animation.Advance(Time.deltaTime);
				Scene.RunPass("LateUpdate");
				Camera.RenderAll();
				Coroutines.Run(true);
				Scene.RunDestroys();
				Scene.RunSyncLoad();
			}
			finally
			{
				InFrame = false;
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Frame();
			}
		}

		// Between tests: destroys every object at once and puts the engine's state back to its start.
		// The registered levels, FrameTime, the screen's size and Application.dataPath stay.
		public static void Reset()
		{
			if (InFrame)
			{
				throw new InvalidOperationException("Host.Reset() called from inside a frame.");
			}
			Scene.Reset();
			FrameCount = 0;
			fixedAccumulator = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			QualitySettings.Reset();
			RenderSettings.Reset();
			Camera.Reset();
			Graphics.Reset();
			Screen.fullScreen = false;
			Resources.Reset();
			exceptions.Clear();
		}

		internal static void ReportException(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}
	}

	public static class Time
	{
		static float frameDelta;
		static float fixedStep = 0.02f;
		static float scale = 1f;
		static double realTime;

		// Game time in seconds (scaled), as a double for the engine's own timers.
		internal static double gameTime;

		// Inside FixedUpdate and the physics step this is the fixed step, as in Unity.
		public static float deltaTime
		{
			get { return Host.InFixedStep ? fixedStep : frameDelta; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedStep; }
			set { fixedStep = Math.Max(value, 0.0001f); }
		}

		// 0 stops game time: deltaTime is then 0 and no fixed step runs.
		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(value, 0f); }
		}

		public static float time
		{
			get { return (float)gameTime; }
		}

		// Unscaled: the sum of the host's frame times (the host's clock, not the machine's).
		public static float realtimeSinceStartup
		{
			get { return (float)realTime; }
		}

		internal static void BeginFrame(float frameTime)
		{
			realTime += frameTime;
			frameDelta = frameTime * scale;
			gameTime += frameDelta;
		}

		internal static void Reset()
		{
			frameDelta = 0f;
			fixedStep = 0.02f;
			scale = 1f;
			realTime = 0;
			gameTime = 0;
		}
	}

	// A device: the host says which buttons and keys are held, where the axes are and where the mouse is, before
	// each frame.
	public static class Input
	{
		static HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// The collider under the mouse, and the left button, at the last frame.
		static Collider underMouse;
		static bool mouseWasDown;

		// Host: where the mouse is, in screen pixels from the bottom left corner.
		public static Vector3 mousePosition { get; set; }

		// Host: whether the mouse's left button is held.
		public static bool mouseLeftButton { get; set; }

		public static void SetButton(string name, bool held)
		{
			if (held)
			{
				Input.held.Add(name);
			}
			else
			{
				Input.held.Remove(name);
			}
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		// Lets go of every button and key (and the mouse's) and centres every axis.
		public static void ReleaseAll()
		{
			held.Clear();
			axes.Clear();
			mouseLeftButton = false;
		}

		public static bool GetButton(string buttonName)
		{
			return held.Contains(buttonName);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
		}

		// Before Update, as Unity's mouse events: the ray at the mouse through each enabled camera, the highest depth
		// first, finds the collider under it (the first camera's hit); OnMouseExit and OnMouseEnter when that collider
		// changes, OnMouseDown on it when the left button goes down.
		internal static void SendMouseEvents()
		{
			Collider hit = null;
			List<Camera> cameras = Camera.ByDepth();
			for (int i = cameras.Count - 1; i >= 0 && hit == null; i--)
			{
				Vector3 origin, direction;
				RaycastHit hitInfo;
				cameras[i].ScreenRay(mousePosition, out origin, out direction);
				if (Physics.Raycast(origin, direction, out hitInfo, cameras[i].farClipPlane - cameras[i].nearClipPlane))
				{
					hit = hitInfo.collider;
				}
			}
			if (hit != underMouse)
			{
				if (underMouse != null)
				{
					underMouse.gameObject.SendMessageInternal("OnMouseExit", null);
				}
				if (hit != null)
				{
					hit.gameObject.SendMessageInternal("OnMouseEnter", null);
				}
				underMouse = hit;
			}
			if (hit != null && mouseLeftButton && !mouseWasDown)
			{
				hit.gameObject.SendMessageInternal("OnMouseDown", null);
			}
			mouseWasDown = mouseLeftButton;
		}

		internal static void Reset()
		{
			held.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			mouseLeftButton = false;
			underMouse = null;
			mouseWasDown = false;
		}
	}
}
