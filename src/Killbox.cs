    using UnityEngine;

    /// <summary>
    /// Ends the run when the player's collider enters this trigger; other objects pass through
    /// untouched.
    /// </summary>
    public class Killbox : MonoBehaviour {

        void OnTriggerEnter2D(Collider2D other){
            //Kill player if they enter a killbox
            if(other.tag == "Player")
            {
                GameController.Get().Die();
            }
        }
    }
