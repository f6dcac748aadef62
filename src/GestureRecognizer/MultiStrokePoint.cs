/*
 * Pairs a 2D point with the stroke it belongs to, fixed after construction; ToString gives the
 * stroke id, then the coordinates, e.g. "2; (1, 3)".
 */
using UnityEngine;

namespace GestureRecognizer {
	public class MultiStrokePoint {

		public Vector2 Point {get; private set;}
		public int StrokeID {get; private set;}

		public MultiStrokePoint (Vector2 point, int strokeID) {
			Point = point;
			StrokeID = strokeID;
		}

		public MultiStrokePoint (float x, float y, int strokeID) {
			Point = new Vector2(x, y);
			StrokeID = strokeID;
		}

		public override string ToString () {
			return StrokeID + "; " + "(" + Point.x + ", " + Point.y + ")";
		}

	}
}
