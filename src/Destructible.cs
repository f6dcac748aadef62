/*
 * Each click takes one point off a HealthBar that starts full; at zero or below it destroys the
 * object and awards baseScoreValue times maxHealth.
 */
using UnityEngine;

public class Destructible : MonoBehaviour {
	HealthBar healthBar;
	public int baseScoreValue = 5;
	// Use this for initialization
	void Start () {
			healthBar = GetComponent<HealthBar>();
			healthBar.currentHealth = healthBar.maxHealth;
	}
	
	void Click () {
		healthBar.currentHealth -= 1;
		if (healthBar.currentHealth <= 0)
		{
			GameController.Get().UpdateScore(baseScoreValue * healthBar.maxHealth);
			Destroy(this.gameObject);
		}
	}
}
