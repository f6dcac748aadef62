/*
 * Holds the score and game state for a run. The score grows each frame while Running and by
 * amounts passed to UpdateScore. Die freezes time and stores a new high score in PlayerPrefs, and
 * OnGUI draws the score plus a centred game-over label once Dead. While Dead, a click, Return,
 * Space or touch reloads the scene, and Escape loads MainMenu in either state.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	public const string HIGHSCORE_PREF_KEY = "HighScore";
	public const string PLAYERSCORE_PREF_KEY = "Score";
	public GameState currentState;
	public GUIStyle scoreGUIStyle;
	public GUIStyle gameOverGUIStyle;

	int playerScore = 0;

	public enum GameState
	{
		Running = 0,
		Dead = 1
	}

	public static GameController Get () {
		// Searches by object name on every call, so the scene needs an object named GameController
		// carrying this component.
		return GameObject.Find("GameController").GetComponent<GameController>();
	}

	// Use this for initialization
	void Start () {
		// Undoes the zero time scale set by Die, which persists when the scene reloads.
		Time.timeScale = 1.0F;
	}

	public void UpdateScore (int amount) {
		playerScore += amount;
	}

	void OnDisable () {
		PlayerPrefs.SetInt(PLAYERSCORE_PREF_KEY, playerScore);
	}
	
	void OnGUI () {
		GUI.Label(new Rect(10, 10, 300, 30), "Score: " + playerScore, scoreGUIStyle);
		if (currentState == GameState.Dead)
		{
			GUI.Label(new Rect(10, 40, 300, 30), "Top: " + PlayerPrefs.GetInt(HIGHSCORE_PREF_KEY, 0), scoreGUIStyle);
			float gameOverLabelWidth = 0.30f;
			float gameOverLabelHeight = 0.20f;
			// The label spans 30% of the width and 20% of the height; the offset (1 - 0.30) / 2
			// puts its left edge 35% across, which centres it.
			GUI.Label(new Rect((Screen.width * (1.0f - gameOverLabelWidth) / 2.0f), (Screen.height * (1.0f - gameOverLabelHeight) / 2.0f), (Screen.width * gameOverLabelWidth), (Screen.height * gameOverLabelHeight)), "You Died\nTry Again!", gameOverGUIStyle);
		}
	}

	public void Die () {
		currentState = GameState.Dead;
		Time.timeScale = 0.0F;
		UnityStandardAssets._2D.PlatformerCharacter2D player = GameObject.Find("Player").GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
		if (PlayerPrefs.GetInt(HIGHSCORE_PREF_KEY, 0) < playerScore)
		{
			PlayerPrefs.SetInt(HIGHSCORE_PREF_KEY, playerScore);
		}
	}

	void Update () {
		if (currentState == GameState.Running)
		{
			// Truncated every frame: at 60 fps deltaTime * 100 is about 1.67, which adds 1.
			playerScore += (int)(Time.deltaTime * 100.0F);
		}

		if (currentState == GameState.Dead)
		{
			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.touchCount > 0)
			{
				Application.LoadLevel(Application.loadedLevel);
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.LoadLevel("MainMenu");
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("MainMenu");
		}
	}
}
