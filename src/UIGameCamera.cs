/*
 * Keeps an orthographic camera matched to the screen through UIAspectManager, at Awake and on each
 * resolution change. It scales the scene size by AspectMultiplier_Y, or, below 3:2, forces the
 * camera aspect instead.
 */
using UnityEngine;
[RequireComponent(typeof(Camera))]
public class UIGameCamera : MonoBehaviour 
{
    float baseOrthosize;
	// Use this for initialization
	void Awake () 
    {
        if (UIAspectManager.instance == null)
        {
            UIAspectManager.CreateInstance();
        }
        // Captured once, so every rescale starts from the scene value instead of compounding. For
        // example, a 16:9 design on a 16:10 screen gives 1.778/1.6 ≈ 1.11, so size 5 becomes about
        // 5.56.
        baseOrthosize = GetComponent<Camera>().orthographicSize;
        if (GetComponent<Camera>().orthographic)
        {
            if (!UIAspectManager.instance.isLowerAspectDetected)
            {
                GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;
            }
            else
            {
                GetComponent<Camera>().aspect = Screen.width < Screen.height ? 0.667f : 1.5f;
            }
        }
        
	}

    void OnEnable()
    {
        UIAspectManager.OnResolutionChange += OnResolutionChange;
    }

    void OnDisable()
    {
        UIAspectManager.OnResolutionChange -= OnResolutionChange;
    }

    void OnResolutionChange()
    {
        if (GetComponent<Camera>().orthographic)
        {
            if (!UIAspectManager.instance.isLowerAspectDetected)
            {
                GetComponent<Camera>().orthographicSize = baseOrthosize * UIAspectManager.instance.AspectMultiplier_Y;
            }
            else
            {
                GetComponent<Camera>().aspect = Screen.width < Screen.height ? 0.667f : 1.5f;
            }
        }
    }
}
