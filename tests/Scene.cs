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
		Engine.AddScene("MainMenu", () => new GameObject("Menu").AddComponent<MenuController>());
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

	// A piece as GroundSpawn places it: a root at its bottom-left corner and the tagged body,
	// which this returns, with its sprite and collider.
	public static GameObject Piece (string tag, float width, float height, Vector3 corner, bool trigger = true) {
		var root = new GameObject(tag);
		var body = new GameObject(tag + " body") { tag = tag };
		body.transform.parent = root.transform;
		body.transform.localPosition = new Vector3(width / 2, height / 2, 0);
		body.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
		Collider2D c = body.AddComponent<Collider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
		root.transform.position = corner;
		return body;
	}

	public static GameObject Barrier (Vector3 corner) {
		GameObject body = Piece("Barrier", 1, 1, corner);
		body.AddComponent<HealthBar>().maxHealth = 3;
		body.AddComponent<Destructible>();
		body.AddComponent<Killbox>();
		return body;
	}

	public static GameObject PitPrefab () {
		GameObject body = Piece("Pit", 2, 1, Vector3.zero);
		body.AddComponent<Killbox>();
		body.AddComponent<HealthBar>().maxHealth = 2;
		var placement = new GameObject("BridgePlacement");
		placement.transform.parent = body.transform;
		BridgeBuilder builder = body.AddComponent<BridgeBuilder>();
		builder.BridgePlacement = placement;
		builder.BridgePrefab = Engine.Prefab(new GameObject("Bridge"));
		return Engine.Prefab(body.transform.parent.gameObject);
	}
}
