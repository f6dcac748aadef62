/*
 * Counts swipes in either direction on the attached HealthBar, starting from zero; when the count
 * reaches maxHealth it spawns the bridge prefab at the placement's local origin and adds
 * scoreValue.
 */
using UnityEngine;

public class BridgeBuilder : MonoBehaviour {
	public GameObject BridgePrefab;
	public GameObject BridgePlacement;
	public int scoreValue = 10;
	HealthBar healthBar;
	
	// Use this for initialization
	void Start () {
		healthBar = GetComponent<HealthBar>();
		healthBar.currentHealth = 0;
	}
	
	void LeftSwipe () {
		HandleSwipe();
	}

	void RightSwipe () {
		HandleSwipe();
	}

	void HandleSwipe () {
		healthBar.currentHealth += 1;
		// Equality rather than >= means the bridge spawns once, and later swipes push the count
		// past maxHealth without spawning again.
		if (healthBar.currentHealth == healthBar.maxHealth)
		{
			GameObject bridge = Instantiate(BridgePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			bridge.transform.parent = BridgePlacement.transform;
			bridge.transform.position = Vector3.zero;
			bridge.transform.localPosition = Vector3.zero;
			GameController.Get().UpdateScore(scoreValue);
		}
	}

	void Click () {

	}
}
