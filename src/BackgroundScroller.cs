using UnityEngine;

public class BackgroundScroller : MonoBehaviour {
	public static BackgroundScroller current;

	public float speed;
	float pos;
	Renderer _renderer;
	
	// Use this for initialization
	void Start () {
		current = this;
		_renderer = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		pos += speed;
		// Texture offset repeats every 1.0, so wrapping keeps pos small without visible jumps.
		if (pos > 1.0F)	pos -= 1.0F;
		_renderer.material.mainTextureOffset = new Vector2(pos, 0);
	}
}
