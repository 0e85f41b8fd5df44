/*
 * Applies the same resolution-driven scaling as ScreenScale, except that tall screens divide the
 * aspect ratio by 1.7.
 */
using UnityEngine;

public class ScreenScale_WhyFree : MonoBehaviour
{
    public Vector3 wideScreenScale = Vector3.one;

    void Start()
    {
        // one size all
        UpdateResolution();
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable so the static event never keeps calling an
        // inactive object.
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
                // For example, an aspect ratio of 1.7 gives scale 1.0 and 2.0 gives about 1.18.
                // Wide and Normal fall through to the Inspector value.
                float tallScale = ResolutionDetector.Instance.AspectRatio / 1.7f;
                transform.localScale = new Vector3(tallScale, tallScale, 1.0f);
                break;
            case ScreenType.Wide:
            case ScreenType.Normal:
                transform.localScale = wideScreenScale;
                break;
        }
    }

}
