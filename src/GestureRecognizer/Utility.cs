/*
 * Static helpers: a check that is true only on Windows Phone 8, iPhone and Android players, and a
 * screen-to-world conversion.
 */
using UnityEngine;

namespace GestureRecognizer {
	public class Utility {
		public Utility () {}

		public static bool IsTouchDevice () {
			return (Application.platform == RuntimePlatform.WP8Player
			     || Application.platform == RuntimePlatform.IPhonePlayer
			     || Application.platform == RuntimePlatform.Android);
		}

		public static Vector3 WorldCoordinateForGesturePoint (Vector3 gesturePoint) {
			// Depth is fixed at 10 units from the main camera; the point's own z is ignored.
			Vector3 screenPos = new Vector3(gesturePoint.x, gesturePoint.y, 10f);
			return Camera.main.ScreenToWorldPoint(screenPos);
		}

	}
}
