using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets._2D;

// The engine's state is global, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the two scenes as the game's own are joined, and plays the engine's part for a test.
/// </summary>
static class Scene {
	public static GameController controller;
	public static GameObject player;

	// Loads a ProtoLevel with the objects the scripts look up, the test's own ones, and a first frame.
	public static void Level (Action build) {
		PlayerPrefs.DeleteAll();
		Input.mouseHeld = false;
		Input.touches = new Touch[0];
		Application.platform = RuntimePlatform.LinuxPlayer;
		Engine.AddScene("MainMenu", Scenes.MainMenu);
		Engine.AddScene("ProtoLevel", () => {
			new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
			GameObject g = new GameObject("GameController");
			controller = g.AddComponent<GameController>();
			g.AddComponent<InputManager>();
			g.AddComponent<GestureBehaviour>();
			player = new GameObject("Player") { tag = "Player" };
			player.AddComponent<PlatformerCharacter2D>();
			player.AddComponent<Collider2D>();
			player.transform.position = new Vector3(-20, 0, 0);
			build();
		});
		Engine.Load("ProtoLevel");
		Frames(1);
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame(1 / 60f);
	}

	public static void Key (KeyCode key) {
		Input.keys.Add(key);
		Frames(1);
	}

	// A mouse press at the first screen point, held through the others and released at the last.
	public static void Drag (params Vector2[] points) {
		Input.mouseHeld = true;
		foreach (Vector2 p in points) {
			Input.mousePosition = p;
			Frames(1);
		}
		Input.mouseHeld = false;
		Frames(1);
	}

	public static Vector2 OnScreen (GameObject g) => Camera.main.WorldToScreenPoint(g.transform.position);

	public static string[] Drawn => GUI.drawn.Select(d => d.text).ToArray();

	public static int Score => int.Parse(Drawn.First(t => t.StartsWith("Score: ")).Substring(7));

	public static string Log (Action act) {
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	// Places the root of a piece built by the example's Scenes at a bottom-left corner.
	public static GameObject At (GameObject body, Vector3 corner) {
		body.transform.parent.position = corner;
		return body;
	}

	// Spawns a prefab of the example's Scenes as GroundSpawn does, and returns its tagged body.
	public static GameObject Spawned (GameObject prefab, Vector3 corner) =>
		Body((GameObject)UnityEngine.Object.Instantiate(prefab, corner, Quaternion.identity));

	public static GameObject Body (GameObject root) => root.transform.Cast<Transform>().First().gameObject;
}
