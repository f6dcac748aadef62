/*
 * xUnit tests that each build a ProtoLevel through Scene.Level, step engine frames and check
 * positions, tags, game state, GUI draws or the captured console. The ground tests share Spawner,
 * which sets up one GroundSpawn trigger, and Advance, which walks that trigger along the spawned
 * ground.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests {
	[Fact]
	public void HealthBarIsFilledByCurrentOverMaxHealthAboveTheObjectAndHidesWhenAsked () {
		HealthBar bar = null;
		Scene.Level(() => {
			bar = Scene.At(Scenes.Piece("Thing", 2, 1, true), new Vector3(2, 0, 0)).AddComponent<HealthBar>();
			bar.maxHealth = 4;
			bar.currentHealth = 2;
		});
		// The full bar is 100 wide, and the fill is 50 because 2 of 4 health is half.
		Assert.Equal(new[] { (new Rect(590, 260, 100, 20), Color.white), (new Rect(590, 260, 50, 20), Color.black) }, Bars().Select(d => (d.rect, d.color)));
		bar.HideOnFull = true;
		bar.currentHealth = 4;
		Scene.Frames(1);
		Assert.Empty(Bars());
		bar.HideOnEmpty = true;
		bar.currentHealth = 0;
		Scene.Frames(1);
		Assert.Empty(Bars());
		bar.HideOnFull = bar.HideOnEmpty = false;
		bar.maxHealth = 0;
		Scene.Frames(1);
		// With zero max health the back bar is still drawn at 100 and the fill is 0.
		Assert.Equal(new[] { 100f, 0f }, Bars().Select(d => d.rect.width));
	}

	/// <summary>
	/// Only draws using the Progress Bar texture count, so text such as the score is skipped; text
	/// draws have a null image, which the ?. handles.
	/// </summary>
	static (string text, Texture image, Rect rect, Color color)[] Bars () => GUI.drawn.Where(d => d.image?.name == "Progress Bar").ToArray();

	/// <summary>
	/// The trigger is 0.02 wide and 20 tall, placed at x 1 inside the 4-wide starting ground; null
	/// arrays become empty ones.
	/// </summary>
	static GroundSpawn Spawner (GameObject[] pits, GameObject[] barriers) {
		GroundSpawn spawn = null;
		Scene.Level(() => {
			var trigger = new GameObject("GroundSpawn");
			Collider2D c = trigger.AddComponent<Collider2D>();
			c.isTrigger = true;
			c.size = new Vector2(0.02f, 20);
			trigger.transform.position = new Vector3(1, -3, 0);
			spawn = trigger.AddComponent<GroundSpawn>();
			spawn.Floors = new[] { Scenes.Prefab(Scenes.Piece("Ground", 2, 3, false)) };
			spawn.Pits = pits == null ? new GameObject[0] : pits;
			spawn.Barriers = barriers == null ? new GameObject[0] : barriers;
			// lastSpawned holds the piece's root, not its body, because Advance and the assertions
			// read the root's position.
			spawn.lastSpawned = Scene.At(Scenes.Piece("Ground", 4, 1, false), new Vector3(0, -3, 0)).transform.parent.gameObject;
		});
		return spawn;
	}

	// Moves the trigger just past the last piece, so that it leaves all ground.
	static string Advance (GroundSpawn spawn) {
		// This is the right edge of the newest piece: its root's x plus its width.
		float x = spawn.lastSpawned.transform.position.x + spawn.lastSpawned.getObjectSize().x;
		spawn.transform.position = new Vector3(x + 0.01f, -3, 0);
		Scene.Frames(2);
		// The tag is the body's, so it tells a floor from a pit.
		return Scene.Body(spawn.lastSpawned).tag;
	}

	[Fact]
	public void GroundSpawnsTheNextPieceAtTheRightEdgeWithTopsLinedUp () {
		GroundSpawn spawn = Spawner(null, null);
		// The level's first frame has already spawned a floor: its x is 0 + 4, and its top at -3 +
		// 1 = -2 minus its height of 3 gives -5.
		Assert.Equal(new Vector3(4, -5, 0), spawn.lastSpawned.transform.position);
		Advance(spawn);
		// The next floor starts at the previous one's right edge: 4 + 2 = 6.
		Assert.Equal(new Vector3(6, -5, 0), spawn.lastSpawned.transform.position);
	}

	[Fact]
	public void PitsKeepTheirMinimumDistance () {
		GroundSpawn spawn = Spawner(new[] { Scenes.Pit() }, null);
		spawn.pitChance = 1;
		spawn.minDistBetweenPits = 2;
		var tags = Enumerable.Range(0, 5).Select(i => Advance(spawn)).ToArray();
		// With pit chance 1 a pit comes as soon as the distance allows, so each pit follows two
		// floors.
		Assert.Equal(new[] { "Ground", "Pit", "Ground", "Ground", "Pit" }, tags);
	}

	[Fact]
	public void ABarrierIsForcedOnAFloorAfterMaxDistSinceObstacle () {
		GameObject barrier = Scenes.Barrier();
		GroundSpawn spawn = Spawner(null, new[] { barrier });
		// With zero chance, a barrier can only appear by being forced.
		spawn.barrierChance = 0;
		Advance(spawn);
		Assert.Empty(Object.FindObjectsOfType<Destructible>());
		Advance(spawn);
		Destructible placed = Object.FindObjectsOfType<Destructible>().Single();
		// The barrier's root shares the corner of the floor it was placed on.
		Assert.Equal(spawn.lastSpawned.transform.position, placed.transform.parent.position);
	}

	[Fact]
	public void SpawnChancesRiseEveryIncrementTimeUpToTheirCaps () {
		GroundSpawn spawn = Spawner(null, null);
		spawn.spawnRateIncrement = 0.1f;
		spawn.barrierChance = 0.7f;
		spawn.pitChance = 0.1f;
		Scene.Frames(39);
		// Over 40 frames, about two thirds of a second, the barrier chance stops at 0.75 instead
		// of going on to 0.8.
		Assert.Equal(0.75f, spawn.barrierChance);
		Assert.Equal(0.2f, spawn.pitChance, 4);
	}

	[Fact]
	public void KillboxEndsTheRunWhenThePlayerEnters () {
		// The pit spans x 5 to 7, so the player at x 6 is inside it.
		Scene.Level(() => Scene.At(Scenes.Piece("Pit", 2, 1, true), new Vector3(5, 0, 0)).AddComponent<Killbox>());
		Assert.Equal(GameController.GameState.Running, Scene.controller.currentState);
		Scene.player.transform.position = new Vector3(6, 0.5f, 0);
		Scene.Frames(1);
		Assert.Equal(GameController.GameState.Dead, Scene.controller.currentState);
	}

	[Fact]
	public void OffscreenKillboxDestroysWholePiecesAndBreaksOnThePlayer () {
		GameObject piece = null;
		Scene.Level(() => {
			var box = new GameObject("OffscreenKillbox");
			box.AddComponent<Collider2D>().isTrigger = true;
			box.AddComponent<OffscreenKillbox>();
			box.transform.position = new Vector3(10, 0, 0);
			// The piece spans x 8.6 to 10.6 and overlaps the box at x 10.
			piece = Scene.At(Scenes.Piece("Ground", 2, 1, false), new Vector3(8.6f, -0.5f, 0)).transform.parent.gameObject;
		});
		// Unity's bool conversion is false for a destroyed object, so the whole root went, not
		// just the body.
		Assert.False(piece);
		Scene.player.transform.position = new Vector3(10, 0, 0);
		Assert.Contains("Debug.Break", Scene.Log(() => Scene.Frames(1)));
		Assert.True(Scene.player);
	}

	[Fact]
	public void BackgroundOffsetMovesBySpeedAndWrapsAtOne () {
		Renderer background = null;
		Scene.Level(() => {
			background = new GameObject("Background").AddComponent<Renderer>();
			background.gameObject.AddComponent<BackgroundScroller>().speed = 0.3f;
		});
		Scene.Frames(3);
		// Four frames, counting the level's first, at 0.3 give 1.2, which wraps to 0.2.
		Assert.Equal(0.2f, background.material.mainTextureOffset.x, 4);
	}

	[Fact]
	public void CameraFollowsThePlayerSixUnitsAheadAtAFixedHeight () {
		Scene.Level(() => Camera.main.gameObject.AddComponent<CameraRunner>().player = Scene.player.transform);
		Scene.player.transform.position = new Vector3(3, 4, 0);
		Scene.Frames(1);
		// x is 3 + 6; y stays 0 whatever the player's height, and z keeps -10.
		Assert.Equal(new Vector3(9, 0, -10), Camera.main.transform.position);
	}

	[Fact]
	public void DrawnGesturesAreMatchedAgainstTheLibrary () {
		Scene.Level(() => { });
		string log = Scene.Log(() => {
			Scene.Drag(new Vector2(100, 500), new Vector2(200, 300), new Vector2(300, 500));
			// Seventeen points, 0.4 radians apart on a radius of 20, cover 6.4 radians, just over
			// one turn.
			Scene.Drag(Enumerable.Range(0, 17).Select(i => new Vector2(300 + 20 * (float)System.Math.Cos(i * 0.4), 300 + 20 * (float)System.Math.Sin(i * 0.4))).ToArray());
		});
		Assert.Contains("Gesture is V and scored : ", log);
		Assert.Contains("Gesture is Circle and scored : ", log);
	}

	[Fact]
	public void AMissingGestureLibraryIsLoggedAndMatchesNothing () {
		string log = Scene.Log(() => {
			// The path is set before the first frame, so the log is captured around Level as well.
			Scene.Level(() => Object.FindObjectsOfType<GestureBehaviour>()[0].libraryPath = "Resources/None.txt");
			Scene.Drag(new Vector2(100, 400), new Vector2(150, 300), new Vector2(200, 400));
		});
		Assert.Contains("Gesture library not found", log);
		Assert.Contains("Gesture is No match and scored : 0", log);
	}
}
