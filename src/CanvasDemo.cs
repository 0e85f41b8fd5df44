using UnityEngine;

/// <summary>
/// Tracks the primary pointer in world space while it is held, using mouse input, which Unity also
/// drives from the first touch.
/// </summary>
public class CanvasDemo : MonoBehaviour {
	private bool isMousePressed;       //Mouse Pressed
	private Vector3 mousePos;
	
	// Use this for initialization
	void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {
        // In Unity, Escape is also the Android back button, so pressing back quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }        
        if (Input.GetMouseButtonDown(0))   //Mouse is pressed
        {
            isMousePressed = true;
            
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Flattened onto the z = 0 plane so the point lies in the 2D play plane and not at the
            // camera's depth.
            mousePos.z = 0;
            
        }
        else if (Input.GetMouseButtonUp(0))   //Mouse is releases
        {
            isMousePressed = false;
            
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
        }
        
        if (isMousePressed)
        { //Mouse is stilll pressed
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
        }

	}

    
   
}
