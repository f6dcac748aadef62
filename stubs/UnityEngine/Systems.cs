// Stand-in for the Unity engine: time, input, the application, storage, logging, 2D physics,
// rendering, the camera and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float deltaTime => unscaledDeltaTime * timeScale;
	}

	public enum KeyCode { Return, Space, Escape }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>
	/// What the host sets for the coming frame: the mouse, the keys pressed in it and the touches.
	/// </summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		static bool wasHeld, pressed, released;

		internal static void NextFrame () {
			pressed = mouseHeld && !wasHeld;
			released = !mouseHeld && wasHeld;
			wasHeld = mouseHeld;
		}

		public static bool GetMouseButtonDown (int button) => button == 0 && pressed;
		public static bool GetMouseButton (int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonUp (int button) => button == 0 && released;
		public static bool GetKeyDown (KeyCode key) => keys.Contains(key);
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, WP8Player }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// The program's own folder, not the game's data folder as in Unity.
		/// </summary>
		public static string dataPath => AppContext.BaseDirectory;
		public static event Action quitting;

		// The scene loads at the end of the frame.
		public static void LoadLevel (int index) { Engine.pending = index; }
		public static void LoadLevel (string name) { Engine.pending = Engine.scenes.FindIndex(s => s.name == name); }
		/// <summary>
		/// Only the event fires and the program keeps running, while in a Unity player build Quit
		/// closes the application.
		/// </summary>
		public static void Quit () { quitting?.Invoke(); }
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory for this process only, while Unity keeps them on disk between
		/// runs.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt (string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) { ints[key] = value; }
		public static void DeleteAll () { ints.Clear(); }
	}

	public static class Resources {
		// Finds the file of any extension under the program's own Resources folder.
		public static T Load<T> (string path) where T : Object, new() {
			string file = Path.Combine(Application.dataPath, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(file) + ".*").Length == 0)
				return null;
			// Gives an empty object that carries only the file name, while Unity loads the asset's
			// content.
			return new T { name = Path.GetFileName(file) };
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
		/// <summary>
		/// Prints a line, while Unity pauses the editor.
		/// </summary>
		public static void Break () { Console.WriteLine("Debug.Break"); }
	}

	public class Texture : Object { }
	public class GUIStyle { }

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Sprite {
		public Bounds bounds;
	}

	public class Renderer : Component {
		public Vector3 size;
		public Material material { get; } = new Material();
		protected virtual Bounds local => new Bounds(Vector3.zero, size);
		public Bounds bounds => new Bounds(transform.position + local.center, Vector3.Scale(local.size, transform.localScale));
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		protected override Bounds local => sprite.bounds;
	}

	public class Collider2D : Component {
		/// <summary>
		/// Every collider here is a box of this size, while Unity's Collider2D is a base class with
		/// no size of its own.
		/// </summary>
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
		public Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.localScale));
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static bool Overlap (Bounds a, Bounds b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

		public static Collider2D OverlapPoint (Vector2 point) =>
			Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => Overlap(c.bounds, new Bounds(point, Vector3.zero)));

		// Calls OnTriggerEnter2D on both objects when an overlap with a trigger begins and
		// OnTriggerExit2D when it ends.
		internal static void Simulate () {
			// Trigger messages go to any overlapping pair that includes a trigger, while Unity
			// also needs a Rigidbody2D on one of the two.
			Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i].bounds, all[j].bounds))
						now.Add((all[i], all[j]));
			foreach (var (a, b) in now.Except(touching))
				Tell(a, b, "OnTriggerEnter2D");
			foreach (var (a, b) in touching.Except(now))
				Tell(a, b, "OnTriggerExit2D");
			touching = now;
		}

		static void Tell (Collider2D a, Collider2D b, string message) {
			if (a) a.gameObject.SendAll(message, b);
			if (b) b.gameObject.SendAll(message, a);
		}
	}

	public class Camera : Component {
		public float orthographicSize = 5f;

		/// <summary>
		/// The first camera found, whatever its tag, while Unity's main is the enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

		float PixelsPerUnit => Screen.height / (2f * orthographicSize);

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 d = (p - transform.position) * PixelsPerUnit;
			return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, p.z - transform.position.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 d = new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) / PixelsPerUnit;
			return transform.position + new Vector3(d.x, d.y, p.z);
		}
	}

	/// <summary>
	/// Records what OnGUI draws each frame, each rectangle on screen after the groups around it
	/// have offset and clipped it.
	/// </summary>
	public static class GUI {
		public static Color color = Color.white;
		public static readonly List<(string text, Texture image, Rect rect, Color color)> drawn = new List<(string, Texture, Rect, Color)>();
		static readonly Stack<(Rect area, Rect clip)> groups = new Stack<(Rect, Rect)>();

		static (Rect area, Rect clip) Place (Rect r) {
			if (groups.Count == 0)
				return (r, r);
			(Rect area, Rect clip) = groups.Peek();
			r = new Rect(area.x + r.x, area.y + r.y, r.width, r.height);
			float x = Math.Max(r.x, clip.x), y = Math.Max(r.y, clip.y);
			return (r, new Rect(x, y, Math.Max(0, Math.Min(r.xMax, clip.xMax) - x), Math.Max(0, Math.Min(r.yMax, clip.yMax) - y)));
		}

		public static void Label (Rect position, string text, GUIStyle style) { drawn.Add((text, null, Place(position).clip, color)); }
		public static void Box (Rect position, Texture image) { drawn.Add((null, image, Place(position).clip, color)); }
		public static void BeginGroup (Rect position) { groups.Push(Place(position)); }
		public static void EndGroup () { groups.Pop(); }
	}
}
