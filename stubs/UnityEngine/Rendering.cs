// Stand-in for Unity 4's rendering components (nothing is drawn; their state is kept to be read back), the render
// step of a frame (the cameras' and renderers' messages) and AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];

		// made[i]: shared[i] is the instance this renderer made from the material it was given (as Unity's material).
		bool[] made = new bool[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
				{
					shared = new Material[1];
					made = new bool[1];
				}
				shared[0] = value;
				made[0] = false;
			}
		}

		// The first get copies the shared material into an instance of this renderer's own, named "<name> (Instance)".
		public Material material
		{
			get { return Own(0); }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[shared.Length];
				for (int i = 0; i < shared.Length; i++)
				{
					result[i] = Own(i);
				}
				return result;
			}
			set
			{
				shared = value != null ? (Material[])value.Clone() : new Material[0];
				made = new bool[shared.Length];
			}
		}

		Material Own(int index)
		{
			if (index >= shared.Length || shared[index] == null)
			{
				return null;
			}
			if (!made[index])
			{
				Material instance = new Material(shared[index]);
				instance.name = shared[index].name + " (Instance)";
				shared[index] = instance;
				made[index] = true;
			}
			return shared[index];
		}

		// A clone shares the materials it was copied with and makes its own instances when asked.
		internal override void AfterCloned()
		{
			made = new bool[shared.Length];
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Mesh : Object
	{
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
	}

	public struct BoneWeight
	{
	}

	public class ParticleSystem : Component
	{
		public bool loop { get; set; } = true;

		public float gravityModifier { get; set; }
	}

	public class Camera : Behaviour
	{
		// The renderers in the view of some camera at the last render.
		static HashSet<Renderer> seen = new HashSet<Renderer>();

		// What the camera sees: a perspective view over the whole screen (Unity's defaults; the host may set them).
		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		// Cameras render from the lowest depth up.
		public float depth { get; set; }

		// Read back: the fog in force while this camera last rendered (after its OnPreRender).
		public bool renderedFog { get; private set; }

		public float renderedFogStartDistance { get; private set; }

		public float renderedFogEndDistance { get; private set; }

		// The camera's image, handed to its image effects as their source.
		RenderTexture image;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Scene.Live<Camera>())
				{
					if (camera.enabled && camera.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		// Half the view's height at distance 1 ahead.
		float HalfHeight
		{
			get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// Whether a world point is between the clip planes and inside the field of view.
		internal bool InView(Vector3 point)
		{
			Vector3 p = transform.InverseTransformPoint(point);
			float half = p.z * HalfHeight;
			return p.z >= nearClipPlane && p.z <= farClipPlane && Math.Abs(p.y) <= half && Math.Abs(p.x) <= half * Aspect;
		}

		// The ray through a screen point (pixels, origin bottom left), starting on the near plane (as ScreenPointToRay).
		internal void ScreenRay(Vector3 screenPoint, out Vector3 origin, out Vector3 direction)
		{
			float x = (screenPoint.x / Screen.width * 2f - 1f) * HalfHeight * Aspect;
			float y = (screenPoint.y / Screen.height * 2f - 1f) * HalfHeight;
			direction = transform.TransformDirection(new Vector3(x, y, 1f));
			origin = transform.position + direction * nearClipPlane;
		}

		// The enabled cameras on active objects, from the lowest depth up.
		internal static List<Camera> ByDepth()
		{
			List<Camera> cameras = new List<Camera>();
			foreach (Camera camera in Scene.Live<Camera>())
			{
				if (!camera.enabled)
				{
					continue;
				}
				int at = cameras.Count;
				while (at > 0 && cameras[at - 1].depth > camera.depth)
				{
					at--;
				}
				cameras.Insert(at, camera);
			}
			return cameras;
		}

		// The render step of a frame (after LateUpdate). Each enabled camera on an active object, by depth: OnPreRender
		// on its scripts, OnWillRenderObject to the scripts of each enabled renderer in its view (a renderer is seen
		// at its object's position: meshes are art), OnRenderImage(image, null) on its scripts (its image effects),
		// OnPostRender. Then OnBecameVisible to renderers now in some camera's view, OnBecameInvisible to those
		// in none any more.
		internal static void RenderAll()
		{
			List<Renderer> renderers = new List<Renderer>(Scene.Live<Renderer>());
			HashSet<Renderer> now = new HashSet<Renderer>();
			foreach (Camera camera in ByDepth())
			{
				camera.CallScripts("OnPreRender");
				camera.renderedFog = RenderSettings.fog;
				camera.renderedFogStartDistance = RenderSettings.fogStartDistance;
				camera.renderedFogEndDistance = RenderSettings.fogEndDistance;
				foreach (Renderer renderer in renderers)
				{
					if (renderer && renderer.enabled && camera.InView(renderer.transform.position))
					{
						now.Add(renderer);
						renderer.gameObject.SendMessageInternal("OnWillRenderObject", null);
					}
				}
				if (camera.image == null)
				{
					camera.image = new RenderTexture();
				}
				foreach (MonoBehaviour script in camera.EnabledScripts())
				{
					Messages.Call(script, "OnRenderImage", camera.image, null);
				}
				camera.CallScripts("OnPostRender");
			}
			foreach (Renderer renderer in now)
			{
				if (!seen.Contains(renderer))
				{
					renderer.gameObject.SendMessageInternal("OnBecameVisible", null);
				}
			}
			foreach (Renderer renderer in seen)
			{
				if (renderer && !now.Contains(renderer))
				{
					renderer.gameObject.SendMessageInternal("OnBecameInvisible", null);
				}
			}
			seen = now;
		}

		internal static void Reset()
		{
			seen.Clear();
		}

		List<MonoBehaviour> EnabledScripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component c in gameObject.components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null && !script.destroyed && script.enabled)
				{
					scripts.Add(script);
				}
			}
			return scripts;
		}

		void CallScripts(string message)
		{
			foreach (MonoBehaviour script in EnabledScripts())
			{
				Messages.Call(script, message);
			}
		}
	}

	public class AudioClip : Object
	{
		// Host: sounds are art, so the host gives each its length in seconds.
		public float length { get; set; }
	}
}
