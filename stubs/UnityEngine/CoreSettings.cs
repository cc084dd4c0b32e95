// Stand-in for Unity 4's UnityEngine: layers, screen (size, full screen), quality and render settings, gizmos, Graphics
// (Blit's last material kept) and the script attributes.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own (GlobalNames.LAYER_*) from 8 up; -1 for an unknown name.
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "depth_Play": return 8;
				case "Floor": return 9;
				case "Girl": return 10;
				case "GirlVisibleTrigger": return 11;
				case "IgnoreRaycast": return 12;
				default: return -1;
			}
		}
	}

	public static class Screen
	{
		public static bool fullScreen { get; set; }

		// Host: the screen's size in pixels (fixed; the cameras' views and the mouse are over it).
		public static int width { get; set; } = 1024;

		public static int height { get; set; } = 768;
	}

	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5
	}

	public static class QualitySettings
	{
		static int level = (int)QualityLevel.Fantastic;

		public static QualityLevel currentLevel
		{
			get { return (QualityLevel)level; }
			set { level = Clamp((int)value); }
		}

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void IncreaseLevel(bool applyExpensiveChanges)
		{
			level = Clamp(level + 1);
		}

		public static void DecreaseLevel(bool applyExpensiveChanges)
		{
			level = Clamp(level - 1);
		}

		static int Clamp(int value)
		{
			return Math.Max((int)QualityLevel.Fastest, Math.Min((int)QualityLevel.Fantastic, value));
		}

		internal static void Reset()
		{
			level = (int)QualityLevel.Fantastic;
		}
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }

		public static float fogStartDistance { get; set; }

		public static float fogEndDistance { get; set; } = 300f;

		internal static void Reset()
		{
			fog = false;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
		}
	}

	// Nothing is drawn.
	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name)
		{
		}
	}

	// Nothing is drawn; Blit keeps what it last drew with, for reading back.
	public static class Graphics
	{
		// Read back: a copy of the material the last Blit drew with, with its values as they were then.
		public static Material lastBlitMaterial { get; private set; }

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			lastBlitMaterial = new Material(mat);
		}

		internal static void Reset()
		{
			lastBlitMaterial = null;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	// AddComponent adds the required component first when the object has none (Collider and abstract types are skipped).
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
