using UnityEngine;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// The scene name must match a scene included in the build.
    /// </summary>
    public void Play(){
        // Loads up scene, hard coded for now
        Application.LoadLevel("ProtoLevel");
    }

    public void Exit(){
        // Exits the game
        Application.Quit();
    }
    
}
