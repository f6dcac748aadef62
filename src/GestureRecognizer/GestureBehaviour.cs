using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GestureRecognizer;
using UnityEngine;

/// <summary>
/// Records what the user draws and, at each release, matches it as a point cloud against the
/// template gestures of the library, raising OnRecognition with the closest one.
/// </summary>
public class GestureBehaviour : MonoBehaviour {
	public delegate void GestureEvent (Result r);
	public static event GestureEvent OnRecognition;

	// The template library, relative to the program's folder: a gesture a line, its name and then
	// its x,y points, with | between strokes
	public string libraryPath = "Resources/Gestures.txt";
	// Drawings and templates are resampled to this many points before they are compared
	public int pointCount = 32;

	List<MultiStrokePoint> points = new List<MultiStrokePoint>();
	List<KeyValuePair<string, List<Vector2>>> templates = new List<KeyValuePair<string, List<Vector2>>>();
	int strokeID = -1;

	void Start () {
		string path = Path.Combine(Application.dataPath, libraryPath);
		if (!FileTools.Exists(path)) {
			Debug.Log("Gesture library not found: " + path);
			return;
		}
		foreach (string line in FileTools.Read(path).Split('\n')) {
			string[] parts = line.Trim().Split(' ');
			List<MultiStrokePoint> template = new List<MultiStrokePoint>();
			int stroke = 0;
			for (int i = 1; i < parts.Length; i++) {
				if (parts[i] == "|") {
					stroke++;
					continue;
				}
				string[] xy = parts[i].Split(',');
				template.Add(new MultiStrokePoint(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), stroke));
			}
			List<Vector2> cloud = Normalize(template);
			if (cloud != null) {
				templates.Add(new KeyValuePair<string, List<Vector2>>(parts[0], cloud));
			}
		}
	}

	void Update () {
		// Touch devices draw with the first touch, the others with the mouse
		bool touch = Utility.IsTouchDevice();
		if (touch && Input.touchCount == 0) {
			return;
		}
		Vector2 position = touch ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
		bool pressed = touch ? Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0);
		bool released = touch ? Input.GetTouch(0).phase == TouchPhase.Ended : Input.GetMouseButtonUp(0);

		if (pressed) {
			strokeID++;
		}
		if (touch || Input.GetMouseButton(0) || released) {
			points.Add(new MultiStrokePoint(position, strokeID));
		}
		if (released) {
			Result result = Recognize(points);
			points.Clear();
			if (OnRecognition != null) {
				OnRecognition(result);
			}
		}
	}

	// The template closest to the drawing, scored 1 for a perfect match and less as the distance
	// grows; an unmatched result when nothing was drawn or no template was read
	Result Recognize (List<MultiStrokePoint> drawn) {
		Result best = new Result();
		List<Vector2> cloud = Normalize(drawn);
		if (cloud == null) {
			return best;
		}
		float bestDistance = float.MaxValue;
		foreach (KeyValuePair<string, List<Vector2>> template in templates) {
			float distance = Math.Min(CloudMatch(cloud, template.Value), CloudMatch(template.Value, cloud));
			if (distance < bestDistance) {
				bestDistance = distance;
				best = new Result(template.Key, 1f / (1f + distance));
			}
		}
		return best;
	}

	// Resamples the strokes to pointCount evenly spaced points, scales them to a unit box and moves
	// their centroid to the origin; null when the strokes have no length
	List<Vector2> Normalize (List<MultiStrokePoint> strokes) {
		float length = 0;
		for (int i = 1; i < strokes.Count; i++) {
			if (strokes[i].StrokeID == strokes[i - 1].StrokeID) {
				length += (strokes[i].Point - strokes[i - 1].Point).magnitude;
			}
		}
		if (length == 0) {
			return null;
		}

		float interval = length / (pointCount - 1);
		float walked = 0;
		List<Vector2> cloud = new List<Vector2>() { strokes[0].Point };
		Vector2 previous = strokes[0].Point;
		for (int i = 1; i < strokes.Count; i++) {
			Vector2 next = strokes[i].Point;
			if (strokes[i].StrokeID == strokes[i - 1].StrokeID) {
				float d = (next - previous).magnitude;
				while (walked + d >= interval && cloud.Count < pointCount) {
					Vector2 q = previous + (next - previous) * ((interval - walked) / d);
					cloud.Add(q);
					d -= interval - walked;
					previous = q;
					walked = 0;
				}
				walked += d;
			}
			previous = next;
		}
		while (cloud.Count < pointCount) {
			cloud.Add(strokes[strokes.Count - 1].Point);
		}

		Vector2 min = cloud[0], max = cloud[0], centroid = new Vector2(0, 0);
		foreach (Vector2 p in cloud) {
			min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
			max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
			centroid += p / cloud.Count;
		}
		float size = Math.Max(max.x - min.x, max.y - min.y);
		for (int i = 0; i < cloud.Count; i++) {
			cloud[i] = (cloud[i] - centroid) / size;
		}
		return cloud;
	}

	// Pairs each point of a, from several starting points, with the nearest unpaired point of b
	// and keeps the smallest sum of distances
	static float CloudMatch (List<Vector2> a, List<Vector2> b) {
		float best = float.MaxValue;
		for (int start = 0; start < a.Count; start += (int)Math.Sqrt(a.Count)) {
			bool[] paired = new bool[b.Count];
			float sum = 0;
			for (int k = 0; k < a.Count; k++) {
				Vector2 p = a[(start + k) % a.Count];
				int nearest = -1;
				for (int j = 0; j < b.Count; j++) {
					if (!paired[j] && (nearest < 0 || (b[j] - p).magnitude < (b[nearest] - p).magnitude)) {
						nearest = j;
					}
				}
				paired[nearest] = true;
				sum += (b[nearest] - p).magnitude;
			}
			best = Math.Min(best, sum);
		}
		return best;
	}
}
