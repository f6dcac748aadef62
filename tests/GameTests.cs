using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	[Fact]
	public void MenuPlayLoadsTheLevelAndExitQuits () {
		Scene.Level(() => { });
		Engine.Load("MainMenu");
		bool quit = false;
		Application.quitting += () => quit = true;
		Object.FindObjectsOfType<MenuController>()[0].Exit();
		Object.FindObjectsOfType<MenuController>()[0].Play();
		Scene.Frames(1);
		Assert.True(quit);
		Assert.Equal("ProtoLevel", Application.loadedLevelName);
	}

	[Fact]
	public void ScoreRisesEachFrameAndByUpdateScore () {
		Scene.Level(() => { });
		int before = Scene.Score;
		Scene.controller.UpdateScore(10);
		Scene.Frames(3);
		// 10 from UpdateScore plus 1 for each of the 3 frames.
		Assert.Equal(before + 13, Scene.Score);
	}

	[Fact]
	public void DeathStopsTimeStoresTheHighScoreOnlyWhenBeatenAndTheScoreOnDisable () {
		Scene.Level(() => { });
		PlayerPrefs.SetInt("HighScore", 500);
		Scene.controller.Die();
		// The first death must leave the stored 500 in place; after UpdateScore(1000), the second
		// death must overwrite it with the score.
		Assert.Equal(500, PlayerPrefs.GetInt("HighScore"));
		Scene.controller.UpdateScore(1000);
		Scene.controller.Die();
		Scene.Frames(5);
		int score = Scene.Score;
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		Assert.Contains("Top: " + score, Scene.Drawn);
		Assert.Contains("You Died\nTry Again!", Scene.Drawn);
		Engine.Load("MainMenu");
		// Loading another scene removes the level's objects and sends them OnDisable, which is
		// where the score is expected to be stored.
		Assert.Equal(score, PlayerPrefs.GetInt("Score"));
	}

	[Fact]
	public void AfterDeathReturnReloadsAndEscapeGoesToTheMenu () {
		Scene.Level(() => { });
		GameController dead = Scene.controller;
		dead.Die();
		Scene.Key(KeyCode.Return);
		// The destroyed controller tests false, so Return reloaded the level within the key's
		// frame, and the new controller is running again.
		Assert.False(dead);
		Assert.Equal(GameController.GameState.Running, GameController.Get().currentState);
		Scene.Frames(1);
		// The time scale is back to 1 after one frame of the reloaded level.
		Assert.Equal(1, Time.timeScale);
		Scene.Key(KeyCode.Escape);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Scene.Level(() => { });
		Scene.controller.Die();
		Scene.Key(KeyCode.Escape);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	class Receiver : MonoBehaviour {
		public List<string> got = new List<string>();
		void Click () { got.Add("Click"); }
		void LeftSwipe () { got.Add("LeftSwipe"); }
		void RightSwipe () { got.Add("RightSwipe"); }
		void UpSwipe () { got.Add("UpSwipe"); }
		void DownSwipe () { got.Add("DownSwipe"); }
	}

	static Receiver Target (RuntimePlatform platform = RuntimePlatform.LinuxPlayer) {
		Receiver r = null;
		Scene.Level(() => {
			Application.platform = platform;
			r = Scene.At(Scenes.Piece("Target", 1, 1, true), new Vector3(2, 2, 0)).AddComponent<Receiver>();
		});
		return r;
	}

	[Fact]
	public void PressAndReleaseSendsClickOrSwipeToTheColliderUnderThePress () {
		Receiver r = Target();
		Vector2 p = Scene.OnScreen(r.gameObject);
		// Six drags give five messages: the first is pressed off the target and sends nothing, 49
		// px is still a click and 50 px is a swipe, and the longer axis picks the direction, so
		// (70,60) is right, (30,60) is up and the tie (40,-40) goes down.
		Scene.Drag(p + new Vector2(0, 100), p);
		Scene.Drag(p, p + new Vector2(-49, 0));
		Scene.Drag(p, p + new Vector2(-50, 0));
		Scene.Drag(p, p + new Vector2(70, 60));
		Scene.Drag(p, p + new Vector2(30, 60));
		Scene.Drag(p, p + new Vector2(40, -40));
		Assert.Equal(new[] { "Click", "LeftSwipe", "RightSwipe", "UpSwipe", "DownSwipe" }, r.got);
	}

	[Fact]
	public void TouchDevicesUseTheFirstTouch () {
		Receiver r = Target(RuntimePlatform.Android);
		Vector2 p = Scene.OnScreen(r.gameObject);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = p } };
		Scene.Frames(1);
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = p + new Vector2(-100, 0) } };
		Scene.Frames(1);
		Assert.Equal(new[] { "LeftSwipe" }, r.got);
	}

	[Fact]
	public void BarrierTakesAHealthEachClickAndPaysWhenDestroyed () {
		GameObject barrier = null;
		Scene.Level(() => barrier = Scene.Spawned(Scenes.Barrier(), new Vector3(2, 0, 0)));
		Time.timeScale = 0;
		int before = Scene.Score;
		// maxHealth is 3, so two clicks leave 1, and the third destroys the barrier and pays 15.
		Scene.Drag(Scene.OnScreen(barrier));
		Scene.Drag(Scene.OnScreen(barrier));
		Assert.Equal(1, barrier.GetComponent<HealthBar>().currentHealth);
		Scene.Drag(Scene.OnScreen(barrier));
		Assert.False(barrier);
		Assert.Equal(before + 15, Scene.Score);
	}

	[Fact]
	public void SwipesOverAPitBuildItsBridgeOnce () {
		GameObject pit = null;
		Scene.Level(() => pit = Scene.Spawned(Scenes.Pit(), new Vector3(2, 0, 0)));
		Time.timeScale = 0;
		int before = Scene.Score;
		Vector2 p = Scene.OnScreen(pit);
		for (int i = 0; i < 3; i++)
			Scene.Drag(p, p + new Vector2(i % 2 == 0 ? -100 : 100, 0));
		Transform placement = pit.GetComponent<BridgeBuilder>().BridgePlacement.transform;
		Assert.Equal(pit.transform, placement.parent);
		Assert.Single(placement.Cast<Transform>());
		Assert.Equal(before + 10, Scene.Score);
	}
}
