using UnityEngine;

/// <summary>
/// Draws an immediate-mode bar above this object, filled in proportion to currentHealth over
/// maxHealth.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Transform thisTransform;
	public Camera cam;
	
	// Determines the position of the health bar
	public float VerticalOffset = 10f;
	public float HealthBarWidth = 100f;
	public float HealthBarHeight = 20f;

	//Optional behaviours
	public bool HideOnFull;
	public bool HideOnEmpty;
	
	// Health of an object
	public int maxHealth = 5;
	public int currentHealth = 5;

    // Health bar moves with the object it tracks
	private Vector3 position;
	
	// Progress bar texture (white rectangle :])
	private Texture progressBarTexture;
	float objectWidth;
	
    // Start is called before the first frame update
    void Start()
    {
		cam = Camera.main;
		thisTransform = transform;

        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Needs a SpriteRenderer with a sprite on this object; the factor of 60 turns world width
        // into the pixel width used to centre the bar.
        objectWidth = gameObject.transform.localScale.x * spriteRenderer.sprite.bounds.size.x * 60;
        //Load Progress Bar texture from Resources
        progressBarTexture = Resources.Load<Texture>("Spites/Progress Bar");
    }

    // Update is called once per frame
    void Update()
    {
       // Screen position is cached each Update and read in OnGUI; its y grows upward, unlike GUI
       // coordinates.
       position = cam.WorldToScreenPoint(thisTransform.position); 
    }

    // Get the current health percentage of the object
    private float HealthPercentage()
    {
        // Guards the division; a zero maxHealth shows an empty bar.
        if(maxHealth == 0)
        {
            return 0;
        }
        else{
            return (float)currentHealth/maxHealth;
        }
    }

	void OnGUI()
	{
		//Hide if no health remains and the hideonempty option is true
		if(currentHealth == 0 && HideOnEmpty)
		{
			return;
		}
		
		//Hide if the health bar is full and the hideonfull option is true
		if(currentHealth >= maxHealth && HideOnFull)
		{
			return;
		}
		//Record the currently set GUI tint color
		Color origColor = GUI.color;

		GUI.color = Color.white;
		//Begin new GUI
		GUI.BeginGroup(new Rect(position.x + (objectWidth-HealthBarWidth)/2, Screen.height-position.y-VerticalOffset, HealthBarWidth, HealthBarHeight));

		// Draw the background that represents the 'empty' part of the bar
		GUI.Box(new Rect(0,0, HealthBarWidth, HealthBarHeight), progressBarTexture);

		GUI.color = Color.black;
		
		// Begin a new GUI Group that is the size of the health percentage	
		GUI.BeginGroup(new Rect(0, 0, HealthBarWidth * Mathf.Clamp01(HealthPercentage()), HealthBarHeight));
		
		// Draw the black part of the bar
		GUI.Box(new Rect(0,0, HealthBarWidth, HealthBarHeight), progressBarTexture);
		
		GUI.EndGroup();
		GUI.EndGroup();

		//Reset the tint colors
		GUI.color = origColor;
	}
}
