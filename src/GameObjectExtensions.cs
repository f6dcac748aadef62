/*
 * Returns an object's world-space size: its own Renderer's bounds, or else a box around its direct
 * children's renderers.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static Vector3 getObjectSize(this GameObject obj)
	{
		if (obj.GetComponent<Renderer>() != null)
		{
			Bounds bounds = obj.GetComponent<Renderer>().bounds;
			return bounds.size;
		}

		Vector3 center = Vector3.zero;
		int count = 0;
		
		foreach( Transform child in obj.transform) {
			var renderer = child.gameObject.GetComponent<Renderer>();
			if(renderer){
				center += renderer.bounds.center;
				count ++;
			}
		}
		if(count > 0){
			center /= count;
		}
		
		//Now you have a center, calculate the bounds by creating a zero sized 'Bounds', 
		Bounds bounds2 = new Bounds(center, Vector3.zero);
		// Growing from the children's average centre keeps the origin out of the box; with no
		// rendering children the size is zero.
		foreach( Transform child in obj.transform) {
			var renderer = child.gameObject.GetComponent<Renderer>();
			if(renderer){
				bounds2.Encapsulate(renderer.bounds);
			}
		}
		return bounds2.size;
	}
}
