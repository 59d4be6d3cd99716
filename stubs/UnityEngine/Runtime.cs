// Stand-in for the game engine's services: time, log, application and scene loading, resources,
// PlayerPrefs, sound, animation, input, camera, 2D physics, gizmos and movies. Plain versions that
// let the game's scripts run here; nothing is rendered or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Done on the next frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.time; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum SystemLanguage { English, Russian, Unknown }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool quitRequested { get; internal set; }
		/// <summary>Russian where the machine's culture is; the engine's part may set it.</summary>
		public static SystemLanguage systemLanguage { get; set; } =
			CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Debug.Log("Application.Quit"); quitRequested = true; }
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>An asset the engine's part registered under the path, else a TextAsset from the Resources folder.</summary>
		public static Object Load(string path)
		{
			if (Engine.assets.TryGetValue(path, out Object asset)) return asset;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder)
				? Directory.GetFiles(folder, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
					Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/') == path)
				: null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object asset) { }
	}

	/// <summary>Kept in a JSON file in a folder that the engine's part names (Engine.Reset).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Open(string folder)
		{
			Directory.CreateDirectory(folder);
			file = Path.Combine(folder, "PlayerPrefs.json");
			values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
	}

	/// <summary>A blank placeholder: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		double startTime;
		bool playing;

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { playing = false; }
		public void Play() { playing = clip != null; startTime = Engine.time; }
		public void Stop() { playing = false; }
		/// <summary>True for the clip's length of game time after Play, until Stop.</summary>
		public bool isPlaying { get { return playing && clip != null && gameObject.activeInHierarchy && Engine.time - startTime < clip.length - 1e-6; } }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		/// <summary>Seconds of one loop; the engine's part gives it.</summary>
		public float length = 1;
		double startTime;

		void OnEnable() { startTime = Engine.time; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = enabledState ? (float)((Engine.time - startTime) / length) : 0 };
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum KeyCode { A, D, S, W }

	/// <summary>What the engine's part puts in: touches for one frame, keys held until taken out.</summary>
	public static class Input
	{
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>One screen unit is one world unit, from the camera's position.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(transform.position.x + position.x, transform.position.y + position.y, transform.position.z), Vector3.forward);
		}
	}

	/// <summary>A box of a size and offset around its transform.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public bool isTrigger;

		Vector2 Center { get { return (Vector2)transform.position + offset; } }
		internal bool Contains(Vector2 p)
		{
			Vector2 c = Center;
			return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
		}
		internal bool Overlaps(Collider2D other)
		{
			Vector2 a = Center, b = other.Center;
			return Math.Abs(a.x - b.x) <= (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + other.size.y) / 2;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>The active collider under the origin point, nearest the camera (lowest z), the latest made on a tie.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			Collider2D hit = Engine.FindComponents(typeof(Collider2D)).Cast<Collider2D>()
				.Where(c => c.enabled && c.Contains(origin)).Reverse().OrderBy(c => c.transform.position.z).FirstOrDefault();
			return new RaycastHit2D { collider = hit, point = origin };
		}
	}

	public static class Gizmos
	{
		/// <summary>The lines drawn, kept so that they can be read.</summary>
		public static readonly List<(Vector3 from, Vector3 to)> lines = new List<(Vector3 from, Vector3 to)>();
		public static void DrawLine(Vector3 from, Vector3 to) { lines.Add((from, to)); }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	/// <summary>No video player here: the movie asked for is logged.</summary>
	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Movie " + path + " " + controlMode);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}
}
