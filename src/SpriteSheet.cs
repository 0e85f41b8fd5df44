using UnityEngine;

/// <summary>
/// Steps a material's texture offset through a grid of _uvTieX by _uvTieY frames at _fps.
/// </summary>
public class SpriteSheet : MonoBehaviour {
    private Vector2 _size;
    private Renderer _myRenderer;

    // Adjust these fields to your animation
    public int _uvTieX = 1;
    public int _uvTieY = 1;
    public int _fps = 10;

    private int _lastIndex = -1;

    void Start()
    {
        // Each frame covers 1/_uvTieX of the texture width; tile counts must not be zero.
        _size = new Vector2(1.0f / _uvTieX, 1.0f / _uvTieY);
        _myRenderer = GetComponent<Renderer>();
        if(_myRenderer == null)
        {
            // Without a Renderer the component disables itself so Update never runs.
            enabled = false;
        }
    }
	void Update () {
        // Frame index wraps around the tile count; 10 fps on 4 tiles gives frame 2 at 1.25
        // seconds.
        int index = (int)(Time.timeSinceLevelLoad * _fps) % (_uvTieX * _uvTieY);
        if(index != _lastIndex)
        {
            int u = index % _uvTieX;
            int v = index / _uvTieX;

            // Frames run left to right along a row, then down to the next row from the top.
            Vector2 offset = new Vector2(u * _size.x, 1.0f - _size.y - v * _size.y);
            _myRenderer.material.SetTextureOffset("_MainTex", offset);
            _lastIndex = index;
        }
	}
}
