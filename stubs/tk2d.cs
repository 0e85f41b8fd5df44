// Stand-in for 2D Toolkit (tk2d), the sprite package: tk2dSprite with its tint colour,
// tk2dSpriteAnimator with a clip clock that LateUpdate advances (tk2dUISpriteAnimator in the
// game derives from it), tk2dUIManager driving the game's UI clock, and tk2dSpriteCollectionData
// as a type only. Written from the game's calls.
using UnityEngine;

/// <summary>A sprite; the game only tints it (Alfa fades its alpha).</summary>
public class tk2dSprite : MonoBehaviour
{
    Color _color = Color.white;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }
}

/// <summary>
/// Plays a sprite clip: each LateUpdate adds the frame's time to the clip clock, and the current
/// frame follows from the clock and the clip's frame rate.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>Frames per second of the clip.</summary>
    const float ClipFps = 30f;

    /// <summary>Seconds the clip has played.</summary>
    public float ClipTimeSeconds { get; private set; }

    /// <summary>Frames the clip has advanced, from the clock and ClipFps.</summary>
    public int CurrentFrame
    {
        get { return (int)Mathf.Floor(ClipTimeSeconds * ClipFps + 1e-4f); }
    }

    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }

    /// <summary>Advances the clip clock by deltaTime seconds.</summary>
    public void UpdateAnimation(float deltaTime)
    {
        if (deltaTime > 0f)
        {
            ClipTimeSeconds += deltaTime;
        }
    }
}

/// <summary>
/// The UI manager's part of the UI clock: it starts tk2dUITime when it wakes and advances it each
/// frame, before the animators read it in LateUpdate. tk2dUITime is in the game's code, so it is
/// called by name. Without a manager in the scene the clock keeps its fixed 1/60 s step.
/// </summary>
public class tk2dUIManager : MonoBehaviour
{
    static readonly System.Type clock = System.Type.GetType("tk2dUITime, Game");

    void Awake()
    {
        Tick("Init");
    }

    void Update()
    {
        Tick("Update");
    }

    static void Tick(string method)
    {
        if (clock != null)
        {
            clock.GetMethod(method).Invoke(null, null);
        }
    }
}

/// <summary>A sprite collection; the game names the type only (ISpriteCollectionForceBuild).</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
}
