// Stands in for the Unity engine: assets and loading (Resources, the plain prefab and scene format,
// TextAsset, AssetBundle, Application, PlayerPrefs, WWW and the yield instructions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Reads the plain format: one object a line, two spaces of indent per level, the name, `!inactive`,
	/// component type names, then field=value settings applied once the whole tree is built.
	/// </summary>
	internal static class PlainFormat
	{
		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		/// <summary>The root objects of the file, as templates (not in the scene).</summary>
		internal static List<GameObject> Parse(string path)
		{
			var roots = new List<GameObject>();
			var stack = new List<GameObject>();
			var settings = new List<(GameObject go, GameObject root, string name, string value)>();
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.TrimEnd();
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				int depth = (line.Length - line.TrimStart(' ').Length) / 2;
				List<string> tokens = Tokens(line.Trim());
				var go = new GameObject(Unquote(tokens[0]), true);
				if (depth > 0) go.transform.SetParent(stack[depth - 1].transform);
				else roots.Add(go);
				stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(go);
				foreach (string token in tokens.Skip(1))
				{
					int eq = token.IndexOf('=');
					if (token == "!inactive") go.m_activeSelf = false;
					else if (eq > 0) settings.Add((go, stack[0], token.Substring(0, eq), token.Substring(eq + 1)));
					else if (FindType(token) is Type type)
					{
						if (!go.m_components.Exists(c => c.GetType() == type)) go.AddComponent(type);
					}
					else Debug.LogWarning("The component " + token + " of " + go.name + " in " + path + " was not found.");
				}
			}
			foreach (var s in settings)
				Apply(s.go, s.root, roots, s.name, s.value, path);
			return roots;
		}

		private static List<string> Tokens(string line)
		{
			var tokens = new List<string>();
			bool quoted = false;
			int start = 0;
			for (int i = 0; i <= line.Length; i++)
			{
				if (i < line.Length && line[i] == '"') quoted = !quoted;
				if (i < line.Length && (quoted || line[i] != ' ')) continue;
				if (i > start) tokens.Add(line.Substring(start, i - start));
				start = i + 1;
			}
			return tokens;
		}

		private static string Unquote(string text)
		{
			return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
		}

		/// <summary>A component type by simple name, across the loaded assemblies.</summary>
		private static Type FindType(string name)
		{
			lock (s_types)
			{
				if (s_types.TryGetValue(name, out Type found)) return found;
				foreach (string assembly in new[] { "TKGame", "Plugins" })
				{
					try { Assembly.Load(assembly); }
					catch (IOException) { }
				}
				found = AppDomain.CurrentDomain.GetAssemblies()
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
					.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				return s_types[name] = found;
			}
		}

		private static void Apply(GameObject go, GameObject root, List<GameObject> roots, string name, string value, string path)
		{
			Component owner = null;
			string[] names = name.Split('.');
			foreach (Component c in go.m_components)
			{
				// `a.b` is the field b of the object in the field a.
				object target = c;
				MemberInfo member = Member(c.GetType(), names[0]);
				for (int i = 1; member != null && i < names.Length; i++)
				{
					target = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
					member = target == null ? null : Member(target.GetType(), names[i]);
				}
				if (member == null) continue;
				owner = c;
				FieldInfo field = member as FieldInfo;
				PropertyInfo prop = member as PropertyInfo;
				if (!Convert(field?.FieldType ?? prop.PropertyType, value, root, roots, out object result)) break;
				if (field != null) field.SetValue(target, result);
				else prop.SetValue(target, result);
				return;
			}
			foreach (Component c in owner == null ? go.m_components : go.m_components.Where(c => c == owner).Concat(go.m_components))
			{
				MethodInfo hook = null;
				for (Type t = c.GetType(); hook == null && t != null; t = t.BaseType)
					hook = t.GetMethod("OnPrefabSetting", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(string), typeof(string) }, null);
				if (hook == null) continue;
				try { hook.Invoke(c, new object[] { name, value }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				return;
			}
			Debug.LogWarning("The setting " + name + "=" + value + " of " + go.name + " in " + path + " fits no component.");
		}

		/// <summary>The field, or else the writable property, of the type or its bases; null if none.</summary>
		private static MemberInfo Member(Type type, string name)
		{
			const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Flags);
				if (field != null) return field;
				PropertyInfo prop = t.GetProperty(name, Flags);
				if (prop != null && prop.CanWrite) return prop;
			}
			return null;
		}

		/// <summary>The setting's text as a value of the field's type, by the format's rules.</summary>
		private static bool Convert(Type type, string text, GameObject root, List<GameObject> roots, out object result)
		{
			result = null;
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				if (!typeof(Object).IsAssignableFrom(element)) return false;
				string[] paths = text.Split(',');
				var items = Array.CreateInstance(element, paths.Length);
				for (int i = 0; i < paths.Length; i++)
				{
					if (!Convert(element, paths[i], root, roots, out object item)) return false;
					items.SetValue(item, i);
				}
				result = type.IsArray ? items : Activator.CreateInstance(type, items);
				return true;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				Transform t = text == root.name ? root.transform : root.transform.Find(text);
				if (t == null)
				{
					string[] parts = text.Split(new[] { '/' }, 2);
					GameObject top = roots.FirstOrDefault(r => r.name == parts[0]);
					t = top == null ? null : parts.Length == 1 ? top.transform : top.transform.Find(parts[1]);
				}
				if (t == null) return false;
				result = type == typeof(GameObject) ? t.gameObject : type == typeof(Transform) ? t : (object)t.gameObject.GetComponent(type);
				return result != null;
			}
			if (type == typeof(string))
			{
				result = Unquote(text);
				return true;
			}
			if (type.IsEnum)
			{
				if (!Enum.IsDefined(type, text)) return false;
				result = Enum.Parse(type, text);
				return true;
			}
			if (type == typeof(bool))
			{
				if (text != "true" && text != "false") return false;
				result = text == "true";
				return true;
			}
			if (!type.IsPrimitive) return false;
			try
			{
				result = System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
				return true;
			}
			catch (Exception e) when (e is FormatException || e is OverflowException) { return false; }
		}
	}

	public class Resources
	{
		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		/// <summary>Resources/path.prefab as a GameObject template, or .txt .json .csv .xml .bytes as a TextAsset; null if missing.</summary>
		public static Object Load(string path)
		{
			if (s_cache.TryGetValue(path, out Object found)) return found;
			string basePath = Path.Combine(StandInDriver.ProjectFolder, "Resources", path);
			if (File.Exists(basePath + ".prefab"))
			{
				List<GameObject> roots = PlainFormat.Parse(basePath + ".prefab");
				found = roots.Count > 0 ? roots[0] : null;
			}
			else
			{
				string file = new[] { ".txt", ".json", ".csv", ".xml", ".bytes" }.Select(e => basePath + e).FirstOrDefault(File.Exists);
				if (file != null) found = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
			}
			if (found != null) s_cache[path] = found;
			return found;
		}

		/// <summary>Nothing to unload: done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text { get { return new StreamReader(new MemoryStream(m_bytes), true).ReadToEnd(); } }

		public byte[] bytes { get { return m_bytes; } }
	}

	/// <summary>A bundle with no assets: bundles are not built for the stand-in.</summary>
	public class AssetBundle : Object
	{
		public Object[] LoadAll() { return new Object[0]; }

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Unload frees the bundle's memory and,
		/// when given true, also destroys the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class Application
	{
		/// <summary>Replaces the scene with Scenes/name.scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { LoadLevelAsync(name); }

		/// <summary>Like LoadLevel; the operation is done once the level is loaded.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			var op = new AsyncOperation();
			if (!LevelNames().Contains(levelName))
			{
				Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.\n"
					+ "To add a level to the build settings use the menu File->Build Settings...");
				op.m_done = true;
				return op;
			}
			Engine.s_pendingLevel = levelName;
			Engine.s_pendingOperation = op;
			return op;
		}

		/// <summary>The levels "in the build": the scene files, in name order.</summary>
		internal static string[] LevelNames()
		{
			// Unity takes the levels and their order from the build settings, but this stub takes
			// every .scene file in the Scenes folder, sorted by ordinal name.
			string folder = Path.Combine(StandInDriver.ProjectFolder, "Scenes");
			return Directory.Exists(folder)
				? Directory.GetFiles(folder, "*.scene").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray()
				: new string[0];
		}

		/// <summary>Asks the driver to stop and calls OnApplicationQuit on every live script.</summary>
		public static void Quit()
		{
			StandInDriver.QuitRequested = true;
			foreach (MonoBehaviour b in Engine.s_behaviours.ToArray())
				if (!b.m_destroyed && b.m_live) Engine.Call(b, "OnApplicationQuit");
		}

		/// <summary>
		/// These are fixed values in this stub, while Unity reports the platform actually running,
		/// and its isPlaying is false in the Editor outside play mode.
		/// </summary>
		public static bool isMobilePlatform { get { return false; } }

		public static bool isPlaying { get { return true; } }

		public static string persistentDataPath { get { return StandInDriver.PersistentDataPath; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
	}

	/// <summary>Strings kept in PlayerPrefs.json in persistentDataPath.</summary>
	public class PlayerPrefs
	{
		internal static Dictionary<string, string> s_values;

		private static string FilePath { get { return Path.Combine(StandInDriver.PersistentDataPath, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
					s_values = File.Exists(FilePath)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return s_values;
			}
		}

		public static string GetString(string key) { return Values.TryGetValue(key, out string value) ? value : ""; }

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// Every SetString rewrites the whole file here, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or a normal quit.
			File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
		}
	}

	public class YieldInstruction { }

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public class Coroutine : YieldInstruction
	{
		internal bool m_done;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal volatile bool m_done;

		public bool isDone { get { return m_done; } }

		/// <summary>
		/// This is only ever 0 or 1 in this stub, whereas Unity reports values in between while the
		/// operation runs.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
	}

	/// <summary>A GET of an http(s):// or file:// address, run on a worker thread.</summary>
	public class WWW
	{
		private static readonly System.Net.Http.HttpClient s_client = new System.Net.Http.HttpClient();
		private volatile bool m_done;
		private byte[] m_bytes = new byte[0];
		internal string error;

		public WWW(string url)
		{
			System.Threading.Tasks.Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://")) m_bytes = File.ReadAllBytes(new Uri(url).LocalPath);
					else
					{
						System.Net.Http.HttpResponseMessage response = await s_client.GetAsync(url);
						if (response.IsSuccessStatusCode) m_bytes = await response.Content.ReadAsByteArrayAsync();
						else error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				m_done = true;
			});
		}

		internal bool isDone { get { return m_done; } }

		internal string text { get { return m_done ? System.Text.Encoding.UTF8.GetString(m_bytes) : ""; } }

		public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }

		/// <summary>
		/// Only 0 or 1 here, while Unity's WWW reports partial progress during a download.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }

		/// <summary>
		/// Unity builds the bundle from the downloaded bytes, but this stub gives an empty bundle
		/// for any download that ended without an error.
		/// </summary>
		public AssetBundle assetBundle { get { return m_done && error == null ? new AssetBundle() : null; } }

		/// <summary>Lets go of the downloaded bytes.</summary>
		public void Dispose() { m_bytes = new byte[0]; }
	}
}
