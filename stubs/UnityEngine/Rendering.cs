// Stand-in for Unity 4's rendering components (nothing is drawn; their state is kept to be read back) and AudioClip.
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
	}

	public class AudioClip : Object
	{
		// Host: sounds are art, so the host gives each its length in seconds.
		public float length { get; set; }
	}
}
