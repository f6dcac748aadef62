// Stand-in for Unity's Standard Assets 2D character: the game only looks it up on the player.
using UnityEngine;

namespace UnityStandardAssets._2D {
	public class PlatformerCharacter2D : MonoBehaviour { }
}
