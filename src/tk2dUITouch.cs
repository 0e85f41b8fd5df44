/*
 * Immutable copy of one touch's phase, id, position, movement and time, built from a Unity Touch
 * or from explicit values.
 */
using UnityEngine;

/// <summary>
/// Touch class passed in by tk2dUIManager.
/// </summary>
public struct tk2dUITouch 
{
    /// <summary>
    /// Pointer Id representing the single mouse pointer.
    /// </summary>
    public const int MOUSE_POINTER_FINGER_ID = 9999;

    /// <summary>
    /// Every property has a private setter, so these two constructors are the only places values
    /// are set.
    /// </summary>
    public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) {
        phase = _phase;
        fingerId = _fingerId;
        position = _position;
        deltaPosition = _deltaPosition;
        deltaTime = _deltaTime;
    }

    public tk2dUITouch(Touch touch) {
        phase = touch.phase;
        fingerId = touch.fingerId;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        deltaTime = touch.deltaTime;
    }
    public TouchPhase phase { get; private set; }

    public int fingerId { get; private set; }

    public Vector2 position { get; private set; }

    public Vector2 deltaPosition { get; private set; }

    public float deltaTime { get; private set; }

    /// <summary>
    /// Comma-separated phase, finger id, position, delta position and delta time.
    /// </summary>
    public override string ToString() {
        return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
    }
}
