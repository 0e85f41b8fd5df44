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
    public static void SetAspectPositionTransform(Transform thisTransfrom, bool createAnchorBasedOnSize, Vector3 basePosition)
    {
        if (createAnchorBasedOnSize)
        {
            if (thisTransfrom.GetComponent<Renderer>() != null)
            {
                // On a square screen neither branch runs, so the position is left as it was.
                if (Screen.width > Screen.height)//landscape mode
                {
                    // Scales the edge nearest the border, not the centre: shift out by half the
                    // width on the side of x, scale, then shift back. Example: x=4, half width 1,
                    // multiplier 1.5 gives (4+1)*1.5-1 = 6.5.
                    float size = (thisTransfrom.GetComponent<Renderer>().bounds.size.x / 2.0f) * Mathf.Sign(basePosition.x);
                    thisTransfrom.localPosition = new Vector3((basePosition.x + size) * UIAspectManager.instance.AspectMultiplier_X - size, basePosition.y * UIAspectManager.instance.AspectMultiplier_Y, basePosition.z);
                }
                else if (Screen.height > Screen.width)//portrait mode
                {
                    float size = (thisTransfrom.GetComponent<Renderer>().bounds.size.y / 2.0f) * Mathf.Sign(basePosition.y);
                    thisTransfrom.localPosition = new Vector3(basePosition.x * UIAspectManager.instance.AspectMultiplier_X, (basePosition.y + size) * UIAspectManager.instance.AspectMultiplier_Y - size, basePosition.z);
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
            thisTransfrom.localPosition = new Vector3(basePosition.x * UIAspectManager.instance.AspectMultiplier_X, basePosition.y * UIAspectManager.instance.AspectMultiplier_Y, basePosition.z);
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
