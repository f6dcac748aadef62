using UnityEngine;

/// <summary>
/// Removes pieces that scroll into this trigger, and pauses the editor if the player reaches it.
/// </summary>
public class OffscreenKillbox : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) {
        // If the player colides with it, this is program breaking error
        if(other.tag == "Player"){

            // Pauses the editor (so you can fix it in the editor), but not the game
            Debug.Break();
            return;
        }

        // Objects should be the parent of groud/barrier/pit rather than the object itself, so we destroy the parent!
        if(other.gameObject.transform.parent){
            // Destroys the parent so the whole piece goes, not just the child holding the
            // collider; this also removes any siblings under that parent.
            Destroy(other.gameObject.transform.parent.gameObject);
        }
        else{
            Destroy(other.gameObject);
        }
    }
}
