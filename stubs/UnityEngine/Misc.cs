// Stands in for the Unity engine: time, logging, input without a device, physics queries over the
// colliders of the scene, and plain rendering, audio, animation, GUI and Android stand-ins that keep
// the state the game reads and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>Game time advances by a fixed step per frame, scaled by timeScale.</summary>
	public static class Time
	{
		internal const float FrameStep = 1f / 30f;
		private static readonly Stopwatch s_clock = Stopwatch.StartNew();

		public static float time { get; private set; }

		/// <summary>
		/// deltaTime here is a fixed 1/30 s times timeScale, so a timeScale of 0 gives 0. Unity
		/// instead measures the real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return FrameStep * timeScale; } }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		/// <summary>
		/// fixedTime is the same as time in this stub, whereas in Unity it advances in
		/// fixedDeltaTime steps.
		/// </summary>
		public static float fixedTime { get { return time; } }

		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

		public static float timeScale { get; set; } = 1f;

		internal static void Advance() { time += deltaTime; }

		internal static void Reset()
		{
			time = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	/// <summary>Writes to standard output; safe from any thread.</summary>
	public class Debug
	{
		private static readonly object s_lock = new object();

		private static void Write(string prefix, object message)
		{
			lock (s_lock) Console.WriteLine(prefix + (message ?? "Null"));
		}

		public static void Log(object message) { Write("", message); }

		public static void LogError(object message) { Write("Error: ", message); }

		public static void LogWarning(object message) { Write("Warning: ", message); }

		internal static void LogException(Exception e) { Write("Exception: ", e); }

		/// <summary>
		/// The Debug draw calls draw nothing here, while Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		public static void DrawRay(Vector3 start, Vector3 dir) { }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>No device: keys and mouse buttons are the ones the driver presses or holds.</summary>
	public class Input
	{
		private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_toPress = new HashSet<KeyCode>(), s_toRelease = new HashSet<KeyCode>(), s_releaseAfter = new HashSet<KeyCode>();

		internal static void Press(KeyCode key)
		{
			s_toPress.Add(key);
			s_releaseAfter.Add(key);
		}

		internal static void Hold(KeyCode key, bool down)
		{
			if (down) s_toPress.Add(key);
			else s_toRelease.Add(key);
		}

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_up.Clear();
			foreach (KeyCode key in s_toRelease)
				if (s_held.Remove(key)) s_up.Add(key);
			s_toRelease.Clear();
			foreach (KeyCode key in s_toPress)
				if (s_held.Add(key)) s_down.Add(key);
			s_toPress.Clear();
			s_toRelease.UnionWith(s_releaseAfter);
			s_releaseAfter.Clear();
		}

		internal static void Reset()
		{
			foreach (HashSet<KeyCode> set in new[] { s_held, s_down, s_up, s_toPress, s_toRelease, s_releaseAfter }) set.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// Scroll is always zero and there are never touches in this stub, unlike Unity on a device
		/// with a wheel or a touch screen.
		/// </summary>
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }

		public static int touchCount { get { return 0; } }

		public static Touch[] touches { get { return new Touch[0]; } }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum TouchPhase { Ended = 3 }

	public enum KeyCode { Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, A = 97, D = 100, S = 115, W = 119, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public enum LogType { Error = 0, Warning = 2, Exception = 4 }

	public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public enum Space { World = 0, Self = 1 }

	public class Screen
	{
		/// <summary>
		/// The screen is fixed at 1280 by 720 here, while Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1280; } }

		public static int height { get { return 720; } }
	}

	/// <summary>Ray queries over the enabled colliders of active objects, each taken as a sphere.</summary>
	public class Physics
	{
		private const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = default(RaycastHit);
			foreach (RaycastHit hit in hits)
				if (hitInfo.collider == null || hit.distance < hitInfo.distance) hitInfo = hit;
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask)
		{
			var hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (GameObject go in Engine.s_objects)
			{
				if (!go.activeInHierarchy || (layermask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_components)
				{
					if (!(c is Collider col) || !col.enabled) continue;
					// Box and other collider shapes count as spheres of radius 0.5 centred on the
					// object's position, and collider centre and transform scale are ignored.
					// Unity tests the real shape.
					float radius = col is SphereCollider sphere ? sphere.radius : 0.5f;
					Vector3 toCenter = go.transform.position - origin;
					float along = Vector3.Dot(toCenter, dir);
					float off2 = toCenter.sqrMagnitude - along * along;
					if (off2 > radius * radius || toCenter.sqrMagnitude <= radius * radius) continue;
					float distance = along - (float)Math.Sqrt(radius * radius - off2);
					if (distance < 0f || distance > maxDistance) continue;
					hits.Add(new RaycastHit { point = origin + dir * distance, distance = distance, m_collider = col });
				}
			}
			return hits.ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}
	}

	public struct RaycastHit
	{
		internal Collider m_collider;

		public Vector3 point { get; set; }

		public float distance { get; set; }

		public Collider collider { get { return m_collider; } }

		public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
	}

	public class Collision
	{
		internal Collision(GameObject gameObject) { this.gameObject = gameObject; }

		public GameObject gameObject { get; }

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public Material material { get; set; }
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
	}

	public class Shader : Object { }

	public class Texture : Object { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		/// <summary>The ray from the near plane through a viewport point (0..1) of a 16:9 perspective view.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 local = ViewDirection(position.x, position.y);
			Vector3 dir = transform.TransformDirection(local);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// <summary>The world point at depth z in front of a screen pixel.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = ViewDirection(position.x / Screen.width, position.y / Screen.height);
			return transform.position + transform.TransformDirection(local * position.z);
		}

		private Vector3 ViewDirection(float vx, float vy)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((2f * vx - 1f) * tan * Screen.width / Screen.height, (2f * vy - 1f) * tan, 1f);
		}
	}

	public class Projector : Behaviour
	{
		public float orthoGraphicSize { get; set; }

		public float aspectRatio { get; set; } = 1f;
	}

	public class AudioClip : Object { }

	public class AudioListener : Behaviour { }

	/// <summary>Plays nothing; isPlaying is on from Play until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void PlayDelayed(float delay) { isPlaying = true; }

		public void PlayOneShot(AudioClip clip) { }

		public void Stop() { isPlaying = false; }
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Play always returns true here, while Unity returns false when there is no clip to play.
		/// </summary>
		public bool Play() { return true; }

		public bool Play(string animation) { return true; }

		public void CrossFade(string animation) { }
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }

		public void Stop() { }
	}

	public class GUI
	{
		public static Color contentColor { get; set; } = Color.white;

		public static GUISkin skin { get; set; } = new GUISkin();

		/// <summary>
		/// Button never reports a click in this stub, whereas Unity returns true on the frame it is
		/// clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }

		public static void Label(Rect position, string text) { }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
	}

	public class GUILayoutOption { }

	public class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawSphere(Vector3 center, float radius) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	/// <summary>Off a phone there is no Java: calls do nothing and statics read as default.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { }

		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class HideInInspector : Attribute { }

	/// <summary>AddComponent adds the required component first when it is missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type m_type;

		public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
	}
}
