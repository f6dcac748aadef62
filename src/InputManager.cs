using UnityEngine;

/// <summary>
/// Turns a press and release into a click or a four-way swipe and sends it by name to the collider
/// under the starting point.
/// </summary>
public class InputManager : MonoBehaviour
{
    // Current platform determine which input controls to use
    private RuntimePlatform platform;

    public enum SwipePhase { Start, End};

    //Distance Constants
    public float minSwipeLength = 50f;

    //Swipe vectors
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;

    // Start is called before the first frame update
    void Start()
    {
        platform = Application.platform;
    }

    // Update is called once per frame
    void Update()
    {
        // On Android and IOS platforms we check for touches, otherwise for the mouse
        if(platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer){
            // If the user is touching the screen
            if(Input.touchCount > 0){
                // Only the first touch is tracked; other fingers are ignored.
                if(Input.GetTouch(0).phase == TouchPhase.Began){
                    checkMouseTouchInput(SwipePhase.Start, Input.GetTouch(0).position);
                }else if(Input.GetTouch(0).phase == TouchPhase.Ended){
                    checkMouseTouchInput(SwipePhase.End, Input.GetTouch(0).position);
                }
            }
        }
        else{
            if (Input.GetMouseButtonDown(0)){
            checkMouseTouchInput(SwipePhase.Start, Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0)){
                checkMouseTouchInput(SwipePhase.End, Input.mousePosition);
            }
        }
        
    }

    void checkMouseTouchInput(SwipePhase phase, Vector2 position){

        if(phase == SwipePhase.Start){
            firstPressPos = new Vector2(position.x, position.y);
        }
        else if(phase == SwipePhase.End){
            secondPressPos = new Vector2(position.x, position.y);

            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

            // Check if drag is too small to be a swipe, if so it's a click
            if(currentSwipe.magnitude < minSwipeLength){
                // Drags shorter than minSwipeLength, 50 pixels by default, count as a click at the
                // press position.
                sendInputMessage(firstPressPos, "Click");
                return;
            }

            // Otherwise proceed to check if the drag was a swipe
            currentSwipe.Normalize();

            if(secondPressPos != firstPressPos){
                // The larger axis wins; a tie on a diagonal goes to the vertical branch.
                if(Mathf.Abs(currentSwipe.x) > Mathf.Abs(currentSwipe.y)){
                    if(currentSwipe.x < 0){
                        Debug.Log("left swipe");
                        sendInputMessage(firstPressPos, "LeftSwipe");
                    }
                    else{
                        Debug.Log("right swipe");
                        sendInputMessage(firstPressPos, "RightSwipe");
                    }
                }else{
                    if(currentSwipe.y < 0){
                        sendInputMessage(firstPressPos, "DownSwipe");
                    }
                   else{
                       sendInputMessage(firstPressPos, "UpSwipe");
                   }
                }
            }

        }

    }

    /// <summary>
    /// Receivers implement methods named Click, LeftSwipe, RightSwipe, UpSwipe or DownSwipe;
    /// objects without them are skipped without error.
    /// </summary>
    private void sendInputMessage(Vector3 position, string message){

        Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);

        Vector2 worldPos2D = new Vector2(worldPos.x, worldPos.y);

        // Only one collider at the point is returned, so overlapping objects don't all receive the
        // message.
        Collider2D hit = Physics2D.OverlapPoint(worldPos2D);

        if(hit){
            hit.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }


    }

    void OnGestureRecognition(GestureRecognizer.Result r){
        Debug.Log("Gesture is "+r.Name+" and scored : "+r.Score);
    }

    //  Subscribe to events
	void OnEnable()
	{
		GestureBehaviour.OnRecognition += OnGestureRecognition;
	}

    // Unsubscribe to events
	void OnDisable()
	{
		GestureBehaviour.OnRecognition -= OnGestureRecognition;

	}

    // When destroyed, unsubscribe to prevent a memory leak
	void OnDestroy()
	{
		// Unsubscribing again after OnDisable is harmless, since removing a handler that isn't
		// attached does nothing.
		GestureBehaviour.OnRecognition -= OnGestureRecognition;
	}
}
