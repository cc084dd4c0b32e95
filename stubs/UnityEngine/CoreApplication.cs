// Stand-in for Unity 4's UnityEngine: Application (data path, levels, Quit), Resources, TextAsset and Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string data = AppContext.BaseDirectory.TrimEnd('/', '\\');

		// Where the game keeps its Data/*.xml; the host may point it elsewhere.
		public static string dataPath
		{
			get { return data; }
			set { data = value; }
		}

		// -1 before any level was loaded.
		public static int loadedLevel
		{
			get { return Scene.loadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return Scene.loadedLevelName; }
		}

		// During a frame the level loads at its end (the frame finishes in the old level); from the host, at once.
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Scene.levelNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered.");
				return;
			}
			Scene.RequestLoad(index);
		}

		public static void LoadLevel(string name)
		{
			int index = Known(name);
			if (index >= 0)
			{
				Scene.RequestLoad(index);
			}
		}

		// Completes at the start of the next frame.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			int index = Known(levelName);
			return index < 0 ? null : Scene.RequestLoadAsync(index, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			int index = Known(levelName);
			return index < 0 ? null : Scene.RequestLoadAsync(index, true);
		}

		static int Known(string name)
		{
			int index = Scene.LevelIndex(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
			}
			return index;
		}

		// Only recorded (Host.QuitRequested).
		public static void Quit()
		{
			Host.QuitRequested = true;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;

		internal TextAsset(string name, string text)
		{
			this.name = name;
			content = text;
		}

		public string text
		{
			get { return content; }
		}

		public override string ToString()
		{
			return content;
		}
	}

	// Text files shipped under the build's Resources folder, loaded as TextAssets, and the GameObject assets
	// (prefabs) that the host registers under a Resources path.
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".csv", ".html", ".htm", ".yaml", ".bytes", ".fnt" };
		static readonly Dictionary<string, TextAsset> loaded = new Dictionary<string, TextAsset>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path)
		{
			string basePath = Path.Combine(Root, path.Replace('\\', '/'));
			foreach (string extension in textExtensions)
			{
				if (File.Exists(basePath + extension))
				{
					return Text(basePath + extension);
				}
			}
			return null;
		}

		// Every asset of that type in the folder (and below it), or the file itself; an empty array where none.
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> found = new List<Object>();
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string folder = Path.Combine(Root, path.Replace('\\', '/'));
				if (Directory.Exists(folder))
				{
					string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
					Array.Sort(files, StringComparer.Ordinal);
					foreach (string file in files)
					{
						if (Array.IndexOf(textExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
						{
							found.Add(Text(file));
						}
					}
				}
				else
				{
					Object single = Load(path);
					if (single != null)
					{
						found.Add(single);
					}
				}
			}
			if (type.IsAssignableFrom(typeof(GameObject)))
			{
				// The prefabs in the folder (and below it), sorted by name; each is made once, outside the scene.
				string folder = path.Replace('\\', '/').TrimEnd('/');
				List<GameObject> assets = new List<GameObject>();
				foreach (KeyValuePair<string, Func<GameObject>> entry in prefabBuilders)
				{
					if (entry.Key.StartsWith(folder + "/"))
					{
						GameObject prefab;
						if (!prefabs.TryGetValue(entry.Key, out prefab))
						{
							prefab = Scene.BuildAsset(entry.Value);
							prefabs[entry.Key] = prefab;
						}
						assets.Add(prefab);
					}
				}
				assets.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
				found.AddRange(assets);
			}
			return found.ToArray();
		}

		// The same file gives the same TextAsset.
		static TextAsset Text(string file)
		{
			TextAsset asset;
			if (!loaded.TryGetValue(file, out asset))
			{
				asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
				loaded[file] = asset;
			}
			return asset;
		}

		internal static void Reset()
		{
			loaded.Clear();
			prefabs.Clear();
		}
	}

	// One line on standard error per message.
	public static class Debug
	{
		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		static void Write(string level, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(level + text.Replace("\r", "").Replace('\n', ' '));
		}
	}
}
