// Stand-in for Unity's small services and plain components: Time, Debug, Input, Application, Screen,
// SystemInfo, Camera, audio, textures, renderers, colliders, attributes, SceneManager. State holders, no rendering or sound.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Moves only with simulated frames; in Unity it is wall-clock time and advances between
		/// frames too.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			unscaledTime += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; } = true;
		static string Text(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { LogError(e); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Touch[] touches = new Touch[0];

		// Host: GetKeyDown(key) is true during the next frame.
		public static void SimulateKeyDown(KeyCode key) { pending.Add(key); }
		// Host: the touches GetTouch reports (positions in screen pixels) until set again.
		public static void SetTouches(params Vector2[] positions)
		{
			touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++) touches[i] = new Touch { fingerId = i, position = positions[i], phase = TouchPhase.Began };
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void BeginFrame() { down = pending; pending = new HashSet<KeyCode>(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { pending.Clear(); down.Clear(); touches = new Touch[0]; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;
		/// <summary>
		/// Fixed values here; Unity reports the actual network state and running platform.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }

		/// <summary>
		/// Only records and logs the URL; Unity has the system open it.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}
		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
		internal static void Reset() { openedURLs.Clear(); quitRequested = false; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 here; Unity reports the actual screen size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		static string id;
		// Stable on a machine: a hash of the machine and user names.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					id = Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	public class Camera : Behaviour
	{
		internal static Camera mainField;
		// The camera set here, else the first live enabled camera tagged MainCamera, else any live enabled camera.
		public static Camera main
		{
			// Unity's Camera.main is read-only and gives null when no enabled camera is tagged
			// MainCamera; this stub also honours a set value and falls back to an untagged camera.
			get
			{
				if (mainField != null) return mainField;
				Camera any = null;
				foreach (Object o in Engine.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (any == null) any = c;
				}
				return any;
			}
			set { mainField = value; }
		}
		public float depth;
		public bool orthographic = true;
		public float orthographicSize = 1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;

		// Orthographic mapping: orthographicSize world units are half the screen height.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			// Ignores rotation, the viewport rect and the orthographic flag, unlike Unity's full
			// camera projection.
			Vector3 d = p - transform.position;
			float k = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + d.x * k, Screen.height / 2f + d.y * k, d.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = orthographicSize / (Screen.height / 2f);
			return transform.position + new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public AudioClip lastPlayed { get; private set; }
		/// <summary>
		/// Stays true until Stop or Pause; Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastPlayed = clip; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		/// <summary>
		/// Stores the bytes undecoded, keeps width and height and returns true; Unity decodes PNG
		/// or JPG, resizes the texture and returns false on bad data.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return true; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
		internal Material() { }
	}

	public class Renderer : Component
	{
		Material mMaterial;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		/// <summary>
		/// material and sharedMaterial are the same object here; Unity's material getter gives the
		/// renderer its own copy on first use.
		/// </summary>
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
		public Material sharedMaterial { get { return material; } set { mMaterial = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
		public void Pause(bool withChildren = true) { isPlaying = false; }
		public void Clear(bool withChildren = true) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.sceneIndex }; }
		// The old scene's root objects (not DontDestroyOnLoad) go and the host builds the new one, at the end of the frame.
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestScene(sceneBuildIndex); }
	}
}

namespace UnityEngine.EventSystems { }
namespace UnityEngine.UI { }
