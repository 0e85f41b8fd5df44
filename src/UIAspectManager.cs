using UnityEngine;

public static class ExtentionMethod
{
    public static void SetAspectPosition(this GameObject thisGameObject, bool createAnchorBasedOnSize, Vector3 basePosition)
    {
        SetAspectPositionTransform(thisGameObject.transform, createAnchorBasedOnSize, basePosition);
    }

    public static void SetAspectPosition(this Transform thisTransform, bool createAnchorBasedOnSize, Vector3 basePosition)
    {
        SetAspectPositionTransform(thisTransform, createAnchorBasedOnSize, basePosition);
    }

    /// <summary>
    /// Scales basePosition by the manager's X/Y multipliers and keeps z; UIAspectManager.instance
    /// must already exist.
    /// </summary>
    public static void SetAspectPositionTransform(Transform thisTransform, bool createAnchorBasedOnSize, Vector3 basePosition)
    {
        if (createAnchorBasedOnSize)
        {
            if (thisTransform.GetComponent<Renderer>() != null)
            {
                // On a square screen neither branch runs, so the position is left as it was.
                if (Screen.width > Screen.height)//landscape mode
                {
                    // Scales the edge nearest the border, not the centre: shift out by half the
                    // width on the side of x, scale, then shift back. Example: x=4, half width 1,
                    // multiplier 1.5 gives (4+1)*1.5-1 = 6.5.
                    float size = (thisTransform.GetComponent<Renderer>().bounds.size.x / 2.0f) * Mathf.Sign(basePosition.x);
                    thisTransform.localPosition = new Vector3((basePosition.x + size) * UIAspectManager.instance.AspectMultiplier_X - size, basePosition.y * UIAspectManager.instance.AspectMultiplier_Y, basePosition.z);
                }
                else if (Screen.height > Screen.width)//portrait mode
                {
                    float size = (thisTransform.GetComponent<Renderer>().bounds.size.y / 2.0f) * Mathf.Sign(basePosition.y);
                    thisTransform.localPosition = new Vector3(basePosition.x * UIAspectManager.instance.AspectMultiplier_X, (basePosition.y + size) * UIAspectManager.instance.AspectMultiplier_Y - size, basePosition.z);
                }
            }
            else
            {
                // Without a renderer there is no size, so plain centre scaling is used.
                createAnchorBasedOnSize = false;
            }
        }

        if (!createAnchorBasedOnSize)
        {
            thisTransform.localPosition = new Vector3(basePosition.x * UIAspectManager.instance.AspectMultiplier_X, basePosition.y * UIAspectManager.instance.AspectMultiplier_Y, basePosition.z);
        }
    }
}

public class UIAspectUpdator : MonoBehaviour
{
    public bool createAnchorBasedOnSize = false;

    Vector3 basePosition;

    /// <summary>
    /// Paired with OnDisable so inactive objects get no resolution callbacks.
    /// </summary>
    void OnEnable()
    {
        UIAspectManager.OnResolutionChange += OnResolutionChange;
    }

    void OnDisable()
    {
        UIAspectManager.OnResolutionChange -= OnResolutionChange;
    }

    public void Awake()
    {
        // Captured once; every later placement starts from this original position, so scaling
        // never compounds.
        basePosition = transform.localPosition;
        if (UIAspectManager.instance == null)
        {
            UIAspectManager.CreateInstance();
        }

        transform.SetAspectPosition(createAnchorBasedOnSize, basePosition);
    }

    void OnResolutionChange()
    {
        if (UIAspectManager.instance == null)
        {
            UIAspectManager.CreateInstance();
        }
        transform.SetAspectPosition(createAnchorBasedOnSize, basePosition);
    }
}

/// <summary>
/// Works out how the screen differs from the 1280x720 design size and tells the listeners when the
/// screen size changes. Screens narrower than 3:2 are "lower aspect": UIGameCamera then forces the
/// camera to 3:2 (2:3 in portrait) instead of resizing it.
/// </summary>
public class UIAspectManager : MonoBehaviour
{
    public static UIAspectManager instance;

    public static event System.Action OnResolutionChange;

    const float DesignWidth = 1280f;
    const float DesignHeight = 720f;

    /// <summary>
    /// Screen width over height, read live.
    /// </summary>
    public static float CurrentAspectRatio
    {
        get { return (float)Screen.width / (float)Screen.height; }
    }

    /// <summary>
    /// How much wider (X) or taller (Y) than the design the visible area is, in world units, for a
    /// camera whose height is scaled by AspectMultiplier_Y. On a wider screen the height stays and
    /// the width grows; on a narrower one down to 3:2 the width stays and the height grows; below
    /// 3:2 the height stays and the width shrinks to the forced aspect.
    /// </summary>
    public float AspectMultiplier_X = 1f;
    public float AspectMultiplier_Y = 1f;
    public bool isLowerAspectDetected = false;

    int lastWidth;
    int lastHeight;

    public static void CreateInstance()
    {
        if (instance == null)
        {
            GameObject managerObject = new GameObject("UIAspectManager");
            DontDestroyOnLoad(managerObject);
            instance = managerObject.AddComponent<UIAspectManager>();
            instance.CalculateAspect();
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        CalculateAspect();
    }

    void Update()
    {
        if (Screen.width != lastWidth || Screen.height != lastHeight)
        {
            CalculateAspect();
            if (OnResolutionChange != null)
            {
                OnResolutionChange();
            }
        }
    }

    void CalculateAspect()
    {
        lastWidth = Screen.width;
        lastHeight = Screen.height;

        float designAspect = DesignWidth / DesignHeight;
        float aspect = CurrentAspectRatio;
        isLowerAspectDetected = aspect < 1.5f;
        if (isLowerAspectDetected)
        {
            // The same aspect UIGameCamera forces on the camera.
            aspect = Screen.width < Screen.height ? 0.667f : 1.5f;
        }

        if (aspect >= designAspect || isLowerAspectDetected)
        {
            AspectMultiplier_X = aspect / designAspect;
            AspectMultiplier_Y = 1f;
        }
        else
        {
            AspectMultiplier_X = 1f;
            AspectMultiplier_Y = designAspect / aspect;
        }
    }
}
