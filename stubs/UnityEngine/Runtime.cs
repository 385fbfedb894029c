// Stand-in for the Unity engine (not Unity): time, input set by the host, application calls that
// print, PlayerPrefs kept in a file, an orthographic camera, box colliders with overlap queries,
// renderers and texts that hold their values, audio that has no device. Only the members the
// project, its start and its tests call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }

	public enum KeyCode { Escape }
	public enum RuntimePlatform { Android, IPhonePlayer }
	public enum TextAnchor { LowerLeft }

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	// The scene is built when it is asked for; a coroutine waiting on it goes on at the end of
	// that frame, once the new objects have started.
	public class AsyncOperation { }

	public static class Time
	{
		public static float time { get { return (float)Engine.Now; } }
		public static float deltaTime { get { return Engine.DeltaTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// The size stays fixed at 640 by 960 unless the host assigns it, unlike Unity, where
		/// Screen.width and height report the real display and can't be set.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		/// <summary>
		/// The context object is dropped here; in Unity it lets the editor point at the object that
		/// logged.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class Application
	{
		public static bool isEditor = false;
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Engine.HasQuit = true;
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			if (!Engine.BuildScene(name))
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
			return new AsyncOperation();
		}
	}

	/// <summary>Values kept in a text file (FilePath), so a relaunch sees them.</summary>
	public static class PlayerPrefs
	{
		public static string FilePath = "game.prefs";
		private static Dictionary<string, string> _values;
		private static string _loadedPath;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null || _loadedPath != FilePath)
				{
					_values = new Dictionary<string, string>();
					_loadedPath = FilePath;
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
							if (line.Contains("="))
								_values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return _values;
			}
		}

		private static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		private static void Set(string key, string value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in _values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static void DeleteAll()
		{
			_values = new Dictionary<string, string>();
			_loadedPath = FilePath;
			File.Delete(FilePath);
		}
	}

	/// <summary>Input as the host sets it; "down" answers true on the first frame only.</summary>
	public static class Input
	{
		private static readonly HashSet<string> _held = new HashSet<string>();
		private static readonly HashSet<string> _heldLastFrame = new HashSet<string>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		public static void SetButton(string name, bool held) { if (held) _held.Add(name); else _held.Remove(name); }
		public static void SetAxis(string name, float value) { _axes[name] = value; }

		public static bool GetButton(string name) { return _held.Contains(name); }
		public static bool GetButtonDown(string name) { return _held.Contains(name) && !_heldLastFrame.Contains(name); }
		public static float GetAxisRaw(string name) { float v; return _axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool GetMouseButton(int button) { return GetButton("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return !_held.Contains("mouse" + button) && _heldLastFrame.Contains("mouse" + button); }

		internal static void EndFrame()
		{
			_heldLastFrame.Clear();
			_heldLastFrame.UnionWith(_held);
		}

		internal static void Clear()
		{
			_held.Clear();
			_heldLastFrame.Clear();
			_axes.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}

	/// <summary>An orthographic camera looking along z at its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				// A camera tagged MainCamera on an active object is returned even when the
				// component itself is disabled, unlike Unity, which takes only an enabled camera.
				foreach (Camera c in Engine.All<Camera>())
					if (c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy)
						return c;
				return null;
			}
		}

		private float Width { get { return 2 * orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * Width, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / Width + 0.5f) * Screen.width, ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		/// <summary>
		/// A collider that doesn't override this never holds a point, so only boxes are found by
		/// OverlapPointAll, unlike Unity, where every collider shape counts.
		/// </summary>
		internal virtual bool Contains(Vector2 p) { return false; }
	}

	/// <summary>An axis-aligned box of the given size around the transform, scaled by it.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position;
			Vector3 s = transform.lossyScale;
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			min = new Vector3(c.x - hx, c.y - hy);
			max = new Vector3(c.x + hx, c.y + hy);
		}

		internal override bool Contains(Vector2 p)
		{
			Vector3 min, max;
			Bounds(out min, out max);
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}
	}

	public static class Physics2D
	{
		/// <summary>Every active collider on the mask's layers that holds the point.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D c in Engine.All<Collider2D>())
				if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(point))
					hits.Add(c);
			return hits.ToArray();
		}
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public TextAnchor anchor;
	}

	public class AudioClip : Object { }

	// There is no sound device here: the call is accepted and nothing is heard.
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
