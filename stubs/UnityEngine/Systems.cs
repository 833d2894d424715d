// Stand-in for Unity 4's engine services (Time, Input, Screen, Camera, Application, Resources,
// audio, PlayerPrefs, renderers): plain, only the members the game's scripts call. Nothing is
// drawn or heard; the host and the tests set the input and the reachability.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Advances only by the frame times passed to Advance, unlike Unity, where it reads
		/// wall-clock time since startup.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		internal static float time;

		internal static void Advance(float frameTime)
		{
			realtimeSinceStartup += frameTime;
			deltaTime = frameTime * timeScale;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
	}

	/// <summary>Set by the host or a test before a frame; touches and keys last that frame only.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		static readonly bool[] _held = new bool[3], _wasHeld = new bool[3];
		static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButton(int button) { return _held[button]; }
		public static bool GetMouseButtonDown(int button) { return _held[button] && !_wasHeld[button]; }
		public static bool GetMouseButtonUp(int button) { return !_held[button] && _wasHeld[button]; }
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		public static void SetMouseButton(int button, bool held) { _held[button] = held; }
		public static void PressKey(KeyCode key) { _keysDown.Add(key); }

		internal static void EndFrame()
		{
			touches = new Touch[0];
			_keysDown.Clear();
			Array.Copy(_held, _wasHeld, _held.Length);
		}
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	/// <summary>Orthographic over the whole screen, centred on the camera's position.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.objects)
				{
					Camera c = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The level loads at the start of the next frame.</summary>
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
		public static void LoadLevelAsync(string name) { Player.pendingLevel = name; }
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Player.Log("open " + url); }
		public static void Quit() { Player.QuitRequested = true; }
	}

	/// <summary>Finds blank placeholder files under the game's Resources folder.</summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			string folder = Path.Combine(root, Path.GetDirectoryName(path));
			if (!Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path)) return new AudioClip(Path.GetFileName(path));
			return null;
		}
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>A clip plays until it is paused or stopped.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	/// <summary>Kept in a JSON file at path (memory only while it is null).</summary>
	public static class PlayerPrefs
	{
		static string _path;
		static Dictionary<string, string> _values;

		public static string path
		{
			get { return _path; }
			set { _path = value; _values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
					_values = _path != null && File.Exists(_path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path)) : new Dictionary<string, string>();
				return _values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static int GetInt(string key) { int v; return int.TryParse(GetString(key), out v) ? v : 0; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static void Save()
		{
			if (_path != null) File.WriteAllText(_path, JsonConvert.SerializeObject(Values));
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		/// <summary>A unit sprite scaled by the transform.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public int sortingOrder;
	}

	/// <summary>Nothing is drawn, so shader values are not kept.</summary>
	public sealed class Material : Object
	{
		public Shader shader;
		public void SetFloat(string propertyName, float value) { }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name, unlike Unity, which gives null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public sealed class Sprite : Object { }
}
