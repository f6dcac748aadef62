// The host's part: builds in code the two scenes that the game loads by name.
using System.Linq;
using UnityEngine;
using UnityStandardAssets._2D;

public static class Scenes {
	public static void MainMenu () {
		new GameObject("Menu").AddComponent<MenuController>();
	}

	public static void ProtoLevel () {
		var camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		var controller = new GameObject("GameController");
		controller.AddComponent<GameController>();
		controller.AddComponent<InputManager>();
		controller.AddComponent<GestureBehaviour>().libraryPath = "Resources/Gestures.txt";
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<PlatformerCharacter2D>();
		player.AddComponent<Collider2D>();
		player.AddComponent<Runner>();
		player.transform.position = new Vector3(0, -1.5f, 0);
		camera.AddComponent<CameraRunner>().player = player.transform;
		camera.transform.position = new Vector3(6, 0, -10);
		var background = new GameObject("Background");
		background.AddComponent<Renderer>();
		background.AddComponent<BackgroundScroller>().speed = 0.002f;

		GroundSpawn spawn = Trigger("GroundSpawn", camera, 6.6f).AddComponent<GroundSpawn>();
		spawn.Floors = new[] { Prefab(Piece("Ground", 4, 3, false)) };
		spawn.Pits = new[] { Pit() };
		spawn.Barriers = new[] { Barrier() };
		for (int x = -4; x < 13; x += 4)
			spawn.lastSpawned = (GameObject)Object.Instantiate(spawn.Floors[0], new Vector3(x, -5, 0), Quaternion.identity);
		// Far enough left that a piece is gone only when the player has left it.
		Trigger("OffscreenKillbox", camera, -11).AddComponent<OffscreenKillbox>();
	}

	static GameObject Trigger (string name, GameObject camera, float x) {
		var trigger = new GameObject(name);
		Collider2D c = trigger.AddComponent<Collider2D>();
		c.isTrigger = true;
		c.size = new Vector2(0.2f, 10);
		trigger.transform.parent = camera.transform;
		trigger.transform.localPosition = new Vector3(x, 0, 10);
		return trigger;
	}

	// A piece's tagged body, with its sprite and box, under a root at its bottom-left corner.
	public static GameObject Piece (string tag, float width, float height, bool trigger) {
		var root = new GameObject(tag);
		var body = new GameObject(tag + " body") { tag = tag };
		body.transform.parent = root.transform;
		body.transform.localPosition = new Vector3(width / 2, height / 2, 0);
		body.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
		Collider2D c = body.AddComponent<Collider2D>();
		c.size = new Vector2(width, height);
		c.isTrigger = trigger;
		return body;
	}

	public static GameObject Prefab (GameObject body) => Engine.Prefab(body.transform.parent.gameObject);

	// A gap whose trigger kills the player who falls in, unless swipes have bridged it.
	public static GameObject Pit () {
		GameObject body = Piece("Pit", 2, 3, true);
		body.AddComponent<Killbox>();
		body.AddComponent<HealthBar>().maxHealth = 2;
		var placement = new GameObject("BridgePlacement");
		placement.transform.parent = body.transform;
		placement.transform.localPosition = new Vector3(0, 1.25f, 0);
		var bridge = new GameObject("Bridge");
		bridge.AddComponent<Collider2D>().size = new Vector2(2, 0.5f);
		BridgeBuilder builder = body.AddComponent<BridgeBuilder>();
		builder.BridgePlacement = placement;
		builder.BridgePrefab = Engine.Prefab(bridge);
		return Prefab(body);
	}

	// A block standing on its floor, broken by clicks.
	public static GameObject Barrier () {
		GameObject body = Piece("Barrier", 1, 1, true);
		body.transform.localPosition = new Vector3(1.5f, 3.5f, 0);
		body.AddComponent<HealthBar>().maxHealth = 3;
		body.AddComponent<Destructible>();
		body.AddComponent<Killbox>();
		return Prefab(body);
	}
}

/// <summary>
/// Stands in for the engine's physics: moves the player right at a steady speed, and down where no
/// solid box is under its feet.
/// </summary>
public class Runner : MonoBehaviour {
	public float speed = 4f;

	void Update () {
		Vector3 feet = transform.position + new Vector3(0, -0.55f, 0);
		bool standing = Object.FindObjectsOfType<Collider2D>().Any(c => !c.isTrigger && c.gameObject != gameObject
			&& Mathf.Abs(feet.x - c.bounds.center.x) <= c.bounds.extents.x && Mathf.Abs(feet.y - c.bounds.center.y) <= c.bounds.extents.y);
		transform.position += new Vector3(speed, standing ? 0 : -speed, 0) * Time.deltaTime;
	}
}
