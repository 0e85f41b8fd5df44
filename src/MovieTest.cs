using UnityEngine;

/// <summary>
/// Start only starts the movie; nothing shown here calls OnCompleteVideo, so this object stays
/// alive unless something else invokes it.
/// </summary>
public class MovieTest : MonoBehaviour {
    void Start() {
        //Play a full screen movie with no controls that the user can cancel by touching the screen.
        Handheld.PlayFullScreenMovie("title-intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }
    void OnCompleteVideo() {
        // destroy the gameobject.
        GameObject.Destroy(gameObject);
    }
}
