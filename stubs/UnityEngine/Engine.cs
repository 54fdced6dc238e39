// Stands in for the Unity engine: the player loop behind the object model (lifecycle calls by name,
// coroutines, end-of-frame destroys, Instantiate's deep copy, level loads) and the driver that runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Not a Unity API: the stand-in's own driver, used by the start program and the tests in place of
	/// Unity's player. It sets the folders, loads scenes, runs frames and presses keys.
	/// </summary>
	public static class StandInDriver
	{
		private static string s_persistentDataPath;

		/// <summary>The folder holding Resources/ and Scenes/.</summary>
		public static string ProjectFolder { get; set; }

		/// <summary>What Application.persistentDataPath returns; the folder is created.</summary>
		public static string PersistentDataPath
		{
			get { return s_persistentDataPath; }
			set
			{
				s_persistentDataPath = value;
				System.IO.Directory.CreateDirectory(value);
				PlayerPrefs.s_values = null;
			}
		}

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Destroys every live object without callbacks and clears coroutines, time, input and caches.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.s_objects.ToArray())
				Engine.MarkDestroyed(go);
			Engine.s_objects.Clear();
			Engine.s_behaviours.Clear();
			Engine.s_routines.Clear();
			Engine.s_destroys.Clear();
			Engine.s_pendingLevel = null;
			Time.Reset();
			Input.Reset();
			Resources.s_cache.Clear();
			PlayerPrefs.s_values = null;
			QuitRequested = false;
		}

		/// <summary>Application.LoadLevel with the load done at once.</summary>
		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			Engine.LoadPendingLevel();
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, destroys, time.</summary>
		public static void Frame()
		{
			Input.BeginFrame();
			MonoBehaviour[] all = Engine.s_behaviours.ToArray();
			foreach (MonoBehaviour b in all)
			{
				if (!b.m_live || b.m_started) continue;
				b.m_started = true;
				Engine.Call(b, "Start");
			}
			Engine.CallAll(all, "FixedUpdate");
			Engine.CallAll(all, "Update");
			Engine.StepCoroutines();
			Engine.CallAll(all, "LateUpdate");
			Engine.EndFrame();
			Time.Advance();
		}

		/// <summary>Runs n frames.</summary>
		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Runs frames until the condition holds (checked before each frame), at most maxFrames.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 1000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
				System.Threading.Thread.Sleep(2);
			}
			return condition();
		}

		/// <summary>The key is down on the next frame and up on the one after.</summary>
		public static void PressKey(KeyCode key) { Input.Press(key); }

		/// <summary>Holds the key down from the next frame on, or lets it go.</summary>
		public static void HoldKey(KeyCode key, bool down) { Input.Hold(key, down); }

		/// <summary>Moves the pointer (Input.mousePosition) to the screen position, as a mouse or a drag moves it.</summary>
		public static void MovePointer(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }
	}

	/// <summary>The stand-in's player loop state.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Routine> s_routines = new List<Routine>();
		internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static string s_pendingLevel;
		internal static AsyncOperation s_pendingOperation;
		private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The method of that name on the type or its bases, any visibility; most derived first.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			lock (s_methods)
			{
				if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
				for (Type t = type; found == null && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
				s_methods[(type, name)] = found;
				return found;
			}
		}

		/// <summary>Calls the method by name if the object has it; exceptions are logged as Unity logs them.</summary>
		internal static bool Call(object target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static void CallAll(MonoBehaviour[] all, string name)
		{
			foreach (MonoBehaviour b in all)
				if (b.m_live && b.m_started && !b.m_destroyed) Call(b, name);
		}

		internal static void SendMessage(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
				any |= Call(c, name, value);
			if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>A component was added to a live object: it joins the loop and wakes if the object is active.</summary>
		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			s_behaviours.Add(b);
			if (c.m_gameObject.activeInHierarchy) Wake(b);
		}

		private static void Wake(MonoBehaviour b)
		{
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake");
			}
			if (b.m_enabled && !b.m_live && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
			{
				b.m_live = true;
				Call(b, "OnEnable");
			}
		}

		private static void Sleep(MonoBehaviour b)
		{
			if (!b.m_live) return;
			b.m_live = false;
			Call(b, "OnDisable");
		}

		/// <summary>Runs Awake/OnEnable or OnDisable below the object if its activeInHierarchy changed.</summary>
		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (go.m_template || go.activeInHierarchy == was) return;
			ForTree(go, b => { if (was) Sleep(b); else Wake(b); }, true);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (b.m_gameObject.m_template || !b.m_gameObject.activeInHierarchy) return;
			if (b.m_enabled) Wake(b);
			else Sleep(b);
		}

		/// <summary>Calls the action for every behaviour of go and below it, skipping inactive children if asked.</summary>
		private static void ForTree(GameObject go, Action<MonoBehaviour> action, bool activeOnly)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour b && !b.m_destroyed) action(b);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (!activeOnly || child.m_gameObject.m_activeSelf) ForTree(child.m_gameObject, action, activeOnly);
		}

		/// <summary>A template tree (parsed or copied) joins the scene and wakes.</summary>
		internal static void MakeLive(GameObject go)
		{
			ForEachObject(go, o =>
			{
				o.m_template = false;
				s_objects.Add(o);
				foreach (Component c in o.m_components)
					if (c is MonoBehaviour b) s_behaviours.Add(b);
			});
			if (go.activeInHierarchy) ForTree(go, Wake, true);
		}

		private static void ForEachObject(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform.m_children.ToArray())
				ForEachObject(child.m_gameObject, action);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>Destroys at once: OnDisable, then OnDestroy for what woke, then the object is null.</summary>
		internal static void DestroyNow(Object obj, bool callbacks)
		{
			if (obj == null || obj.m_destroying) return;
			obj.m_destroying = true;
			if (obj is GameObject go)
			{
				ForEachObject(go, o => o.m_destroying = true);
				if (callbacks && !go.m_template)
				{
					if (go.activeInHierarchy) ForTree(go, Sleep, true);
					ForTree(go, b => { if (b.m_awoken) Call(b, "OnDestroy"); }, false);
				}
				go.transform.SetParent(null);
				MarkDestroyed(go);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (callbacks && c is MonoBehaviour b)
				{
					Sleep(b);
					if (b.m_awoken) Call(b, "OnDestroy");
				}
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
			}
			else obj.m_destroyed = true;
		}

		internal static void MarkDestroyed(GameObject go)
		{
			ForEachObject(go, o =>
			{
				o.m_destroyed = true;
				s_objects.Remove(o);
				foreach (Component c in o.m_components) c.m_destroyed = true;
			});
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < s_destroys.Count; i++)
			{
				if (s_destroys[i].Value > Time.time) continue;
				Object obj = s_destroys[i].Key;
				s_destroys.RemoveAt(i--);
				DestroyNow(obj, true);
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
			LoadPendingLevel();
		}

		/// <summary>Replaces the scene with the pending level, if any.</summary>
		internal static void LoadPendingLevel()
		{
			string name = s_pendingLevel;
			AsyncOperation op = s_pendingOperation;
			s_pendingLevel = null;
			s_pendingOperation = null;
			if (name == null) return;
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go, true);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			foreach (GameObject root in PlainFormat.Parse(System.IO.Path.Combine(StandInDriver.ProjectFolder, "Scenes", name + ".scene")))
				MakeLive(root);
			int index = Array.IndexOf(Application.LevelNames(), name);
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_live && !b.m_destroyed) Call(b, "OnLevelWasLoaded", index);
			if (op != null) op.m_done = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.m_gameObject.activeInHierarchy || owner.m_gameObject.m_template)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var r = new Routine { Owner = owner, Handle = new Coroutine() };
			r.Stack.Push(routine);
			if (Step(r)) s_routines.Add(r);
			return r.Handle;
		}

		internal static void StepCoroutines()
		{
			foreach (Routine r in s_routines.ToArray())
			{
				if (r.Owner.m_destroyed || !r.Owner.m_gameObject.activeInHierarchy || !r.Ready()) continue;
				if (!Step(r)) s_routines.Remove(r);
			}
			s_routines.RemoveAll(r => r.Owner.m_destroyed || !r.Owner.m_gameObject.activeInHierarchy);
		}

		/// <summary>Runs the routine to its next yield; false once it has ended.</summary>
		private static bool Step(Routine r)
		{
			while (r.Stack.Count > 0)
			{
				IEnumerator e = r.Stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					r.Stack.Clear();
					break;
				}
				if (!more)
				{
					r.Stack.Pop();
					continue;
				}
				if (e.Current is IEnumerator nested)
				{
					r.Stack.Push(nested);
					continue;
				}
				r.Wait = e.Current;
				r.Until = e.Current is WaitForSeconds w ? Time.time + w.m_seconds : 0f;
				return true;
			}
			r.Handle.m_done = true;
			return false;
		}

		internal sealed class Routine
		{
			internal MonoBehaviour Owner;
			internal Coroutine Handle;
			internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
			internal object Wait;
			internal float Until;

			internal bool Ready()
			{
				switch (Wait)
				{
					case WaitForSeconds _: return Time.time >= Until;
					case Coroutine c: return c.m_done;
					case AsyncOperation op: return op.isDone;
					case WWW www: return www.isDone;
					default: return true;
				}
			}
		}

		/// <summary>Unity's Instantiate: a copy of the whole tree, references inside it remapped, awake if active.</summary>
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
			if (source == null)
			{
				Object clone = (Object)MemberwiseCopy.Invoke(original, null);
				clone.name = original.name + "(Clone)";
				return clone;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.m_name = source.m_name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			MakeLive(copy);
			return (Object)map[original];
		}

		private static readonly MethodInfo MemberwiseCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.m_name, true) { m_activeSelf = source.m_activeSelf, layer = source.layer };
			map[source] = go;
			Transform t = go.transform, st = source.transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			t.SetParent(parent);
			for (int i = 1; i < source.m_components.Count; i++)
			{
				Component sc = source.m_components[i];
				var c = (Component)Activator.CreateInstance(sc.GetType(), true);
				c.m_gameObject = go;
				if (c is Behaviour b) b.m_enabled = ((Behaviour)sc).m_enabled;
				go.m_components.Add(c);
				map[sc] = c;
			}
			foreach (Transform child in st.m_children)
				CopyTree(child.m_gameObject, t, map);
			return go;
		}

		private static readonly HashSet<string> s_gameAssemblies = new HashSet<string> { "TKGame", "Plugins" };
		private static readonly HashSet<Type> s_coreTypes = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		/// <summary>Copies every instance field of source into target, but the engine's own bookkeeping.</summary>
		private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && !s_coreTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (TryCopy(f.GetValue(source), f.FieldType, map, out object value)) f.SetValue(target, value);
		}

		/// <summary>
		/// The copy of a field value as Unity's serializer makes it: objects inside the tree remapped, lists,
		/// arrays and the game's plain objects copied deeply. False keeps the target's own (constructed) value.
		/// </summary>
		private static bool TryCopy(object value, Type fieldType, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum) return true;
			if (value is Object obj)
			{
				copy = map.TryGetValue(obj, out object mapped) ? mapped : obj;
				return true;
			}
			Type type = value.GetType();
			if (type.Assembly == typeof(Engine).Assembly) return true;
			if (map.TryGetValue(value, out copy)) return true;
			if (value is Array array)
			{
				Array a = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = a;
				for (int i = 0; i < array.Length; i++)
					if (TryCopy(array.GetValue(i), type.GetElementType(), map, out object item)) a.SetValue(item, i);
				copy = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value)
					list.Add(TryCopy(item, type.GetGenericArguments()[0], map, out object c) ? c : null);
				copy = list;
				return true;
			}
			if ((type.Namespace ?? "").StartsWith("System") || !(type.IsDefined(typeof(SerializableAttribute), false) || s_gameAssemblies.Contains(type.Assembly.GetName().Name))) return false;
			copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(type)
				: Activator.CreateInstance(type, true);
			if (!type.IsValueType) map[value] = copy;
			CopyFields(value, copy, type, map);
			return true;
		}
	}
}
