	/*
	 * Follows the player 6 units ahead on x, with y and z fixed.
	 */
	using UnityEngine;
	
	public class CameraRunner : MonoBehaviour {
	public Transform player;
	
	void Update () {
		transform.position = new Vector3(player.position.x + 6.0f, 0.0f, -10.0f);
	}
}
