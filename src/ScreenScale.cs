/*
 * Scales this transform to suit the screen shape reported by ResolutionDetector. It scales once at
 * Start and again on each resolution-change event while enabled.
 */
using UnityEngine;

public class ScreenScale : MonoBehaviour
{
    public Vector3 wideScreenScale = Vector3.one;

    void Start()
    {
        // one size all
        UpdateResolution();
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled or destroyed
        // object from receiving the static event.
        ResolutionDetector.OnResolutionChangedEvent += ResolutionDetector_OnResolutionChangedEvent;
    }

    void ResolutionDetector_OnResolutionChangedEvent(Vector2 screenSize)
    {
        UpdateResolution();
    }

    void OnDisable()
    {
        ResolutionDetector.OnResolutionChangedEvent -= ResolutionDetector_OnResolutionChangedEvent;
    }

    void UpdateResolution()
    {
        switch (ResolutionDetector.Instance.screenType)
        {
            case ScreenType.Tall:
                // Tall screens get a uniform x and y scale of the aspect ratio divided by 1.6,
                // with z kept at 1. For example, 1.6 gives 1.0 and 1.78 gives about 1.11.
                float tallScale = ResolutionDetector.Instance.AspectRatio / 1.6f;
                transform.localScale = new Vector3(tallScale, tallScale, 1.0f);
                break;
            case ScreenType.Wide:
            // Wide and Normal use the Inspector value; any other screen type leaves the scale
            // unchanged.
            case ScreenType.Normal:
                transform.localScale = wideScreenScale;
                break;
        }
    }

}
